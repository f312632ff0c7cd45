/*
 * Flies the object through points 0 to 3 in turn, then back to startPosition, and repeats.
 * StartBeeAnimation queues delayed iTween moves, and the last move's oncomplete calls
 * StartBeeAnimation again. PlayAudio is scheduled half a second before each move starts.
 */
using UnityEngine;

public class s_bee : MonoBehaviour {

	public Transform[] points;
	public Vector3 startPosition;

	void OnEnable()
	{
		// Stops tweens left from an earlier enable before the object is placed at points[0] with z
		// -0.3 and a new cycle begins.
		if(GetComponent<iTween>()!=null)
		{
			iTween.Stop(gameObject,true);
			transform.localPosition=startPosition;
		}

		transform.localPosition=new Vector3(points[0].localPosition.x,points[0].localPosition.y,-0.3f);
		StartBeeAnimation();
	}
	void StartBeeAnimation()
	{
		// Moves start at 3, 5, 7, 9 and 11 seconds at speed 10, so points needs at least four
		// entries; the return leg uses a fixed 0.2 second time instead.
		iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"delay",3f,"x",points[0].localPosition.x,"y",points[0].localPosition.y,"speed",10f,"easeType",iTween.EaseType.easeOutSine));
		Invoke("PlayAudio",2.5f);



		iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"delay",5f,"x",points[1].localPosition.x,"y",points[1].localPosition.y,"speed",10f,"easeType",iTween.EaseType.easeOutSine));
		Invoke("PlayAudio",4.5f);




		iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"delay",7f,"x",points[2].localPosition.x,"y",points[2].localPosition.y,"speed",10f,"easeType",iTween.EaseType.easeOutSine));
		Invoke("PlayAudio",6.5f);



		iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"delay",9f,"x",points[3].localPosition.x,"y",points[3].localPosition.y,"speed",10f,"easeType",iTween.EaseType.easeOutSine));
		Invoke("PlayAudio",8.5f);



		iTween.MoveTo(gameObject,iTween.Hash("islocal",true,"delay",11f,"x",startPosition.x,"y",startPosition.y,"time",0.2f,"easeType",iTween.EaseType.easeOutSine,"oncompletetarget",gameObject,"oncomplete","StartBeeAnimation"));
		Invoke("PlayAudio",10.5f);

	}
	void PlayAudio ()
	{
		// Plays only when sound is on, PeekWindow reports no open window, and some camera sees the
		// renderer.
		if(GameController.instance.isSoundEnabled && GameController.instance.PeekWindow () == null && GetComponent<Renderer>().isVisible)
		{
			GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
		}
	}

}
