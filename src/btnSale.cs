/*
 * Shows or hides a sale button each time it is enabled by switching all its children, and the
 * object holding its BoxCollider2D, on or off together.
 */
using UnityEngine;

public class btnSale : MonoBehaviour
{
	#region Monobehaviour Functions

	void OnEnable ()
	{
		// The button is shown only when all of these hold: internet is available, the sale flag
		// for the current special mode category is below 1 (default 0), the country code is
		// neither of the two listed, in-app localisation is off, and level 20 or later is
		// unlocked.
		if(GameController.instance.isInternetAvailable() &&
            	PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0) < 1 && 
            		GameController.instance.CountryCode != "IN" && 
            			GameController.instance.CountryCode != "CN"  &&
            				!InappLocalizeManager.instance.DoSupportInappLocalize() &&
            					GameController.LastUnlockedLevel >= 20)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(true);
			}
			GetComponent<BoxCollider2D>().gameObject.SetActive(true);
		}
		else
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}
			GetComponent<BoxCollider2D>().gameObject.SetActive(false);
		}
	}
	#endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
