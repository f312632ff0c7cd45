/*
 * Keeps a static reference to the first instance and reports whether the device has internet
 * through carrier data or a local network.
 */
using UnityEngine;

public class PushwooshController : MonoBehaviour
{

	public static PushwooshController instance;

	bool isLocalValue;

	[HideInInspector]
	public string PushToken = string.Empty;

	string LocalNotificationResult = string.Empty;

	void Awake()
	{

		// A second instance leaves instance pointing at the first and stays alive.
		if(instance == null)
		{
			instance = this;
			
		}

	}

	void Start ()
	{
		ResetAllNotification ();
	}

	void OnDisable(){

	}

	public void OnSubscribe()
	{

	}
	public  void ResetAllNotification()
	{

	}

	void OnRegisteredForPushNotifications(string token){
	}

	void OnFailedToRegisteredForPushNotifications(string error){
		if (Debug.isDebugBuild) {
		}
	}

	void OnPushNotificationsReceived(string payload) {
		//called when push notifications were received

	}


	//Helper Methods
	void SetIntTag(string TagName , int TagValue){

	}

	void SetStringTag(string TagName , string TagValue){

	}

	/// <summary>
	/// Returns true only for the two reachable states, so NotReachable gives false. It reflects the
	/// network route, not whether any server answers.
	/// </summary>
	public bool isInternetAvailable(){
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			
			return true;
		} else {
			return false;
		}
	}

}
