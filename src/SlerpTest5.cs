/*
 * Flies a boss-hit dart from the board to the boss along a curved path, like SlerpTest6 (which
 * carries the candies), but bending the other way so the darts and candies do not share a path.
 * GamePlay adds it to the dart and calls startAnimation; the dart's scale tween runs alongside.
 */
using UnityEngine;
using System.Collections;

public class SlerpTest5 : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 endPos;
	
	private Vector3 bending = Vector3.down;
	float timeToTravel = 1.2f;
	
	public void startAnimation(Vector3 sPos, Vector3 ePos, int tag = 0){
		startPos = sPos;
		endPos = ePos;
		StartCoroutine(MoveToPosition());
	}
	
	IEnumerator MoveToPosition() {
		yield return new WaitForSeconds(0f);
		bending = new Vector3(2.5f, -0.75f, 0);
		float timeStamp = Time.time;
		while (Time.time < timeStamp + timeToTravel) {
			float t = Mathf.Clamp01((Time.time - timeStamp) / timeToTravel);
			Vector3 currentPos = Vector3.Lerp(startPos, endPos, t);
			currentPos.x += bending.x * Mathf.Sin(t * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin(t * Mathf.PI);
			transform.position = currentPos;

			yield return new WaitForSeconds(0.0001f);
		}
		transform.position = endPos;
	}
	
	void OnDisable(){
		Destroy(gameObject.GetComponent<SlerpTest5>());
	}
}
