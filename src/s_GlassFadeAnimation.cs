/*
 * Makes a glass sprite pulse forever: after delay it fades in, holds for 3 s, fades out, and
 * starts over, waiting through delay again. FadeIn and FadeOut start each other by name. Start
 * also swaps in the additive shader and plays the bird highlights particles after a random delay.
 */
using UnityEngine;
using System.Collections;

public class s_GlassFadeAnimation : MonoBehaviour {

	public Shader additiveVertex;
	tk2dSprite glassObjectSprite;
	public float delay;
	
	// Use this for initialization
	void Start ()
    {
		GetComponent<Renderer>().material.shader = additiveVertex;
		glassObjectSprite = GetComponent<tk2dSprite>();
		StartCoroutine("FadeIn");
		// The integer Random.Range gives a start delay of 1 to 4 seconds.
		transform.FindChild("bird highlights").GetComponent<ParticleSystem>().startDelay = UnityEngine.Random.Range(1, 5);
		transform.FindChild("bird highlights").GetComponent<ParticleSystem>().Play ();
	}
	IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(delay);
		float temp = 0.0f;
		// Alpha rises in 0.1 steps every 0.05 s, so a fade-in takes about half a second; the
		// fade-out steps every 0.1 s and takes about a second.
		while(temp<1)
		{
			temp += 0.1f;
			glassObjectSprite.color = new Color(1, 1, 1, temp);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(3);
		StartCoroutine ("FadeOut");
	}
	IEnumerator FadeOut()
	{
		float temp = 1;
		while(temp>0)
		{
			temp -= 0.1f;
			glassObjectSprite.color = new Color(1, 1, 1, temp);
			yield return new WaitForSeconds(0.1f);
		}
		StartCoroutine ("FadeIn");
	}
}
