using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class s_DayManager : MonoBehaviour {
    public static s_DayManager instance;
    public List<int> RewardDayList;
    public int CurrentRunnningDay;
    public bool isRewardDay;
    public int IsRewardPopUp;
    bool timer_called = true;
    #region Events
    public event Action<int, bool> OnCurrentDayDefined;
    #endregion Events
    void Awake () {
	if(instance == null) {
	    instance = this;
	    DontDestroyOnLoad(gameObject);
	} else {
	    Destroy (gameObject);
	}
	InitManager ();
    }
	
    public int GetCurrentTimeStamp() {
	int t = (int) (System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1))).TotalSeconds;
	return t;
    }

    void InitManager() {
	if(PlayerPrefs.GetString ("LaunchDayTimer", string.Empty) == string.Empty) {
	    //-------Set Launch timer------------
	    System.DateTime CurrentTime = DateTime.Now;
	    int PastTimeStampToday = (CurrentTime.Hour * 60 * 60) + (CurrentTime.Minute * 60) + (CurrentTime.Second);
	    PlayerPrefs.SetString ("LaunchDayTimer", GetCurrentTimeStamp ().ToString ());
	    WebCallBack.instance.Set_StoreData ("LaunchDayTimer", PlayerPrefs.GetString ("LaunchDayTimer"));
	    //-------Set Launch timer complete------------

	    //--------Set Day 1 start Timer------------
	    int FirstDay = (GetCurrentTimeStamp () + ((int)(24 * 60 * 60) - PastTimeStampToday));
	    PlayerPrefs.SetString ("FirstDayTimerStart", FirstDay.ToString ());
	    WebCallBack.instance.Set_StoreData ("FirstDayTimerStart", PlayerPrefs.GetString ("FirstDayTimerStart"));
	}	
	FillRewardList ();
    }

    void FillRewardList() {
	RewardDayList = new List<int> ();
	RewardDayList.Add(4);
	RewardDayList.Add(10);
	RewardDayList.Add(12);
	RewardDayList.Add(16);
	RewardDayList.Add(18);
	RewardDayList.Add(20);
	RewardDayList.Add(22);
	RewardDayList.Add(24);
	RewardDayList.Add(26);
	RewardDayList.Add(28);

	if(timer_called) {
	    CheckForCurrentDay ();
	    timer_called = false;
	    Invoke("EnableTimeCheck",0.5f);
	}
    }

    public void CheckForCurrentDay() {
	CurrentRunnningDay = 0;
	isRewardDay = false;
	if(PlayerPrefs.GetInt ("LastRewardShowDay", 0) == 0) {
	    //Widget Timer popup day
	    int FirstDay = int.Parse (PlayerPrefs.GetString ("FirstDayTimerStart", "0"));
	    int CurrentDayInSec = GetCurrentTimeStamp () - FirstDay;
	    int CurrentDay = Mathf.CeilToInt (float.Parse (CurrentDayInSec.ToString ()) / (24 * 60 * 60));
	    if(RewardDayList.Contains (CurrentDay)) {
		CurrentRunnningDay = CurrentDay;
		isRewardDay = true;
		SetCurrentDayPlayerPrefs (CurrentDay, GetCurrentDayStartTime ());
		FireCurrentDayEvent ();
		StartCoroutine ("CallRewardPopup");
		ShowLog ("FIrst rewardDay "+CurrentRunnningDay);
	    } else if(CurrentDay > RewardDayList [RewardDayList.Count - 1]) {
		CurrentRunnningDay = 28;
		isRewardDay = true;
		SetCurrentDayPlayerPrefs (28, GetCurrentDayStartTime ());
		FireCurrentDayEvent ();
		StartCoroutine ("CallRewardPopup");
		ShowLog ("last day Come "+CurrentRunnningDay);
	    } else if(CurrentDay < RewardDayList [0]) {
		CurrentRunnningDay = CurrentDay;
		isRewardDay = false;
		FireCurrentDayEvent ();
		ShowLog ("CurrentDay is < 4 ");
		ShowLog ("rewardDay Not Come "+CurrentRunnningDay);
	    } else {
		int index = RewardDayList.BinarySearch (CurrentDay);
		if(~index - 1 >= 0) {
		    int day = RewardDayList [~index - 1];
		    CurrentRunnningDay = day;
		    isRewardDay = false;
		    SetCurrentDayPlayerPrefs (day, GetCurrentDayStartTime ());
		    FireCurrentDayEvent ();
		    ShowLog ("set CurrentDay is RunningDay "+CurrentRunnningDay);
		}
	    }
	} else {
	    //old user Widget Timer popup day
	    int lastDayReward = PlayerPrefs.GetInt ("LastRewardShowDay", 0);
	    int LastRewardShowDayTime = int.Parse (PlayerPrefs.GetString ("LastRewardShowDayTime", string.Empty));

	    bool Iscorrupted = false;
	    if(GetCurrentTimeStamp () > LastRewardShowDayTime) {
		//if LastRewardShowDayTime<CurrentTimestamp
		int CurrentDayInSec = GetCurrentTimeStamp () - LastRewardShowDayTime;
		int runningDay = Mathf.CeilToInt (float.Parse (CurrentDayInSec.ToString ()) / (24 * 60 * 60)) - 1;
		int CurrentDay = Mathf.Min (runningDay + lastDayReward, 28);
		if(CurrentDay == lastDayReward) {
		    CurrentRunnningDay = CurrentDay;
		    isRewardDay = true;
		    FireCurrentDayEvent ();
		    StartCoroutine ("CallRewardPopup");
		    ShowLog ("CurrentDay is lastrewardCollected day "+CurrentRunnningDay);
		} else if(CurrentDay > lastDayReward && CurrentDay <= 28) {
		    if(RewardDayList.Contains (CurrentDay)) {
			CurrentRunnningDay = CurrentDay;
			isRewardDay = true;
			SetCurrentDayPlayerPrefs (CurrentDay, GetCurrentDayStartTime ());
			FireCurrentDayEvent ();
			ShowLog ("CurrentDay is  Rewardday"+CurrentRunnningDay);

		    } else {
			int index = RewardDayList.BinarySearch (CurrentDay);

			if(~index - 1 >= 0) {
			    if(lastDayReward != RewardDayList [~index - 1] && RewardDayList [~index - 1] > lastDayReward) {
				int day = RewardDayList [~index - 1];
				CurrentRunnningDay = day;
				isRewardDay = false;
				SetCurrentDayPlayerPrefs (day, GetCurrentDayStartTime ());
				FireCurrentDayEvent ();
				ShowLog ("CurrentDay is "+CurrentRunnningDay);

			    } else {
				CurrentRunnningDay = CurrentDay;
				isRewardDay = false;
				FireCurrentDayEvent ();
				ShowLog ("Reward Day Not Came "+CurrentDay);

			    }
			}
		    }
		} else if(CurrentDay < lastDayReward) {
		    Iscorrupted = true;
		    ShowLog ("cheated:::::::::::::::::::::::::::::::"+CurrentRunnningDay);
		}
	    } else {
		//if LastRewardShowDayTime>CurrentTimestamp
		Iscorrupted = true;
		ShowLog ("cheated:::::::::::::::::::::::::::::::::::::");
	    }

	    if(Iscorrupted) {
		PlayerPrefs.SetString ("LastRewardShowDayTime", GetCurrentDayStartTime ());
		WebCallBack.instance.Set_StoreData ("LastRewardShowDayTime", PlayerPrefs.GetString ("LastRewardShowDayTime"));
		PlayerPrefs.SetString ("RewardCollectedStatus", lastDayReward + ";2");
		WebCallBack.instance.Set_StoreData ("RewardCollectedStatus", PlayerPrefs.GetString ("RewardCollectedStatus"));

		CurrentRunnningDay = lastDayReward;
		isRewardDay = false;
		FireCurrentDayEvent ();
	    }

	}

    }

    IEnumerator CallRewardPopup() {
	yield return new WaitForSeconds (0.5f);
	if(GameObject.Find ("p_DailyReward") == null && GameObject.Find ("p_ClaimReward") == null) {
	    for(int i = 1; i <= 28; i++) {
		if(i == CurrentRunnningDay && isRewardDay) {
		    int temp = 1;
		    if(PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty) != string.Empty && int.Parse (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty).Split (';') [1]) > 0) {
			temp = 0;
		    }
		    if(temp == 1) {
			if(!GameController.instance.isGamePlay && GameController.instance.PeekWindow() == null) {
			    GameObject RewardPopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_claimReward",false);
			    
			    RewardPopUp.GetComponent<s_ClaimReward> ().RewardDay = CurrentRunnningDay;
			    GameController.instance.PushWindow(RewardPopUp);
			} else {
			    IsRewardPopUp = CurrentRunnningDay;
			}
		    } else {
			IsRewardPopUp = 0;
		    }
		    break;
		}
	    }
	}
    }

    void FireCurrentDayEvent() {
	if(OnCurrentDayDefined != null) {
	    OnCurrentDayDefined (CurrentRunnningDay, isRewardDay);
	}
    }

    void ShowLog(string msg) {
    }

    void SetCurrentDayPlayerPrefs(int CurrentDay, string CurrentDayTimer) {
	PlayerPrefs.SetInt ("LastRewardShowDay", CurrentDay);
	PlayerPrefs.SetString ("LastRewardShowDayTime", CurrentDayTimer);

	WebCallBack.instance.Set_StoreData ("LastRewardShowDay", PlayerPrefs.GetInt ("LastRewardShowDay").ToString ());
	WebCallBack.instance.Set_StoreData ("LastRewardShowDayTime", PlayerPrefs.GetString ("LastRewardShowDayTime"));

	if(PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty) != string.Empty) {
	    int temp = int.Parse (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty).Split (';') [1]);
	    if(CurrentDay == int.Parse (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty).Split (';') [0])) {
		if(temp == 2) {
		    PlayerPrefs.SetString ("RewardCollectedStatus", CurrentDay + ";2");
		} else if(temp == 1) {
		    PlayerPrefs.SetString ("RewardCollectedStatus", CurrentDay + ";1");
		} else {
		    PlayerPrefs.SetString ("RewardCollectedStatus", CurrentDay + ";0");
		}
	    } else {
		PlayerPrefs.SetString ("RewardCollectedStatus", CurrentDay + ";0");
	    }
	} else {
	    PlayerPrefs.SetString ("RewardCollectedStatus", CurrentDay + ";0");
	}

	WebCallBack.instance.Set_StoreData ("RewardCollectedStatus", PlayerPrefs.GetString ("RewardCollectedStatus"));
    }

    void OnApplicationPause(bool pause) {
	if(!pause && timer_called) {
	    CheckForCurrentDay ();
	    timer_called = false;
	    Invoke("EnableTimeCheck",0.5f);
	}
    }

    void EnableTimeCheck() {
	timer_called = true;
    }

    public string GetCurrentDayStartTime() {
	System.DateTime CurrentTime = DateTime.Now;
	int PastTimeStampToday = (CurrentTime.Hour * 60 * 60) + (CurrentTime.Minute * 60) + (CurrentTime.Second);
	int StartCurrentDay = (GetCurrentTimeStamp () - (int)PastTimeStampToday);
	return StartCurrentDay.ToString ();
    }   
}
