/*
 * Animates a floating score label taken from a pool. startAnimation sets its text and colour pair,
 * moves it up 0.8 units, fades it out, then returns it to ParticleSpawner's pool. iTween calls
 * updateScoreOpecity by name on every fade step.
 */
using UnityEngine;
using System.Collections;

public class scoreFadeOutAnim : MonoBehaviour
{
	float time = 0.65f;

	/// <summary>
	/// colorId 1 to 7 picks a fill and outline pair, and any other value, including the default -1,
	/// uses the last pair. The three-argument Color sets alpha to 1, which also undoes the fade of
	/// a reused label.
	/// </summary>
	public void startAnimation(string score,int colorId = -1)
	{
		EasyFontTextMesh m = GetComponent<EasyFontTextMesh>();
		m.text = score;
		if(colorId == 1){
			m.FontColorTop = new Color(fValue(146),fValue(204),fValue(255));
			m.OutlineColor = new Color(fValue(7),fValue(48),fValue(86));
		}else if(colorId == 2){
			m.FontColorTop = new Color(fValue(255),fValue(187),fValue(137));
			m.OutlineColor = new Color(fValue(83),fValue(39),fValue(4));
		}else if(colorId == 3){
			m.FontColorTop = new Color(fValue(205),fValue(170),fValue(255));
			m.OutlineColor = new Color(fValue(59),fValue(13),fValue(125));
		}else if(colorId == 4){
			m.FontColorTop = new Color(fValue(252),fValue(255),fValue(127));
			m.OutlineColor = new Color(fValue(50),fValue(51),fValue(3));
		}else if(colorId == 5){
			m.FontColorTop = new Color(fValue(112),fValue(247),fValue(112));
			m.OutlineColor = new Color(fValue(2),fValue(67),fValue(2));
		}else if(colorId == 6){
			m.FontColorTop = new Color(fValue(255),fValue(115),fValue(111));
			m.OutlineColor = new Color(fValue(111),fValue(21),fValue(5));
		}else if(colorId == 7){
			m.FontColorTop = new Color(fValue(255),fValue(147),fValue(254));
			m.OutlineColor = new Color(fValue(106),fValue(11),fValue(97));
		}else{
			m.FontColorTop = new Color(fValue(233),fValue(230),fValue(228));
			m.OutlineColor = new Color(fValue(35),fValue(46),fValue(63));
		}
		// The move lasts 0.65 s and the fade 0.85 s, but the despawn comes at 0.75 s, when the
		// alpha is about 1 - 0.75/0.85 ≈ 0.12.
		iTween.MoveBy (gameObject, iTween.Hash ("y", 0.8f, "time", time, "easetype", "linear"));
		iTween.ValueTo (gameObject , iTween.Hash ("from",1f,"to",0f,"time",time + 0.2f, "easetype","linear", "onupdate","updateScoreOpecity","onupdatetarget",gameObject));
		StartCoroutine (destroythis ());
	}

	/// <summary>
	/// Maps a 0 to 255 channel value to Unity's 0 to 1 range: 255 gives 1, and 146 gives about
	/// 0.573.
	/// </summary>
	float fValue(float f)
	{
		return f / 255;
	}

	IEnumerator destroythis()
	{
		yield return new WaitForSeconds (time + 0.1f);
		ParticleSpawner.ParticlePool.Despawn(transform);
	}

	void updateScoreOpecity(float alpha)
	{
		EasyFontTextMesh m = gameObject.GetComponent<EasyFontTextMesh>();
		// Keeps each colour's RGB values and changes only the alpha.
		m.SetColor (new Color (m.FontColorTop.r, m.FontColorTop.g, m.FontColorTop.b, alpha));
		m.OutlineColor = new Color (m.OutlineColor.r, m.OutlineColor.g, m.OutlineColor.b, alpha);
	}
}
