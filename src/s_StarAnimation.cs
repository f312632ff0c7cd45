/*
 * Plays the star reward sequence and resets it when the object is disabled. StartStarAnimation
 * flies up one to three img-star-N placeholders, 0.6 seconds apart. Each move's oncomplete calls
 * StarAnimationCompelte with its star number. That call swaps the placeholder for the matching
 * starN object, starts an idle bob and plays starSound. EnableStars reveals the star's renderer
 * shortly after. resetLevelComplete hides everything and restores fixed positions so the sequence
 * can run again. Every lookup goes by child name, so the hierarchy must keep those names.
 */
using UnityEngine;
using System.Collections;

public class s_StarAnimation : MonoBehaviour 
{
	/// <summary>
	/// Cached in Awake because every method searches children from it.
	/// </summary>
	private Transform thisTransform;
	public AudioClip starSound ;
	
	void Awake()
	{
		thisTransform=transform;
	}
	
	/// <summary>
	/// Run as a coroutine with the earned star count. Star 1 always plays, star 2 needs 2 or more,
	/// and star 3 needs exactly 3. So 3 gives all three stars, 2 gives stars 1 and 2, and anything
	/// below 2 still gives star 1.
	/// </summary>
	public IEnumerator StartStarAnimation(int starValue)
	{
		Transform BubbleImage1 = thisTransform.FindChild("img-star-1");
		BubbleImage1.gameObject.SetActive(true);
		// The move to local y 0.8 takes 0.6 seconds. The scale to 0.8 starts at 0.4 seconds and
		// lasts 0.5, ending 0.3 seconds after the move. The oncompleteparams value tells
		// StarAnimationCompelte which star finished.
		iTween.MoveTo(BubbleImage1.gameObject, 
		              iTween.Hash("islocal", true, "y", 0.8f, "time", 0.6f,"easeType", iTween.EaseType.linear,"oncomplete",
		            "StarAnimationCompelte", "oncompletetarget", this.gameObject,"oncompleteparams",1));
		iTween.ScaleTo(BubbleImage1.gameObject, iTween.Hash("delay", 0.4f,"x",0.8f,"y",0.8f, "time", 0.5f,"easeType", iTween.EaseType.linear));
        
		// Each wait equals the 0.6 second move, so the next star launches just as the previous one
		// lands.
		yield return new WaitForSeconds(0.6f);
		if (starValue >= 2) 
		{
			Transform BubbleImage2 = thisTransform.FindChild("img-star-2");
			BubbleImage2.gameObject.SetActive(true);
			iTween.MoveTo(BubbleImage2.gameObject, iTween.Hash("islocal", true, "y", 0.8, "time", 0.6f,"easeType", iTween.EaseType.linear,"oncomplete","StarAnimationCompelte", "oncompletetarget", this.gameObject,"oncompleteparams",2));
			iTween.ScaleTo(BubbleImage2.gameObject, iTween.Hash("delay", 0.4f,"x",0.8f,"y",0.8f, "time", 0.5f,"easeType", iTween.EaseType.linear));
		}
		
		yield return new WaitForSeconds(0.6f);
		if (starValue == 3) 
		{
			Transform BubbleImage3 = thisTransform.FindChild("img-star-3");
			BubbleImage3.gameObject.SetActive(true);
			iTween.MoveTo(BubbleImage3.gameObject, 
			              iTween.Hash("islocal", true, "y",0.8, "time", 0.6,"easeType", iTween.EaseType.linear,"oncomplete"
			            ,"StarAnimationCompelte", "oncompletetarget", this.gameObject,"oncompleteparams",3));
			iTween.ScaleTo(BubbleImage3.gameObject, iTween.Hash("delay", 0.4f,"x",0.8f,"y",0.8f, "time", 0.5f,"easeType", iTween.EaseType.linear));
		}
	}
	
	IEnumerator StarAnimationCompelte(int starNumber)
	{
		// The two signs in args randomise each star's idle motion. The delay is -1 or 1. The bob
		// goes up or down by 0.1 for stars 1 and 3 and by 0.05 for star 2, over 3 seconds with
		// ping-pong.
		int[] args ={-1,1};
		int AnimationTime = 3;
		yield return new WaitForSeconds(0.2f);
		if (starNumber == 1) 
		{
			thisTransform.FindChild("img-star-1").gameObject.SetActive(false);
			thisTransform.FindChild("star1").gameObject.SetActive(true);
			StartCoroutine("EnableStars", thisTransform.FindChild("star1"));
			iTween.MoveBy(thisTransform.FindChild("star1").gameObject, iTween.Hash("delay",args[Random.Range(0,args.Length)],"y", 0.1f*args[Random.Range(0,args.Length)],"time", AnimationTime,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			// Rotating to local z 0 with ping-pong swings the star between its placed angle and
			// upright; star 2 has no rotation.
			iTween.RotateTo(thisTransform.FindChild("star1").gameObject,iTween.Hash("isLocal",true,"z",0,"time",AnimationTime,"easeType",iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			
			if(GameController.instance.isSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(starSound);
			}
		} 
		else if (starNumber == 2)
		{
			thisTransform.FindChild("img-star-2").gameObject.SetActive(false);
			thisTransform.FindChild("star2").gameObject.SetActive(true);
			StartCoroutine("EnableStars", thisTransform.FindChild("star2"));
			iTween.MoveBy(thisTransform.FindChild("star2").gameObject, iTween.Hash("delay",args[Random.Range(0,args.Length)],"y", 0.05f*args[Random.Range(0,args.Length)],"time", AnimationTime,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			
			if(GameController.instance.isSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(starSound);
			}
		}
		else if(starNumber == 3)
		{
			thisTransform.FindChild("img-star-3").gameObject.SetActive(false);
			thisTransform.FindChild("star3").gameObject.SetActive(true);
			StartCoroutine("EnableStars", thisTransform.FindChild("star3"));
			iTween.MoveBy(thisTransform.FindChild("star3").gameObject, iTween.Hash("delay",args[Random.Range(0,args.Length)],"y", 0.1f*args[Random.Range(0,args.Length)],"time", AnimationTime,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			iTween.RotateTo(thisTransform.FindChild("star3").gameObject,iTween.Hash("isLocal",true,"z",0,"time",AnimationTime,"easeType",iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong));
			
			if(GameController.instance.isSoundEnabled)
			{
				GetComponent<AudioSource>().PlayOneShot(starSound);
			}
		}
	}
	
	IEnumerator EnableStars(Transform star)
	{
		yield return new WaitForSeconds(0.15f);
		// The renderer stays off for 0.15 seconds after the star is activated; resetLevelComplete
		// turns it off again for the next run.
		star.GetComponent<Renderer>().enabled  = true;
	}
	
	void OnDisable()
	{
		resetLevelComplete();
	}
	/// <summary>
	/// Sends placeholders 1 to 3 back to local y -0.8, keeping their x and z. It stops each star's
	/// tweens and deactivates the stars with renderers off. It then restores the stars' fixed local
	/// positions, undoing the MoveBy drift.
	/// </summary>
	void resetLevelComplete()
	{
		for (int i =1; i<=3; i++) 
		{
			thisTransform.FindChild("img-star-"+i).gameObject.SetActive(false);
			Vector3 imagePos =	thisTransform.FindChild("img-star-"+i).localPosition; 
			thisTransform.FindChild("img-star-"+i).transform.localPosition = new Vector3(imagePos.x,-0.8f,imagePos.z);
			iTween.Stop(thisTransform.FindChild("star"+i).gameObject);
			thisTransform.FindChild("star"+i).gameObject.SetActive(false);
			thisTransform.FindChild("star"+i).GetComponent<Renderer>().enabled = false;
		}
		thisTransform.FindChild("star"+1).localPosition=	new Vector3(-1.68f,-0.42f,0.06f);
		thisTransform.FindChild("star"+2).localPosition=	new Vector3(0.01f,-0.26f,0.06f);
		thisTransform.FindChild("star"+3).localPosition=	new Vector3(1.67f,-0.42f,0.06f);
		
	}
}
