/*
 * On Awake, picks which of two bottom stripes to show: IndianBottomStripe when Constants reports
 * regional language enabled, BottomStripe otherwise, so exactly one of them ends up active.
 */
using UnityEngine;

public class gameplayBottomUI_indian : MonoBehaviour
{
	public Transform IndianBottomStripe;
	public Transform BottomStripe;

	#region Monobehaviour Functions
    void Awake()
    {
		if(!Constants.instance.isRegionalLanugageEnabled)
		{
			IndianBottomStripe.gameObject.SetActive(false);
			BottomStripe.gameObject.SetActive(true);
		}
		else
		{
			IndianBottomStripe.gameObject.SetActive(true);
			BottomStripe.gameObject.SetActive(false);
		}
    }

    #endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
