/*
 * Counts a TextMesh up from 0 to Score, pulsing its scale and playing its AudioSource if sound is
 * on. DoAnimation starts both tweens and schedules StopItween, which resets the scale, writes the
 * final score and stops the sound.
 */
using UnityEngine;
using System.Globalization;
public class s_ScoreAnimation : MonoBehaviour
{
	TextMesh txt_score;
	public int Score;
	public float  TimeToCompleteAnimation  = 1.5f;	
	
	void OnEnable()
	{
		// txt_score may be null if there is no TextMesh, so each text write checks it first.
		txt_score = GetComponent<TextMesh>();	
	}
	
	
	public void DoAnimation()
	{
		if(GameController.instance.isSoundEnabled && GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Play();
		}		
		// The ping-pong scale loop does not end by itself; StopItween ends it.
		iTween.ScaleTo(this.gameObject,iTween.Hash("x",1.3f,"y",1.3f,"time",0.1f,"easetype","linear","loopType",iTween.LoopType.pingPong));
		iTween.ValueTo ( this.gameObject,iTween.Hash("from",0 ,"to",Score,"time",TimeToCompleteAnimation,"easetype","linear","onupdate","OnUpdateScore","onupdatetarget",this.gameObject));
		// With the default 1.5 s, the stop runs at 1.6 s, just after the count ends.
		Invoke("StopItween",TimeToCompleteAnimation+0.1f);
	}
	
	void StopItween()
	{
		iTween.Stop(this.gameObject);	
		this.transform.localScale = Vector3.one;

		if(txt_score != null)
		{
			// Setting the final value keeps the shown number exact, e.g. 12345 shows "12,345".
			txt_score.text =Score.ToString("#,0",CultureInfo.InvariantCulture);
		}

		if(GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Stop();
		}
	}
	
	void OnUpdateScore(int Progress)
	{
		

		if(txt_score != null)
		{
			txt_score.text =Progress.ToString("#,0",CultureInfo.InvariantCulture);
		}
	}
	
}
