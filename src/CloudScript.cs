/*
 * On enable, resets this object's and the container's positions and draws every child mesh on the
 * Default layer at order -1.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {

	public Transform CloudContainer;

	void OnEnable(){
		transform.localPosition = new Vector3(0f, 39f , -100f);
		CloudContainer.transform.localPosition = Vector3.zero;
		foreach(Transform child in CloudContainer){
			child.GetComponent<MeshRenderer>().sortingLayerName="Default";
			child.GetComponent<MeshRenderer>().sortingOrder=-1;	
		}
	}
}
