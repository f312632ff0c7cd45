using UnityEngine;
using System.Xml.Linq;
using System.Linq;
using System;

public class InAppoffersManager : MonoBehaviour
{
	public static InAppoffersManager instance;

	public bool SessionStarted;
	public int SessionCount;
	public long lastsessionTimestamp;//store seconds
	public bool doOpenRescueScreen;//to open rescue screen

	public int payingSessionCountToCheck;
	public int NonpayingSessionCountToCheck;

	public int payingRetryCountToCheck;
	public int NonpayingRetryCountToCheck;

	public int currentRunningOffer;

	public int sessionTimeOut;//In seconds
	public int offerTimeout;//In seconds

	public string UserType = "none";//paying, nonpaying or none

	public static event Action<bool,int> InAppOfferStatus;

	private bool isApplaunchDone = false;
	public void Awake(){
		doOpenRescueScreen = false;
		if (instance == null)
		{
			instance = this;
		}
		
	}

	void Start(){
		CalculateSession (true);
		isApplaunchDone = true;

	}

	public void CheckForUserType()
	{
		int noOfPurchasedPPs = (from e in GameDataManager.xdoc_PurchaseDetails.Element ("Resources").Elements ("PurchasedProduct")
		                        select e).Count ();

		int IsInappActive = IsOfferActive ();
		if (IsInappActive != 0) 
		{
			if(IsInappActive == 1){//NOn paying
				UserType = "nonpaying";
			}
			else if (IsInappActive == 2) {//paying
				UserType = "paying";
			}
		}
		else {
			if (noOfPurchasedPPs > 0 && noOfPurchasedPPs < 2) {//paying
				UserType = "paying";
			}
			else if (noOfPurchasedPPs >= 2) {//paying but not shown
				UserType = "none";
			}
			else {//linear product
				UserType = "nonpaying";
			}
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if(!focus)
		{ 
			//saving timestamp
			PlayerPrefs.SetString("LastSessionTimeStamp", GetCurrentTimeStamp().ToString());
		}
		else 
		{
			if(isApplaunchDone)
				CalculateSession(false);
			else
				CalculateSession(true);
		}
	}

	public void OnOfferinappDone()//when ppid is achieved need to call this
	{
		if(InAppOfferStatus != null)
			InAppOfferStatus(false,2);//offer is completed


		if(instance.UserType == "paying")
		{
			PlayerPrefs.SetInt("offerFinishedFor",2);//paying one
		}
		else
		{
			PlayerPrefs.SetInt("offerFinishedFor",1);//nonpaying one
		}
	}

	public long GetCurrentTimeStamp( )
	{
		long unixTimestamp = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
		return unixTimestamp;
	}

	//returns 2 while a paying offer runs, 1 while a non paying offer runs, else 0
	public int IsOfferActive()
	{

		if(PlayerPrefs.GetInt("offerFinishedFor",0) == 0)
		{//every session checks for timestamp of product id start
			long currentTimeStamp = GetCurrentTimeStamp();
			long offerTimeStampStart;
			if(PlayerPrefs.GetString("payingOfferStartTime","0") != "0")
			{

				long.TryParse (PlayerPrefs.GetString ("payingOfferStartTime","0"), out offerTimeStampStart);
				if((currentTimeStamp - offerTimeStampStart) < offerTimeout)
				{
					currentRunningOffer = 2;
					return 2;//for paying
				}
				

			}
			else if(PlayerPrefs.GetString("nonPayingOfferStartTime","0") != "0")
			{
				long.TryParse (PlayerPrefs.GetString ("nonPayingOfferStartTime","0"), out offerTimeStampStart);
				if( (currentTimeStamp - offerTimeStampStart) < offerTimeout)
				{
					currentRunningOffer = 1;
					return 1;//for non paying
				}

			}
		}
		currentRunningOffer = 0;
		return 0;
	}
		
	//function to calculate no of sessions and retry counts
	void CalculateSession(bool FromAppLaunch=false)
	{
		bool RegionalLanguage = false;

		RegionalLanguage = Constants.instance.isRegionalLanugageEnabled;
		
		if(PlayerPrefs.GetString("inappdetectedCountryCode",string.Empty) != string.Empty)
		{
			if(PlayerPrefs.GetString("inappdetectedCountryCode",string.Empty) == "VN")
			{
				RegionalLanguage = true;
			}
		}
		if(InappLocalizeManager.instance != null)
		{
			RegionalLanguage =InappLocalizeManager.instance.DoSupportInappLocalize();
		}
		if (!RegionalLanguage) 
		{

			if(PlayerPrefs.GetInt("NotEnoughConditionTriggerd",0) == 1 && PlayerPrefs.GetInt("offerFinishedFor",0) == 0)
			{
				long LastSessionTimeStamp = 0;

				long.TryParse (PlayerPrefs.GetString ("LastSessionTimeStamp","0"), out LastSessionTimeStamp);
				SessionCount = PlayerPrefs.GetInt ("sessionCountForInappOffer",0);

				long currentTimeStamp = GetCurrentTimeStamp ();
				long diffrenceTimeStamp = currentTimeStamp - LastSessionTimeStamp;

				if (diffrenceTimeStamp > sessionTimeOut) {
					SessionCount++;
				}
				PlayerPrefs.SetInt ("sessionCountForInappOffer", SessionCount);

				if (FromAppLaunch) {
					CheckOffers (false);
				}
			}
		}

	}

	//if UserType is Paying so;sessioncount is to be checked with paying count and retrycount with paying retry count and finally user should not hit more than offertimeout
	public void CheckOffers(bool displayPopup=false)
	{

		bool RegionalLanguage = false;
		
		RegionalLanguage = Constants.instance.isRegionalLanugageEnabled;
		if(PlayerPrefs.GetString("inappdetectedCountryCode",string.Empty) != string.Empty)
		{
			if(PlayerPrefs.GetString("inappdetectedCountryCode",string.Empty) == "VN")
			{
				RegionalLanguage = true;
			}
		}
		if (!RegionalLanguage) 
		{
			if(PlayerPrefs.GetInt("NotEnoughConditionTriggerd",0) == 1 && PlayerPrefs.GetInt("offerFinishedFor",0) == 0)
			{
				
				CheckForUserType();
				
				if(UserType != "none")
				{
					long currentTimeStamp = GetCurrentTimeStamp();
					bool isOfferAvailable = true;
					if(PlayerPrefs.GetInt("offerFinishedFor",0) > 0)
					{//offer finished for one
						if(PlayerPrefs.GetInt("offerFinishedFor",0) == 2)
						{//offer finished for paying
							isOfferAvailable = false;
						}
					}
					else
					{//offer not finished  for any product id so;check for timestamps
						
						if(UserType == "paying")
						{
							if(PlayerPrefs.GetString("payingOfferStartTime","0") != "0")
							{
								currentTimeStamp = GetCurrentTimeStamp();
								//check for timestamp
								long offerTimeStampStart =0;
								long.TryParse (PlayerPrefs.GetString ("payingOfferStartTime","0"), out offerTimeStampStart);

								if( (currentTimeStamp - offerTimeStampStart) > offerTimeout)
								{

									PlayerPrefs.SetInt("offerFinishedFor",2);
									if(InAppOfferStatus != null)
										InAppOfferStatus(false,2);
									isOfferAvailable = false;
								}
								else{
									if(InAppOfferStatus != null)
										InAppOfferStatus(true,2);//offer is shown
								}
							}
						}
						else if(UserType== "nonpaying")
						{
							if(PlayerPrefs.GetString("nonPayingOfferStartTime","0") != "0")
							{
								currentTimeStamp = GetCurrentTimeStamp();
								//check for timestamp
								long offerTimeStampStart =0;
								long.TryParse (PlayerPrefs.GetString ("nonPayingOfferStartTime","0"), out offerTimeStampStart);

								if( (currentTimeStamp - offerTimeStampStart) > offerTimeout)
								{

									PlayerPrefs.SetInt("offerFinishedFor",1);//non paying
									if(InAppOfferStatus != null)
										InAppOfferStatus(false,1);
									isOfferAvailable = false;
								}
								else{
									if(InAppOfferStatus != null)
										InAppOfferStatus(true,1);

								}

							}
						}
					}
					
					if(isOfferAvailable)
					{//check for offers
						XElement currentLevelNode = GameDataManager.instance.getlevelNode (GameController.LastUnlockedLevel);
						if (currentLevelNode != null)
						{
							int retryCountForOffer = int.Parse (currentLevelNode.Attribute ("retry").Value);
							Debug.LogError("retryCountForOffer : "+retryCountForOffer);

							//need to check session counts and retry counts with product ids purchased by users
							SessionCount = PlayerPrefs.GetInt("sessionCountForInappOffer",0);
							if(UserType == "paying" && SessionCount >= payingSessionCountToCheck)
							{

								if(retryCountForOffer >= payingRetryCountToCheck)
								{

									StartOffer(displayPopup);
								}
							}
							else if(UserType == "nonpaying" && SessionCount >= NonpayingSessionCountToCheck)
							{
								if(retryCountForOffer >= NonpayingRetryCountToCheck)
								{

									StartOffer(displayPopup);
								}
							}
						}
					}
				}
			}
		}
	}

	void StartOffer(bool displayPopup=false)
	{
		long timestamp = GetCurrentTimeStamp ();

		if(UserType == "paying")
		{
			if(PlayerPrefs.GetString("payingOfferStartTime","0") == "0"){
				PlayerPrefs.SetString("payingOfferStartTime",timestamp.ToString());//to store start time
			}
		}
		else {
			if(PlayerPrefs.GetString("nonPayingOfferStartTime","0") == "0"){
				PlayerPrefs.SetString("nonPayingOfferStartTime",timestamp.ToString());//to store start time
			}
		}
	}
}
