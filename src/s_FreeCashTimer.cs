/*
 * Runs a one-hour cooldown for a free cash claim. The end time is persisted as a local-clock Unix
 * timestamp string under FreeCashClaimTimer, where "0" means no cooldown is running and the claim
 * is available. ReadLocalTime turns the stored end time into whole seconds left in the static
 * StartTime and starts the CallTimer countdown. When the countdown reaches zero, or the time has
 * already passed, it resets the key to "0", sets isClaimActive and notifies p_HourlyBonus if
 * present. On each refresh a pending isBtnClaimPressed flag grants 25 currency once.
 */
using UnityEngine;
using System.Collections;

public class s_FreeCashTimer : MonoBehaviour 
{
    public static bool isClaimActive= false;
    bool isFBTimeStampCalled = false;
    bool isResultCome = false;
    private int TimeValue = 1;
    public static float StartTime = 0;

    static double currentTimestamp = 0;
    float initialtimer = 3600f;

    void Awake()
    {
        // With no stored end time the claim is available at once and no countdown starts.
        if(PlayerPrefs.GetString("FreeCashClaimTimer","0") !="0")
        {
            Get_CurrentStampFromFB();
        }
        else
        {
            isClaimActive = true;
        }
    }

    public void Get_CurrentStampFromFB()
    {
        if (isFBTimeStampCalled == false)
        {
            isFBTimeStampCalled = true;
            isResultCome = false;
            // Reads the device clock, not a server; the guard flag is set and cleared within this
            // one call.
            currentTimestamp = DateTimeToUnixTimestamp(System.DateTime.Now);
            CurrentStampHandler();
            isFBTimeStampCalled = false;
        }
    }

    void CurrentStampHandler()
    {
        ReadLocalTime();

        // Clears and saves the flag before granting 25, so each press pays out once.
        if (PlayerPrefs.GetInt("isBtnClaimPressed",0) == 1)
        {
            PlayerPrefs.SetInt("isBtnClaimPressed", 0);
            PlayerPrefs.Save();
            GameController.instance.UpdateGameCurrencyFromConstans(25);
        }
        if (GameObject.Find("p_HourlyBonus"))
        {
            GameObject.Find("p_HourlyBonus").GetComponent<s_hourlybonus>().FreeCash_RewardStarted();
        }
    }

    public static double DateTimeToUnixTimestamp(System.DateTime dateTime)
    {
        // Treats the epoch as UTC converted to local time, so subtracting it from local Now gives
        // seconds since the Unix epoch; UnixTimeStampToDateTime reverses this.
        return (dateTime - new System.DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
    }
    public static System.DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        // A timestamp of 0 maps to the current time, not to the epoch.
        if (unixTimeStamp == 0)
        {
            dtDateTime = System.DateTime.Now;
            return dtDateTime;
        }
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }


    void ReadLocalTime()
    {
        if (PlayerPrefs.GetString("FreeCashClaimTimer", "0") == "0")
        {
            // Starting fresh stores now plus 3600; at timestamp 1,000,000 it stores 1,003,600.
            PlayerPrefs.SetString("FreeCashClaimTimer", (currentTimestamp + initialtimer).ToString());
        }
        System.DateTime target = UnixTimeStampToDateTime(double.Parse(PlayerPrefs.GetString("FreeCashClaimTimer")));
        System.DateTime current = UnixTimeStampToDateTime(currentTimestamp);

        System.TimeSpan timeSpan = target.Subtract(current);
        StartTime = 0;
        if (timeSpan.TotalSeconds > 0)
        {
            StartTime = (int)timeSpan.TotalSeconds;
        }
        else
        {
            isClaimActive = true;
            Reward_Completed();
        }

        if (StartTime > 0)
        {
            isClaimActive = false;
            if (GameObject.Find("p_HourlyBonus"))
            {
                GameObject.Find("p_HourlyBonus").GetComponent<s_hourlybonus>().Start_Timer_Reward();
            }
            
            // Stopping first keeps only one countdown running after repeated refreshes.
            StopCoroutine("CallTimer");
            StartCoroutine("CallTimer");
        }
    }
    /// <summary>
    /// The countdown stops while paused and is recomputed from the clock on resume, because the
    /// coroutine does not count time spent in the background.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (PlayerPrefs.GetString("FreeCashClaimTimer", "0") != "0")
        {
            if (pause)
            {
                StopCoroutine("CallTimer");
            }
            else
            {
                Get_CurrentStampFromFB();
            }
        }
            
    }

    void Reward_Completed()
    {
        PlayerPrefs.SetString("FreeCashClaimTimer", "0");
        if (GameObject.Find("p_HourlyBonus"))
        {
            GameObject.Find("p_HourlyBonus").GetComponent<s_hourlybonus>().FreeCash_RewardCompleted();
        }
    }

    IEnumerator CallTimer()
    {
        while (true)
        {
            // Counts down one second per step, using scaled time for the wait.
            yield return new WaitForSeconds(TimeValue);

            StartTime--;
            if (StartTime < 1)
            {
                isClaimActive = true;
                Reward_Completed();
                break;
            }
        }
    }
}
