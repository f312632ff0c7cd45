/*
 * Moves an object from a start point to an end point along a curved path over a fixed time. Each
 * flight interpolates linearly from start to end and adds a bending offset scaled by sin(pi*t),
 * which is zero at both ends and full at the midpoint. The three classes differ in how the bend is
 * chosen and in flight time, and SlerpTest1 also turns the object to face its direction of travel.
 * Callers start a flight with startAnimation.
 */
using UnityEngine;
using System.Collections;

public class SlerpTest1 : MonoBehaviour {
	private float oldX;
	private float oldY;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 bending = Vector3.down;
	private float timeToTravel = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	public void startAnimation(Vector3 sPos, Vector3 ePos){
		// Seeds the previous position with the current one, so the first Update measures its
		// heading from here.
		oldX = transform.position.x;
		oldY = transform.position.y;
		startPos = sPos;
		endPos = ePos;
		StartCoroutine (MoveToPosition ());
	}
	
	// Update is called once per frame
	void Update () {
		// Heading from last frame's position to this one. Subtracting 180 here and adding it back
		// below cancels out, so z is the travel angle: moving straight up gives 90, and standing
		// still gives 0.
		var angle = Mathf.Atan2(transform.position.y - oldY, transform.position.x - oldX) * Mathf.Rad2Deg - 180;
		transform.rotation = Quaternion.Euler(new Vector3(0,0,angle+180));
		oldX = transform.position.x;
		oldY = transform.position.y;
	}
	
	IEnumerator MoveToPosition() {
		// A zero-second wait delays the start of the flight to the next frame.
		yield return new WaitForSeconds(0f);
		startPosition = startPos;
		// Bend of up to 2.6 units either way on x and y, fixed for the whole flight.
		bending= new Vector3(Random.Range(-2.6f,2.6f),Random.Range(-2.6f,2.6f),0);
		endPosition =endPos;
		float timeStamp = Time.time;
		StartCoroutine(changeBending());
		// Worked example with a flight time of 1 and bending (2, 0): at 0.5 s the object is at the
		// midpoint shifted 2 on x. Near 1 s the sine approaches 0, so the object approaches ePos.
		while (Time.time < timeStamp + timeToTravel) {
			Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) 
			                
			                                  / timeToTravel);
			currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) 
			                                                    / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) 
			                                                    / timeToTravel) * Mathf.PI);
			transform.position = currentPos;

			// The tiny wait resumes on the following frame, so the position updates once per
			// frame.
			yield return new WaitForSeconds(0.0001f);
		}
		transform.position = endPosition;
		
	}
	
	/// <summary>
	/// Restarts itself every half second without touching bending.
	/// </summary>
	IEnumerator changeBending(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(changeBending());
	}
	
}


public class SlerpTest2 : MonoBehaviour {
	
	private float oldX;
	private float oldY;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 bending = Vector3.down;
	private float timeToTravel =1.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	public void startAnimation(Vector3 sPos, Vector3 ePos){
		oldX = transform.position.x;
		oldY = transform.position.y;
		startPos = sPos;
		endPos = ePos;
		StartCoroutine (MoveToPosition ());
	}
	
	// Update is called once per frame
	void Update () {
		var angle = Mathf.Atan2(transform.position.y - oldY, transform.position.x - oldX) * Mathf.Rad2Deg - 180;
		oldX = transform.position.x;
		oldY = transform.position.y;
	}
	
	IEnumerator MoveToPosition() {
		yield return new WaitForSeconds(0f);
		startPosition = startPos;
		// Bend mostly upward by 2 to 2.5 units, with up to 0.6 to either side, so SlerpTest2
		// flights arc up.
		bending= new Vector3(Random.Range(-0.6f,0.6f),Random.Range(2.0f,2.5f),0);
		endPosition =endPos;
		float timeStamp = Time.time;
		StartCoroutine(changeBending());
		while (Time.time < timeStamp + timeToTravel) {
			Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) 
			                                  / timeToTravel);
			currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) 
			                                                    / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) 
			                                                    / timeToTravel) * Mathf.PI);
			transform.position = currentPos;
			
			yield return new WaitForSeconds(0.0001f);
		}
		transform.position = endPosition;
		
	}
	
	IEnumerator changeBending(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(changeBending());
	}
	
}


public class SlerpTest6 : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 endPos;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 bending = Vector3.down;
	float timeToTravel =1.2f;
	
	public void startAnimation(Vector3 sPos, Vector3 ePos, int tag = 0){
		startPos = sPos;
		endPos = ePos;
		StartCoroutine(MoveToPosition(tag));
	}
	
	IEnumerator MoveToPosition(int tag = 0) {
		yield return new WaitForSeconds(0f); 
		startPosition = startPos;
		// Flights here last 1.2 s with a fixed bend of 2.5 to the left and 0.75 down.
		bending= new Vector3(-2.5f,-0.75f,0);
		endPosition =endPos;
		float timeStamp = Time.time;
		StartCoroutine(changeBending());
		while (Time.time < timeStamp + timeToTravel) {
			Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
			currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			transform.position = currentPos;

			yield return new WaitForSeconds(0.0001f);
		}
		transform.position = endPosition;
		
	}
	
	IEnumerator changeBending(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(changeBending());
	}
	
	
	/// <summary>
	/// Disabling the object removes this component, so the component must be added again before
	/// another flight.
	/// </summary>
	void OnDisable(){
		Destroy(gameObject.GetComponent<SlerpTest6>() );
	}
	
}
