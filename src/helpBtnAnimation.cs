/*
 * Shows a help button with an entry animation. After 0.5 seconds it fires the Animator's
 * StartAnimation trigger; 0.1 seconds later it turns on the renderers of the object and its direct
 * children and plays the popup button sound. It then disables the Animator once the current clip
 * plus 0.15 seconds has passed. Without an Animator nothing happens.
 */
using UnityEngine;
using System.Collections;

public class helpBtnAnimation : MonoBehaviour
{
	#region Monobehaviour Functions

	IEnumerator Start ()
	{
		if(transform.GetComponent<Animator>())
		{		
			yield return new WaitForSeconds(0.5f);
			GetComponent<Animator>().SetTrigger("StartAnimation");
			yield return new WaitForSeconds(0.1f);
			transform.GetComponent<Renderer>().enabled = true;
			foreach (Transform t in transform)
			{
				if(t.GetComponent<SpriteRenderer>())
				{
					t.GetComponent<SpriteRenderer>().enabled = true;
				}
				t.GetComponent<Renderer>().enabled = true;
			}
			
			if(GameController.instance.isSoundEnabled)
			{
				PopUpAudio.instance.PlayPopupButtonSound(0.1f);
			}
			// Reads the length of the first clip playing on layer 0 at this moment; for example, a
			// 0.5 second clip gives a 0.65 second wait.
			float timeDelay = GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length + 0.15f;			
			yield return new WaitForSeconds(timeDelay);
			GetComponent<Animator>().enabled=false;
		}
	}
    #endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
