/*
 * Keeps an energy counter that refills one unit per fixed interval, and also runs local
 * notifications and launch popups from stored Unix timestamps. OnEnable sets up one-time future
 * timestamps. Start works out how long the app was away, adds energy for each whole interval and
 * runs the CallTimer coroutine for the part of an interval still left. Losing focus or quitting
 * saves energy and schedules notifications from the same numbers. Energy, StartTime and the refill
 * settings are static, so other code reads them directly, and most PlayerPrefs writes are copied
 * through WebCallBack.instance.Set_StoreData.
 */
using System;
using System.Collections;
using UnityEngine;

public class s_Energy : MonoBehaviour
{
	/// <summary>
	/// Seconds left before the next energy unit. CallTimer counts it down, and SetNotification uses
	/// it as the delay to the first refill.
	/// </summary>
	public static float StartTime = 0f;

	/// <summary>
	/// The countdown as "mm:ss" for display, e.g. 1400 seconds shows as "23:20". It is cleared to
	/// empty once energy is full.
	/// </summary>
	public static string txtDisplayTime = string.Empty;

	/// <summary>
	/// Seconds per energy unit, set from ENERGY_REFILL_TIMER_MINS in Start and StartTimer; with 30
	/// minutes it is 1800. ReadLocalTime divides by it, so it must be set before that method runs.
	/// </summary>
	public float initialtimer;

	/// <summary>
	/// Length in seconds of each CallTimer tick and of each decrement of StartTime.
	/// </summary>
	private int TimeValue = 1;

	/// <summary>
	/// Current energy, clamped to Full_Energy by every refill path. It is saved under the "Energy"
	/// key when the app loses focus or quits.
	/// </summary>
	public static int Energy = 5;

	public static int Full_Energy = 5;

	public static float ENERGY_REFILL_TIMER_MINS = 30f;

	public static int EnergyDecuctionSlot = 1;

	public bool ShowDailyBonus;

	/// <summary>
	/// Singleton set in Awake. The first instance survives scene loads, and later copies destroy
	/// themselves.
	/// </summary>
	public static s_Energy instance;

	/// <summary>
	/// Set by CallDailySpin when a new day's spin comes due.
	/// </summary>
	public bool DayChangeForSale;

	public static bool DayChanged = false;

	/// <summary>
	/// Becomes true only at the end of Start, about a second after launch, so focus changes before
	/// setup is done are ignored.
	/// </summary>
	private bool isFunctionCalled;

	public UtilityPack localNotification;

	private bool AllowNotification;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Seconds since the Unix epoch in UTC, cut down to an int. Every stored launch, retention and
	/// spin timestamp uses this scale.
	/// </summary>
	public int GetCurrentTimeStamp()
	{
		return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Each block writes its key only while the key is still empty, so these timestamps are fixed
	/// on the first run and later launches keep them. Day 3 is the first-launch time plus 172800
	/// seconds, and Day 5 is that time plus 518400 seconds.
	/// </summary>
	private void OnEnable()
	{
		if (PlayerPrefs.GetString("FirstLaunchTimeStamp", string.Empty) == string.Empty)
		{
			PlayerPrefs.SetString("FirstLaunchTimeStamp", GetCurrentTimeStamp().ToString());
			WebCallBack.instance.Set_StoreData("FirstLaunchTimeStamp", PlayerPrefs.GetString("FirstLaunchTimeStamp"));
			int day3Timestamp = GetCurrentTimeStamp() + 172800;
			int day5Timestamp = GetCurrentTimeStamp() + 518400;
			PlayerPrefs.SetString("Day3LaunchTimeStamp", day3Timestamp.ToString());
			WebCallBack.instance.Set_StoreData("Day3LaunchTimeStamp", PlayerPrefs.GetString("Day3LaunchTimeStamp"));
			PlayerPrefs.SetString("Day5LaunchTimeStamp", day5Timestamp.ToString());
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp1", string.Empty) == string.Empty)
		{
			// Retention targets are counted in whole days of 86400 seconds from now. For example,
			// a retentionRewardDay of 3 puts the target 259200 seconds ahead.
			int retention1Timestamp = GetCurrentTimeStamp() + 86400 * Constants.retentionRewardDay;
			PlayerPrefs.SetString("retentionLaunchTimeStamp1", retention1Timestamp.ToString());
			WebCallBack.instance.Set_StoreData("retentionLaunchTimeStamp1", PlayerPrefs.GetString("retentionLaunchTimeStamp1"));
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp2", string.Empty) == string.Empty)
		{
			int retention2Timestamp = GetCurrentTimeStamp() + 86400 * Constants.retentionEnergyDay;
			PlayerPrefs.SetString("retentionLaunchTimeStamp2", retention2Timestamp.ToString());
			WebCallBack.instance.Set_StoreData("retentionLaunchTimeStamp2", PlayerPrefs.GetString("retentionLaunchTimeStamp2"));
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp3", string.Empty) == string.Empty)
		{
			int retention3Timestamp = GetCurrentTimeStamp() + 86400 * Constants.retentionEnergyDay2;
			PlayerPrefs.SetString("retentionLaunchTimeStamp3", retention3Timestamp.ToString());
			WebCallBack.instance.Set_StoreData("retentionLaunchTimeStamp3", PlayerPrefs.GetString("retentionLaunchTimeStamp3"));
		}
		if (PlayerPrefs.GetString("DailySpinTimeStamp", string.Empty) == string.Empty)
		{
			// The daily spin clock starts at the first run, so the first spin comes due one day
			// later.
			int now = GetCurrentTimeStamp();
			PlayerPrefs.SetString("DailySpinTimeStamp", now.ToString());
			WebCallBack.instance.Set_StoreData("DailySpinTimeStamp", PlayerPrefs.GetString("DailySpinTimeStamp"));
		}
	}

	/// <summary>
	/// The order of steps matters. initialtimer must be set before ReadLocalTime divides by it, and
	/// the notification helper must be set up before CheckNotification asks whether a notification
	/// opened the app. isFunctionCalled is set last, after the delays, to turn on focus handling.
	/// </summary>
	private IEnumerator Start()
	{
		localNotification = UtilityPack.getInstance();
		localNotification.init();
		initialtimer = 60f * ENERGY_REFILL_TIMER_MINS;
		PlayerPrefs.SetInt("InvitedOnce", 1);
		PlayerPrefs.SetInt("isGameLaunched", 0);
		yield return new WaitForSeconds(0f);
		ReadLocalTime();
		CheckNotification(true);
		yield return new WaitForSeconds(0.5f);
		localNotification.initializeLocalNotification();
		yield return new WaitForSeconds(0.5f);
		isFunctionCalled = true;
	}

	/// <summary>
	/// Re-saves the stored local time after adding the seconds passed since it, which leaves it
	/// equal to DateTime.Now. With no saved value, the default "0" parses to DateTime.MinValue and
	/// the result is still now. Used to restart refill timing from the present.
	/// </summary>
	private void ReadSavedTime()
	{
		long savedTimeBinary = long.Parse(PlayerPrefs.GetString("LocalTime", "0"));
		DateTime dateTime = DateTime.FromBinary(savedTimeBinary);
		dateTime = dateTime.AddSeconds((DateTime.Now - dateTime).TotalSeconds);
		PlayerPrefs.SetString("LocalTime", dateTime.ToBinary().ToString());
		WebCallBack.instance.Set_StoreData("LocalTime", PlayerPrefs.GetString("LocalTime"));
	}

	/// <summary>
	/// Adds the energy earned while the app was away and sets StartTime for the interval in
	/// progress. Example with an 1800 second interval: 4000 seconds away at 2 energy adds 4000/1800
	/// = 2 units, giving 4, and StartTime becomes 1800 - 4000 % 1800 = 1400. While energy is still
	/// below full, the CallTimer coroutine is restarted; in every case GameController is told to
	/// refresh.
	/// </summary>
	private void ReadLocalTime()
	{
		if (Energy < Full_Energy)
		{
			if (PlayerPrefs.GetString("LocalTime", "0") == "0")
			{
				ReadSavedTime();
			}
			long savedTimeBinary = long.Parse(PlayerPrefs.GetString("LocalTime", "0"));
			DateTime dateTime = DateTime.FromBinary(savedTimeBinary);
			TimeSpan timeSpan = DateTime.Now.Subtract(dateTime);
			if (timeSpan.TotalSeconds > initialtimer)
			{
				// Only whole intervals are added. The saved time moves to now, and the leftover
				// part of an interval is carried in StartTime instead.
				Energy += (int)(timeSpan.TotalSeconds / initialtimer);
				PlayerPrefs.SetString("LocalTime", DateTime.Now.ToBinary().ToString());
				WebCallBack.instance.Set_StoreData("LocalTime", PlayerPrefs.GetString("LocalTime"));
				if (Energy < 0)
				{
					Energy = 0;
				}
				else if (Energy >= Full_Energy)
				{
					// Any energy past full is thrown away, so no countdown is needed.
					Energy = Full_Energy;
				}
				else
				{
					StartTime = initialtimer - (int)(timeSpan.TotalSeconds % initialtimer);
					if (StartTime > initialtimer)
					{
						StartTime = initialtimer;
					}
				}
			}
			else
			{
				// Less than one interval has passed; e.g. 600 seconds leaves StartTime at 1200. A
				// negative span, from a clock set back, pushes StartTime above the interval, so it
				// is clamped and the saved time restarts from now.
				StartTime = initialtimer - (int)timeSpan.TotalSeconds;
				if (StartTime > initialtimer)
				{
					StartTime = initialtimer;
					PlayerPrefs.SetString("LocalTime", DateTime.Now.ToBinary().ToString());
					WebCallBack.instance.Set_StoreData("LocalTime", PlayerPrefs.GetString("LocalTime"));
				}
			}
		}
		else
		{
			// At full energy no refill is running, so the saved time just follows the present and
			// the next refill counts from here.
			PlayerPrefs.SetString("LocalTime", DateTime.Now.ToBinary().ToString());
			WebCallBack.instance.Set_StoreData("LocalTime", PlayerPrefs.GetString("LocalTime"));
		}
		if (Energy >= Full_Energy)
		{
			Energy = Full_Energy;
		}
		else
		{
			// Stopping first keeps only one CallTimer running when this is called again on
			// regaining focus.
			StopCoroutine("CallTimer");
			StartCoroutine("CallTimer");
		}
		GameController.instance.UpdateEnergy();
	}

	private void OnApplicationQuit()
	{
		// Energy is saved to PlayerPrefs here; the focus-loss path also copies it through
		// WebCallBack.
		PlayerPrefs.SetInt("Energy", Energy);
		SetNotification();
	}

	/// <summary>
	/// Schedules each pending local notification from stored timestamps and retry counts. It then
	/// records the current time as lastRetentionTimeStamp, which CheckNotification compares against
	/// on the next launch or resume.
	/// </summary>
	private void SetNotification()
	{
		if (localNotification.checkStartedFromNotification())
		{
			string rewardData = localNotification.getRewardData();
		}
		if (Energy < Full_Energy)
		{
			// Time until energy is full: the rest of the current interval plus one full interval
			// for each unit after the next. With StartTime 1400, Energy 2 and Full_Energy 5, that
			// is 1400 + 2 * 1800 = 5000 seconds.
			float delay = StartTime + (float)(Full_Energy - (Energy + 1)) * (ENERGY_REFILL_TIMER_MINS * 60f);
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_localnotification"), "ENERGY", "1", "ENERGY", false);
		}
		// One-off reminders are scheduled only while their target timestamp is still in the future
		// and the matching claimed or done flag is 0. The delay is the seconds still remaining.
		if (PlayerPrefs.GetString("Day3LaunchTimeStamp", string.Empty) != string.Empty && GetCurrentTimeStamp() < int.Parse(PlayerPrefs.GetString("Day3LaunchTimeStamp", string.Empty)) && PlayerPrefs.GetInt("ClaimedDay3Reward", 0) == 0)
		{
			float delay = int.Parse(PlayerPrefs.GetString("Day3LaunchTimeStamp", string.Empty)) - GetCurrentTimeStamp();
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_day3Notification"), "DAY3", "1", "DAY3", true);
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp1", string.Empty) != string.Empty && GetCurrentTimeStamp() < int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp1", string.Empty)) && PlayerPrefs.GetInt("isDoneRetention1", 0) == 0)
		{
			float delay = int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp1", string.Empty)) - GetCurrentTimeStamp();
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText1"), "RETENTIONREWARD1", "1", "RETENTIONREWARD1", true);
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp2", string.Empty) != string.Empty && GetCurrentTimeStamp() < int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp2", string.Empty)) && PlayerPrefs.GetInt("isDoneRetention2", 0) == 0)
		{
			float delay = int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp2", string.Empty)) - GetCurrentTimeStamp();
			// The second retention reminder uses its own text only in English; other locales reuse
			// the first retention text.
			if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
			{
				localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText2"), "RETENTIONREWARD2", "1", "RETENTIONREWARD2", true);
			}
			else
			{
				localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText1"), "RETENTIONREWARD2", "1", "RETENTIONREWARD2", true);
			}
		}
		if (PlayerPrefs.GetString("retentionLaunchTimeStamp3", string.Empty) != string.Empty && GetCurrentTimeStamp() < int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp3", string.Empty)) && PlayerPrefs.GetInt("isDoneRetention3", 0) == 0)
		{
			float delay = int.Parse(PlayerPrefs.GetString("retentionLaunchTimeStamp3", string.Empty)) - GetCurrentTimeStamp();
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText3"), "RETENTIONREWARD3", "1", "RETENTIONREWARD3", true);
		}
		// Episode reminders depend on retry counts, not stored dates. Once an episode's retries
		// reach its threshold, a reminder is set for a fixed number of days after the app is left.
		if (PlayerPrefs.GetInt("retentionRetryE1", 0) >= Constants.retentionTries1)
		{
			float delay = 86400 * Constants.retentionStopDay1;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI1", "1", "RETENTIONREWARD_EPI1", true);
		}
		if (PlayerPrefs.GetInt("retentionRetryE2", 0) >= Constants.retentionTries2)
		{
			float delay = 86400 * Constants.retentionStopDay2;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI2", "1", "RETENTIONREWARD_EPI2", true);
		}
		if (PlayerPrefs.GetInt("retentionRetryE3", 0) >= Constants.retentionTries3)
		{
			float delay = 86400 * Constants.retentionStopDay3;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI3", "1", "RETENTIONREWARD_EPI3", true);
		}
		if (PlayerPrefs.GetInt("retentionRetryE4", 0) >= Constants.retentionTries4)
		{
			float delay = 86400 * Constants.retentionStopDay4;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI4", "1", "RETENTIONREWARD_EPI4", true);
		}
		if (PlayerPrefs.GetInt("retentionRetryE5", 0) >= Constants.retentionTries5)
		{
			float delay = 86400 * Constants.retentionStopDay5;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI5", "1", "RETENTIONREWARD_EPI5", true);
		}
		if (PlayerPrefs.GetInt("retentionRetryE6", 0) >= Constants.retentionTries6)
		{
			float delay = 86400 * Constants.retentionStopDay6;
			localNotification.setNotification(delay, "Balloon Paradise", LocaleManager.instance.GetLocaleString("txt_retentionNotificationText4"), "RETENTIONREWARD_EPI6", "1", "RETENTIONREWARD_EPI6", true);
		}
		int now = GetCurrentTimeStamp();
		PlayerPrefs.SetString("lastRetentionTimeStamp", now.ToString());
		WebCallBack.instance.Set_StoreData("lastRetentionTimeStamp", PlayerPrefs.GetString("lastRetentionTimeStamp"));
	}

	/// <summary>
	/// On launch or resume, reads the notification that opened the app, logs analytics for it, and
	/// decides whether to queue the extra moves or daily spin popups. IsFromlaunch false skips all
	/// of this. Any non-empty status, such as the one the resume path passes, skips the popups but
	/// still logs and still tries the launch ad.
	/// </summary>
	private void CheckNotification(bool IsFromlaunch, string status = "")
	{
		bool openedFromRetentionNotification = false;
		if (IsFromlaunch)
		{
			if (localNotification != null && localNotification.checkStartedFromNotification())
			{
				string rewardData = localNotification.getRewardData();
				if (!string.IsNullOrEmpty(rewardData))
				{
					// Reward data is split on '|'. Its second field is the tag given when
					// SetNotification scheduled the notification, such as "DAY3", "ENERGY" or
					// "RETENTIONREWARD_EPI1".
					string[] rewardParts = rewardData.Split('|');
					if (rewardParts[1] != null)
					{
						string notificationTag = rewardParts[1];
						if (notificationTag == "DAY3")
						{
							FlurryForEnergyNotification("3_rd_Day_Notification");
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Other");
							// Marking the reward claimed stops SetNotification from scheduling the
							// day 3 reminder again.
							PlayerPrefs.SetInt("ClaimedDay3Reward", 1);
						}
						if (notificationTag == "DAY5")
						{
							FlurryForEnergyNotification("7_Th_Day_Notification");
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Other");
							PlayerPrefs.SetInt("ClaimedDay5Reward", 1);
						}
						if (notificationTag == "ENERGY")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Energy_Refill");
							FlurryForEnergyNotification("Energy_Refilled");
						}
						if (notificationTag == "RETENTIONREWARD_EPI1")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "4_Get_Reward_Episode_1_After_7+_Try_Not_Coming_From_3_Days", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE1", 0));
							// Opening from any episode reminder makes the extra moves popup due,
							// even if no day threshold below is met.
							openedFromRetentionNotification = true;
						}
						if (notificationTag == "RETENTIONREWARD_EPI2")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "5_Get_Reward_Episode_2_After_25+_Try_Not_Coming_From_5_Days", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE2", 0));
							openedFromRetentionNotification = true;
						}
						if (notificationTag == "RETENTIONREWARD_EPI3")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "6_Get_Reward_Episode_3_After_45+_Try_Not_Coming_From_5_Days", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE3", 0));
							openedFromRetentionNotification = true;
						}
						if (notificationTag == "RETENTIONREWARD_EPI4")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "7_Get_Reward_Episode_4_After_75+_Try_Not_Coming_From_4_Days", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE4", 0));
							openedFromRetentionNotification = true;
						}
						if (notificationTag == "RETENTIONREWARD_EPI5")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "8_Get_Reward_Episode_5_After_100+_Try_Not_Coming_From_4_Days", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE5", 0));
							openedFromRetentionNotification = true;
						}
						if (notificationTag == "RETENTIONREWARD_EPI6")
						{
							GameController.instance.LogFlurryEvent("Players_Come_Back_From_Notification", "1_Players_Come_Back_From_Notification", "Reward_Of_Player_Stuck_On_Level_And_Left_For_Some_Days");
							GameController.instance.LogFlurryEvent("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "9_Get_Reward_Episode_6_After_120+_Try_Not_Coming_From_4_Day", "Level_" + GameController.LastUnlockedLevel + "_Retry_" + PlayerPrefs.GetInt("retentionRetryE6", 0));
							openedFromRetentionNotification = true;
						}
					}
				}
			}
			int now = GetCurrentTimeStamp();
			bool retentionRewardDue = false;
			// A retention reward is due when RetentionMoves is 0 and an episode, checked in order,
			// has reached its retry threshold with at least its stop-day count of days passed
			// since lastRetentionTimeStamp. The else-if chain stops at the first episode that
			// qualifies.
			if (PlayerPrefs.GetString("lastRetentionTimeStamp", string.Empty) != string.Empty && PlayerPrefs.GetInt("RetentionMoves", 0) == 0)
			{
				int lastRetentionTimestamp = int.Parse(PlayerPrefs.GetString("lastRetentionTimeStamp", string.Empty));
				if (PlayerPrefs.GetInt("retentionRetryE1", 0) >= Constants.retentionTries1 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay1)
				{
					retentionRewardDue = true;
				}
				else if (PlayerPrefs.GetInt("retentionRetryE2", 0) >= Constants.retentionTries2 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay2)
				{
					retentionRewardDue = true;
				}
				else if (PlayerPrefs.GetInt("retentionRetryE3", 0) >= Constants.retentionTries3 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay3)
				{
					retentionRewardDue = true;
				}
				else if (PlayerPrefs.GetInt("retentionRetryE4", 0) >= Constants.retentionTries4 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay4)
				{
					retentionRewardDue = true;
				}
				else if (PlayerPrefs.GetInt("retentionRetryE5", 0) >= Constants.retentionTries5 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay5)
				{
					retentionRewardDue = true;
				}
				else if (PlayerPrefs.GetInt("retentionRetryE6", 0) >= Constants.retentionTries6 && now >= lastRetentionTimestamp + 86400 * Constants.retentionStopDay6)
				{
					retentionRewardDue = true;
				}
			}
			// Popups are queued only outside gameplay and when no status is given. The Invoke
			// delays of 0.8 and 1 second put the extra moves check before the daily spin.
			if (!GameController.instance.isGamePlay && status == string.Empty)
			{
				if (retentionRewardDue || openedFromRetentionNotification)
				{
					Invoke("CallextraMoves", 0.8f);
				}
				int lastSpinTimestamp = -1;
				int.TryParse(PlayerPrefs.GetString("DailySpinTimeStamp", string.Empty), out lastSpinTimestamp);
				if (lastSpinTimestamp != -1)
				{
					int currentTimeStamp = GetCurrentTimeStamp();
					// The spin is due once a full day of 86400 seconds has passed since the stored
					// spin timestamp.
					if (currentTimeStamp >= lastSpinTimestamp + 86400)
					{
						Invoke("CallDailySpin", 1f);
					}
				}
			}
		}
		// The launch ad is tried only when GameController has no open window.
		if (IsFromlaunch && GameController.instance.PeekWindow() == null)
		{
			FrequencyManager.instance.ShowAdOnAppLuanch();
		}
	}

	/// <summary>
	/// If a window is already open, the popup is not stacked on it; instead isExtraMovesClaimed is
	/// set to 3 and synced.
	/// </summary>
	private void CallextraMoves()
	{
		if (GameController.instance.PeekWindow() == null)
		{
			GameObject prefab = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_ExtraMoves", false);
			GameController.instance.PushWindow(prefab);
		}
		else
		{
			PlayerPrefs.SetInt("isExtraMovesClaimed", 3);
			WebCallBack.instance.Set_StoreData("isExtraMovesClaimed", PlayerPrefs.GetInt("isExtraMovesClaimed").ToString());
		}
	}

	/// <summary>
	/// The spin timestamp is reset each time this runs, so the next spin is a day away even when
	/// the popup is not shown. The popup needs no open window and LastUnlockedLevel above 10;
	/// otherwise ShowDailyBonus is set instead.
	/// </summary>
	private void CallDailySpin()
	{
		DayChanged = true;
		DayChangeForSale = true;
		int now = GetCurrentTimeStamp();
		PlayerPrefs.SetString("DailySpinTimeStamp", now.ToString());
		WebCallBack.instance.Set_StoreData("DailySpinTimeStamp", PlayerPrefs.GetString("DailySpinTimeStamp"));
		if (GameController.instance.PeekWindow() == null && GameController.LastUnlockedLevel > 10)
		{
			GameObject prefab = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_DailySpin", false);
			GameController.instance.PushWindow(prefab);
		}
		else
		{
			ShowDailyBonus = true;
		}
	}

	/// <summary>
	/// Logs an analytics event only when the source name is not empty.
	/// </summary>
	private void FlurryForEnergyNotification(string OpenedFrom = "")
	{
		if (OpenedFrom != string.Empty)
		{
			GameController.instance.LogFlurryEvent("Game_Open_From_Notification", "1_Game_Open_From_notification", OpenedFrom);
		}
	}

	/// <summary>
	/// Losing focus saves and syncs energy and schedules notifications. Regaining focus reads
	/// energy back from PlayerPrefs, defaulting to full, recalculates the time away after 0.1
	/// seconds, and rechecks the opening notification with status "fromPause" so launch popups are
	/// not queued.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (isFunctionCalled)
		{
			if (!focus)
			{
				PlayerPrefs.SetInt("Energy", Energy);
				WebCallBack.instance.Set_StoreData("Energy", PlayerPrefs.GetInt("Energy").ToString());
				SetNotification();
			}
			else
			{
				Energy = PlayerPrefs.GetInt("Energy", Full_Energy);
				if (isFunctionCalled)
				{
					Invoke("ReadLocalTime", 0.1f);
				}
				CheckNotification(true, "fromPause");
			}
		}
	}

	/// <summary>
	/// Stops the countdown without changing StartTime or energy.
	/// </summary>
	public void StopTimer()
	{
		StopCoroutine("CallTimer");
	}

	/// <summary>
	/// Restarts refill timing from the present. The saved time becomes now and StartTime a full
	/// interval, then a single CallTimer is started.
	/// </summary>
	public void StartTimer()
	{
		ReadSavedTime();
		StopTimer();
		initialtimer = 60f * ENERGY_REFILL_TIMER_MINS;
		StartTime = initialtimer;
		StartCoroutine("CallTimer");
	}

	/// <summary>
	/// Ticks once per second of real time using Time.realtimeSinceStartup, so changing
	/// Time.timeScale does not slow it. Each tick lowers StartTime; at 0 one unit is added, the
	/// interval restarts and the saved time moves to now. The coroutine stops itself once energy is
	/// full.
	/// </summary>
	private IEnumerator CallTimer()
	{
		while (true)
		{
			float t_time = Time.realtimeSinceStartup + (float)TimeValue;
			while (Time.realtimeSinceStartup < t_time)
			{
				yield return 0;
			}
			if (Energy < Full_Energy)
			{
				StartTime -= TimeValue;
				txtDisplayTime = string.Format("{0:D2}:{1:D2}", (int)StartTime / 60, (int)StartTime % 60);
				// While time is left, it just waits for the next tick.
				if (StartTime > 0f)
				{
					continue;
				}
				StartTime = initialtimer;
				Energy++;
				if (Energy >= Full_Energy)
				{
					Energy = Full_Energy;
					StopCoroutine("CallTimer");
				}
				// Moving the saved time to now stops ReadLocalTime from adding this unit a second
				// time after a later resume.
				ReadSavedTime();
				GameController.instance.UpdateEnergy();
			}
			else
			{
				// Reached when energy was filled elsewhere. The countdown and text are reset and
				// the coroutine stops.
				StartTime = initialtimer;
				txtDisplayTime = string.Empty;
				if (Energy >= Full_Energy)
				{
					Energy = Full_Energy;
				}
				GameController.instance.UpdateEnergy();
				StopCoroutine("CallTimer");
			}
		}
	}
}
