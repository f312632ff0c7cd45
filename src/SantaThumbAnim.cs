/*
 * Bobs the object in a loop after a 1-second wait: a 1-second linear ping-pong move of 0.05 down,
 * then a stop, a snap back to the position saved in Start, and a 2-second pause.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SantaThumbAnim : MonoBehaviour {

	Vector3 pos ;
	// Use this for initialization
	void Start () {
		pos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		StartCoroutine ("thumbAnim");
	}

	void OnDisable(){
	}


	IEnumerator thumbAnim(){
		yield return new WaitForSeconds (1f);
		while(true){
		iTween.MoveBy(gameObject, iTween.Hash("y",-0.05f, "time", 0.25f, "looptype",iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1f);
			iTween.Stop(gameObject);
			// Resetting to pos removes any offset left when iTween.Stop interrupts the move
			// partway.
			transform.localPosition = pos;
			yield return new WaitForSeconds(2f);
		}
	}
}
