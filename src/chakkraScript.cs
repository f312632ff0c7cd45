/*
 * Plays the object's AudioSource once at start, and only if music is enabled in GameController at
 * that moment.
 */
using UnityEngine;

public class chakkraScript : MonoBehaviour
{
	
	#region Monobehaviour Functions
    void Start()
    {		
		if(GameController.instance.isMusicEnabled)
		{
			GetComponent<AudioSource>().Play();
		}
    }

    #endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
