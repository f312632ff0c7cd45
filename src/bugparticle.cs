/*
 * Turns its own object off timetodisableParticle seconds after each enable (3.1 by default), so
 * every activation schedules its own shutdown.
 */
using UnityEngine;

public class bugparticle : MonoBehaviour
{
	public float timetodisableParticle = 3.1f;
	
		#region Monobehaviour Functions
    
    void OnEnable ()
	{
		Invoke("DisableParticle", timetodisableParticle);
	}

    #endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

	void DisableParticle ()
	{
		gameObject.SetActive(false);
	}
    #endregion
}
