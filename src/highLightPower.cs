/*
 * Every five seconds, picks one random child button and pulses its scale three times. A button
 * qualifies when its "count" child is active, and "btn9" also needs
 * GamePlay.instance.checkForGiftOnBoard() to be true. The candidate list is rebuilt each cycle, so
 * the choice follows the board as it is now. When the object is disabled the loop stops and the
 * component removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class highLightPower : MonoBehaviour {

	GamePlay ccms;	

	void Start () {
		StartCoroutine("highLight");
	}
	
	IEnumerator highLight () {
		List<GameObject> canHighLight = new List<GameObject>();
		foreach(Transform t in transform){
			if (t.FindChild("count").gameObject.activeSelf){	
				if(t.name.Equals("btn9")){
					if(GamePlay.instance.checkForGiftOnBoard()){
						canHighLight.Add(t.gameObject);
					}
				}else {
					canHighLight.Add(t.gameObject);
				}
			}
		}
		if (canHighLight.Count > 0){
			// After the shuffle, index 0 holds a random eligible button.
			ShuffleGenericList<GameObject>(canHighLight);	
			// Only the x scale is read and used for x and y. For example, scale 1 alternates 1.1
			// and 1 in six 0.5-second tweens, ending back at 1 after 3 seconds.
			float scale = canHighLight[0].transform.localScale.x;
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale+0.1f,"y",scale+0.1f, "time", 0.5f, "easeType",iTween.EaseType.linear));
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale,"y",scale, "delay",0.5f, "time", 0.5f, "easeType",iTween.EaseType.linear));
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale+0.1f,"y",scale+0.1f, "delay",1f, "time", 0.5f, "easeType",iTween.EaseType.linear));
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale,"y",scale, "delay",1.5f, "time", 0.5f, "easeType",iTween.EaseType.linear));
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale+0.1f,"y",scale+0.1f, "delay",2f, "time", 0.5f, "easeType",iTween.EaseType.linear));
			iTween.ScaleTo(canHighLight[0], iTween.Hash("x",scale,"y",scale, "delay",2.5f, "time", 0.5f, "easeType",iTween.EaseType.linear));
		}
		// The tweens run alongside this wait, so each five-second cycle is a three-second pulse
		// and two idle seconds.
		yield return new WaitForSeconds(5f);
		StartCoroutine("highLight");
	}
	
	/// <summary>
	/// Walks n down from Count-1 to 0, swapping slot n with a random index in [n, Count), since
	/// Next's upper bound is exclusive. With 3 items: n=2 picks 2, n=1 picks 1 or 2, n=0 picks 0 to
	/// 2. An empty list is left as is.
	/// </summary>
	private void ShuffleGenericList<T>(List<T> list)  
	{  
		System.Random rng = new System.Random();  
		int n = list.Count;  
		while (n >= 1) {  
			n--;  
			int k = rng.Next(n, list.Count);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}  
	void OnDisable () {
		StopCoroutine("highLight");
		Destroy(gameObject.GetComponent<highLightPower>());
	}
}
