/*
 * ActiveParticle clones CannonParticle under the template's parent at its position and activates
 * the clone. It destroys the clone after 5 seconds, so each call gets its own short-lived effect.
 */
using UnityEngine;

public class s_cannon : MonoBehaviour {

	public GameObject CannonParticle;
	
	
	void ActiveParticle()
	{
        GameObject particle =  GameObject.Instantiate(CannonParticle) as GameObject;
		particle.transform.parent = CannonParticle.transform.parent;
		particle.transform.position = CannonParticle.transform.position;
		particle.gameObject.SetActive(true);
		Destroy(particle.gameObject,5f);
	}
	
	void DeActiveParticle()
	{
	}
}
