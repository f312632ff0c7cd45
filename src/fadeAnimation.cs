/*
 * Pulses a tk2d sprite's alpha between transparent and opaque with a coroutine that changes alpha
 * by 0.05 per step and then restarts itself.
 */
using UnityEngine;
using System.Collections;

public class fadeAnimation : MonoBehaviour
{	
	tk2dSprite tSprite;
	bool fadeOut = true;
	
	#region Monobehaviour Functions
    
    void Start ()
    {
		tSprite = transform.GetComponent<tk2dSprite>();		
		StartCoroutine("Reocccur");
    }
	
	IEnumerator Reocccur ()
	{
		// A 0.005 second wait usually resumes on the next frame, so one full fade from 1 to 0
		// takes about 20 steps.
		yield return new WaitForSeconds(0.005f);		
		float alfa = tSprite.color.a;
		if(fadeOut)
		{
			alfa -= 0.05f;
			// The direction flips once alpha reaches 0 or 1; the value is not clamped to that
			// range.
			if(alfa <= 0.0f)
			{
				fadeOut = false;
			}
		}
		else
		{
			alfa += 0.05f;
			if(alfa >= 1.0f)
			{
				fadeOut = true;
			}
		}
		tSprite.color = new Color(tSprite.color.r, tSprite.color.g, tSprite.color.b, alfa);
		StartCoroutine("Reocccur");
	}
    #endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
