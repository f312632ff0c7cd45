/*
 * Shows a star result on a Santa figure. It spawns a particle effect parented to the figure and
 * plays a blast sound if sound is on. After half a second it hides the idle and all star children
 * and shows the one matching the star count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;
using Spine;


public class SantaStarAnim : MonoBehaviour
{
	public AudioClip a_santaBlast;

	public void SantaAnim (int star)
	{
		GameObject particle = GameController.instance.SpawnPrefabFromResources ("Particles/christmas/Prefabs/Ui and extras/santa change");
		particle.transform.parent = this.transform;
		particle.transform.localPosition = new Vector3 (0, 0, -0.1f);
		if (GameController.instance.isSoundEnabled) {
			GetComponent<AudioSource> ().PlayOneShot (a_santaBlast);
		}
		StartCoroutine (StartAnimation (star));

	}

	IEnumerator StartAnimation (int star)
	{
		yield return new WaitForSeconds (0.5f);
		transform.FindChild ("1StarAnim").gameObject.SetActive (false);
		transform.FindChild ("2StarAnim").gameObject.SetActive (false);
		transform.FindChild ("3StarAnim").gameObject.SetActive (false);

		transform.FindChild ("IdleAnim").gameObject.SetActive (false);
		// A star value other than 1 to 3 leaves every child hidden, idle included.
		if (star == 1) {
			transform.FindChild ("1StarAnim").gameObject.SetActive (true);
		} else if (star == 2) {
			transform.FindChild ("2StarAnim").gameObject.SetActive (true);
		} else if (star == 3) {
			transform.FindChild ("3StarAnim").gameObject.SetActive (true);

			// With three stars the child is hidden again 2 seconds later, and a second particle
			// burst is spawned at local z -0.1.
			yield return new WaitForSeconds (2f);
			GameObject particle = GameController.instance.SpawnPrefabFromResources ("Particles/christmas/Prefabs/Ui and extras/santa change");
			particle.transform.parent = this.transform;
			particle.transform.localPosition = new Vector3 (0, 0, -0.1f);
			transform.FindChild ("3StarAnim").gameObject.SetActive (false);
		}
	}
	
	
}
