/*
 * Draws a test panel of buttons that drive in-app purchasing: initializing the manager, flipping
 * the shared offline-mode flag, registering product IDs, buying a product and consuming one.
 * Purchase results come back through a callback that routes to success or failure handlers.
 */
using UnityEngine;

public class IAPManagerDemo: MonoBehaviour
{
	private void OnGUI()
	{
		// Scales GUI coordinates so a 480x320 layout, or 320x480 in portrait, fills the screen; a
		// 960x640 landscape screen gives a scale of 2 on both axes.
		if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight)
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3(Screen.width / 480.0f, Screen.height / 320.0f, 1));
		else
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3(Screen.width / 320.0f, Screen.height / 480.0f, 1));
		
		if (GUI.Button(new Rect(10, 10, 150, 30), "Init")) 
			IAPManager.initIAP();

		if (GUI.Button(new Rect(180, 10, 150, 30), "Offline Mode : " + Constants.INAPPOFFILINEMODE))
			Constants.INAPPOFFILINEMODE = !Constants.INAPPOFFILINEMODE;

		if (GUI.Button(new Rect(10, 50, 150, 30), "Init Skus")){
			string[] arrays = { "android.test.purchased" };
			IAPManager.instance.initSkus(arrays);
		}

		if (GUI.Button(new Rect(10, 90, 150, 30), "Purchase"))
			PurchaseProduct("com.rv.pb.coin1");

		if (GUI.Button(new Rect(180, 90, 150, 30), "consume"))
			GoogleIAB.consumeProduct("android.test.purchased");
	}

	/// <summary>
	/// The callback's second argument is the product ID, so on failure that ID is passed as the
	/// error.
	/// </summary>
	private void PurchaseProduct(string inAppID, bool isConsumable = true){
		IAPManager.instance.purchaseProduct(inAppID, isConsumable,
			(didSucceded, _inAppID) => 
				{					
					if (didSucceded) 
						OnPurchaseSuccessful(_inAppID);
					else
						OnPurchaseFail(_inAppID);
				}
		);
	}

	void OnPurchaseSuccessful(string inAppID)
	{

	}

	void OnPurchaseFail(string error)
	{

	}
	
}
