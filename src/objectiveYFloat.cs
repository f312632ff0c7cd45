/*
 * Bobs this object endlessly: up a random 0.05–0.1 units over 1.5–3 seconds, down the same amount
 * after 0.1 seconds more, then repeats with new values.
 */
using UnityEngine;

public class objectiveYFloat : MonoBehaviour {

	void Start () {
		objYFloat();
		
	}
	void objYFloat() {
		float yVal = Random.Range(0.05f,0.1f);
		float time = Random.Range(1.5f,3f);
		iTween.MoveBy(this.gameObject, iTween.Hash("y",yVal,"time",time,"easeType",iTween.EaseType.linear));
		iTween.MoveBy(gameObject, iTween.Hash("delay",time+0.1f,"y",-yVal,"time",time,"easeType",iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","animComplete"));	
	}
	void animComplete () {
		objYFloat();
	}
}
