/*
 * Pins this object to the bottom edge of the main orthographic camera and bobs its first child up
 * and down. Each orientation change stops the bob and restarts it 0.2 seconds later. On disable it
 * unsubscribes, stops the tween and puts the child back at its rest position.
 */
using UnityEngine;

public class rateYFloat : MonoBehaviour {

	Vector3 pos;

	void OnEnable () {
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		OnOrientationChanged(OrientationDetector.instance.currentOrientation);
		// Captured after the orientation call, but objYFloat runs 0.2 seconds later, so it already
		// sees this value.
		pos = transform.GetChild(0).localPosition;
	}
	
	void OnDisable () {
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
		iTween.Stop(transform.GetChild(0).gameObject);
		transform.GetChild(0).localPosition = pos;
	}

	public void OnOrientationChanged(ScreenOrientation currentOrientation) {
		iTween.Stop(transform.GetChild(0).gameObject);
		Invoke("objYFloat",0.2f);
	}

	void objYFloat() {
		// Sets world y to minus the camera's orthographic size, e.g. size 5 gives y = -5.
		transform.position = new Vector3(transform.position.x, -Camera.main.orthographicSize, transform.position.z);
		transform.GetChild(0).localPosition = pos;
		float yVal = Random.Range(0.1f,0.17f);
		float time = Random.Range(1f,2f);
		// The child rises 0.1–0.17 local units over 1–2 seconds, then falls back after that time
		// plus 0.1 seconds.
		iTween.MoveBy(transform.GetChild(0).gameObject, iTween.Hash("isLocal", true, "y",yVal,"time",time,"easeType",iTween.EaseType.linear));
		iTween.MoveBy(transform.GetChild(0).gameObject, iTween.Hash("isLocal", true, "delay",time+0.1f,"y",-yVal,"time",time,"easeType",iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","animComplete"));	
	}
	void animComplete () {
		// Stops any leftover tween before the next cycle restarts from the rest position.
		iTween.Stop(transform.GetChild(0).gameObject);
		Invoke("objYFloat",0.2f);
	}
}
