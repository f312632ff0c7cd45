/*
 * Starts an endless ping-pong idle motion chosen by the object's name. img-ballonBack sways to z
 * rotation 3 and drifts up 0.1. img-cloud- objects bob 0.15 up or down. Names containing clouds
 * drift on both axes. Any other name gets no motion.
 */
using UnityEngine;

public class s_ballonAnimation : MonoBehaviour {
	void Start () {
		if(transform.name == "img-ballonBack")
		{
			iTween.RotateTo(gameObject,iTween.Hash("z",3f,"time",3f,"easeType",iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			iTween.MoveBy(gameObject, iTween.Hash("y",0.1f,"time",5f,"easeType",iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
		}
		else if(transform.name.Contains("img-cloud-"))
		{
			int[] args ={-1,1};
			iTween.MoveBy(gameObject, iTween.Hash("delay",args[Random.Range(0,args.Length)],"y", 0.15f*args[Random.Range(0,args.Length)],"time", 5f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
		}
		else if(transform.name.Contains("clouds"))
		{
			// The delay, x and y each draw from these values on their own, so x can come out 0
			// while y moves 0.225 (0.15 × 1.5).
			float[] args ={-1.5f,-1,0,-1,1.5f};
			iTween.MoveBy(gameObject, iTween.Hash("delay",args[Random.Range(0,args.Length)],"x",0.15f*args[Random.Range(0,args.Length)],"y", 0.15f*args[Random.Range(0,args.Length)],"time", 4f,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
		}
	}
}
