/*
 * Runs the 28-day daily reward popup. On enable it subscribes to the day manager's
 * OnCurrentDayDefined event and asks it to work out the day. The handler highlights the current
 * day's box. On an unclaimed reward day it copies that day's reward into a claim panel; otherwise
 * it shows a countdown to the next reward day. DayNode, filled by FillRewardContainer from the
 * DailyReward XML, is what the claim button reads to grant coins or lives and to store the claim
 * through PlayerPrefs and WebCallBack. A one-second coroutine runs the countdown and, at zero,
 * asks the day manager to work out the day again, which rebuilds the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class s_DailyReward : MonoBehaviour
{
    /// <summary>
    /// Day element from the reward XML for the day being offered; set by FillRewardContainer and
    /// read by OnClaimButtonPressed, so claiming relies on a fill having happened first.
    /// </summary>
    XElement DayNode = null;
    /// <summary>
    /// Day number from the last OnCurrentDayDefined call; SetNextRewardTime measures the gap to the
    /// next reward day from it.
    /// </summary>
    int CurrentRunningDay = 0;
    /// <summary>
    /// True while Update_timer_text is counting, so SetNextRewardTime updates time_difference
    /// instead of starting a second coroutine.
    /// </summary>
    bool timer_running = false;
    /// <summary>
    /// Seconds left on the countdown, decremented once per second by Update_timer_text.
    /// </summary>
    int time_difference;
    Transform thisTransform;

    void Awake()
    {
        // Every lookup in this class is made relative to the PopupBox child.
        thisTransform = transform.FindChild ("PopupBox");
    }

    void OnEnable ()
    {
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
        // Subscribing before asking for the current day means the answer is not missed if the day
        // manager raises the event during CheckForCurrentDay.
        s_DayManager.instance.OnCurrentDayDefined += OnCurrentDayDefined;
        s_DayManager.instance.CheckForCurrentDay();
    }
	
    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
        s_DayManager.instance.OnCurrentDayDefined -= OnCurrentDayDefined;
        // The coroutine was started by name, so it can be stopped by name; clearing timer_running
        // lets the next enable start a fresh countdown.
        StopCoroutine("Update_timer_text");
        timer_running = false;
    }

    private void OnTouchDownEvent(Vector2 pos)
    {
        Ray rayOrigin = GameController.instance.UICamera.ScreenPointToRay (pos);
        // Casts a 2D ray up to 10 units from the UI camera's point under the touch and acts on the
        // hit collider's name.
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin.origin,rayOrigin.direction, 10);
        if(hit.collider != null)
        {
            if(hit.collider.name == "btn-close-dailyreward")
            {
                if(GameController.instance.isTouchAvailable())
                {
                    // Blocking touches for 0.6 s and delaying the action by Invokedelay keeps a
                    // quick double tap from firing twice and lets the press effect show first.
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform,true);
                    Invoke("OnCloseButtonPressed",GameController.instance.Invokedelay);
                }
            }
            if(hit.collider.name == "btn-claim")
            {
                if(GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform,true);
                    Invoke("OnClaimButtonPressed",GameController.instance.Invokedelay);
                }
            }
        }
    }

    void OnCurrentDayDefined(int CurrentDay , bool IsRewardDay)
    {
        CurrentRunningDay = CurrentDay;
        ShowLog("inside on currentdaydefined =  " + CurrentDay + " , isrewardDay = " + IsRewardDay);
        // Clears the previous claim panel: hides it and destroys the reward clone an earlier
        // FillRewardContainer placed under rewardBox, so clones do not pile up.
        if(thisTransform.FindChild("reward-container"))
        thisTransform.FindChild("reward-container").gameObject.SetActive(false);
        if(thisTransform.FindChild("reward-container/rewardBox").childCount>0)
            Destroy(thisTransform.FindChild("reward-container/rewardBox").GetChild(0).gameObject);
        
        bool BoxShowDone = false;
        Transform BoxContainer = thisTransform.FindChild("box-container");

        // Boxes box-1 to box-28 are labelled with their day; only the box whose number equals
        // CurrentDay is highlighted, all others get the disabled image.
        for(int i=1;i<=28;i++)
        {
            Transform box = BoxContainer.FindChild ("box-"+i);
            box.FindChild("txt-day").GetComponent<TextMesh>().text = i+string.Empty;

            //inside here check for reward down or not
            if(i == CurrentDay && IsRewardDay)
            {
                ShowLog("inside CurrentDay =  " + CurrentDay + " , isrewardDay = " + IsRewardDay);
                int temp = 1;
                ShowLog(PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty) + "   , RewardCollectedStatus");
                // RewardCollectedStatus is stored as day;state, with state 1 written when the
                // reward is shown and 2 when it is claimed. A second field of 2, e.g. 5;2, sets
                // temp to 0 and the box only shows the countdown; an empty or other value leaves
                // temp at 1 and the reward is offered.
                if (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty) != string.Empty)
                    ShowLog (int.Parse (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty).Split (';') [1]) + "   , status , temp =" + temp);
                if (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty) != string.Empty && int.Parse (PlayerPrefs.GetString ("RewardCollectedStatus", string.Empty).Split (';') [1]) == 2) {
                    temp = 0;
                }
                if ( temp == 1) {
                    ShowLog("inside Temp = 1");
                    // Records this day's reward as shown but not claimed, then copies the box's
                    // reward_container into the claim panel.
                    PlayerPrefs.SetString("RewardCollectedStatus",string.Empty + CurrentDay + ";1");
                    box.FindChild("img-box-disable").gameObject.SetActive(false);
                    box.FindChild("img-box-selected").gameObject.SetActive(true);
                    FillRewardContainer(i,box.FindChild("reward_container"));
                } else {
                    ShowLog("inside Temp = 0");
                    SetNextRewardTime();
                    box.FindChild("img-box-disable").gameObject.SetActive(false);
                    box.FindChild("img-box-selected").gameObject.SetActive(true);
                }
                BoxShowDone = true;
            }
            else if(i == CurrentDay)
            {
                // Current day that is not a reward day: highlight it and show the wait for the
                // next reward day.
                ShowLog("inside CurrentDay = 2");
                BoxShowDone = true;
                SetNextRewardTime();
                box.FindChild("img-box-disable").gameObject.SetActive(false);
                box.FindChild("img-box-selected").gameObject.SetActive(true);
            }
            else
            {
                box.FindChild("img-box-disable").gameObject.SetActive(true);
                box.FindChild("img-box-selected").gameObject.SetActive(false);
            }
        }

        // If CurrentDay is outside 1 to 28 no box matched, but the countdown is still set up.
        if(!BoxShowDone)
        {
            SetNextRewardTime();
        }
    }

    void FillRewardContainer(int rewardDay , Transform rewardItem)
    {

        // Hides the three timer texts so the claim panel replaces the countdown.
        thisTransform.FindChild("txt-nextReward").gameObject.SetActive(false);
        thisTransform.FindChild("txt-RewardDayTimer").gameObject.SetActive(false);
        thisTransform.FindChild("txt-RewardTimer").gameObject.SetActive(false);

        ShowLog("inside Fill RewardContainer , " +rewardDay + "   item = " + rewardItem);
        // Parses the DailyReward XML from Resources on each call and picks the first Day element
        // whose id equals rewardDay; no match leaves DayNode null and the label unchanged.
        XDocument xDoc = XDocument.Parse(Resources.Load("Xmls/Data_xml/DailyReward").ToString());
        DayNode = xDoc.Element("Resources").Elements("Day").Where(e => int.Parse(e.Attribute("id").Value) == rewardDay).FirstOrDefault();
        Transform rewardContainer = thisTransform.FindChild("reward-container");
        if(DayNode != null)
        {
            // The label is the third '-'-separated field of the reward attribute followed by desc;
            // for a reward attribute a-b-50 the label starts with 50.
            rewardContainer.FindChild("txt-reward-item").GetComponent<TextMesh>().text = (DayNode.Attribute("reward").Value.Split('-'))[2] + " " + DayNode.Attribute("desc").Value;
        }
        rewardContainer.gameObject.SetActive(true);
        // The clone of the day box's reward item goes under rewardBox at local position
        // (0,0,-0.01); OnCurrentDayDefined destroys it on the next refresh.
        GameObject obj = Instantiate(rewardItem.gameObject) as GameObject;
        obj.transform.position = Vector3.zero;
        obj.transform.parent = rewardContainer.FindChild("rewardBox").transform;
        obj.transform.localPosition = new Vector3(0,0,-0.01f);
    }

    void OnCloseButtonPressed()
    {
        GameController.instance.OnCloseButtonPressed (true);
    }

    void OnClaimButtonPressed()
    {
        // The reward attribute may hold several rewards separated by ';', each read as
        // type-...-amount; only the first and third '-' fields are used.
        if(DayNode != null)
        {
            string[] rewardItems = DayNode.Attribute("reward").Value.Split(';');
            if (rewardItems.Length > 0)
            {
                foreach(string reward in rewardItems)
                {
                    string rewardItemType = reward.Split('-')[0];
                    // Power rewards are passed over here.
                    if(rewardItemType == "power")
                    {
                        continue;
                    }

                    if(rewardItemType == "coin")
                    {
                        int coinValue = int.Parse(reward.Split('-')[2]);
                        // Coins are added to the static total and the currency display is
                        // refreshed.
                        GameController.Coins += coinValue;
                        GameController.instance.UpdateGameCurrencyFromConstans(0);
                    }

                    if(rewardItemType == "life")
                    {
                        int lifeValue = int.Parse(reward.Split('-')[2]);
                        // Lives are added to s_Energy.Energy and capped at Full_Energy, e.g. 4 + 3
                        // with a full value of 5 gives 5.
                        s_Energy.Energy += lifeValue;
                        if (s_Energy.Energy >= s_Energy.Full_Energy) {
                            s_Energy.Energy = s_Energy.Full_Energy;
                        }
                    }
                }
            }
        }
        ShowLog(DayNode.Attribute ("id").Value + "   daynode id");
        // Stores the claim as id;2 so the next OnCurrentDayDefined shows the countdown, plus the
        // claimed day and the current day's start time; each goes to PlayerPrefs and through
        // WebCallBack.Set_StoreData.
        PlayerPrefs.SetString("RewardCollectedStatus",DayNode.Attribute ("id").Value + ";2");
        WebCallBack.instance.Set_StoreData ("RewardCollectedStatus", PlayerPrefs.GetString ("RewardCollectedStatus"));
        PlayerPrefs.SetInt("LastRewardShowDay",int.Parse(DayNode.Attribute ("id").Value));
        WebCallBack.instance.Set_StoreData ("LastRewardShowDay", PlayerPrefs.GetInt ("LastRewardShowDay").ToString ());
        PlayerPrefs.SetString("LastRewardShowDayTime",s_DayManager.instance.GetCurrentDayStartTime());
        WebCallBack.instance.Set_StoreData ("LastRewardShowDayTime", PlayerPrefs.GetString ("LastRewardShowDayTime"));
        thisTransform.FindChild("reward-container").gameObject.SetActive(false);
        // The claim panel is hidden and the countdown started before the popup closes and the
        // congratulations message appears.
        SetNextRewardTime();
        GameController.instance.OnCloseButtonPressed (true);
        GameController.instance.ShowMessage ("txt_congratulations", "txt_UseReward", false);
    }

    void SetNextRewardTime()
    {

        int NextRewardDay = 0;

        // Takes the first RewardDayList entry, in list order, greater than CurrentRunningDay; 0
        // means none was found and nothing is shown.
        for(int i=0;i<s_DayManager.instance.RewardDayList.Count;i++)
        {
            if(s_DayManager.instance.RewardDayList[i] > CurrentRunningDay)
            {
                NextRewardDay = s_DayManager.instance.RewardDayList[i];
                break;
            }
        }
        ShowLog("inside setnextRewardItem  , NextRewardDay = " + NextRewardDay);
        if(NextRewardDay != 0)
        {
            string CurrentDayStartTime = s_DayManager.instance.GetCurrentDayStartTime();
            int TotalRemainingDay = NextRewardDay- CurrentRunningDay;
            ShowLog("TotalRemainingDay = " + TotalRemainingDay);
            // Remaining seconds = day start time + 86400 × days left − now. Example: next reward
            // day 7, current day 5, 3600 s since the day started gives 2 × 86400 − 3600 = 169200
            // s, 47 hours.
            int TotalRemainingTime = int.Parse(CurrentDayStartTime) + 86400 * TotalRemainingDay - s_DayManager.instance.GetCurrentTimeStamp();
            ShowLog("TotalRemainingTime = " + TotalRemainingTime);
            TimeSpan t = TimeSpan.FromSeconds(TotalRemainingTime);
            ShowLog("inside setnextRewardItem  , t.TotalHours = " + t.TotalHours);
            // More than 24 hours is shown as days and hours through the locale text
            // txt_rewardDays: 47 hours gives ### = 1 and @@@ = 47 − 24 = 23.
            if(t.TotalHours > 24)
            {
                thisTransform.FindChild("txt-RewardTimer").gameObject.SetActive(false);
                thisTransform.FindChild("txt-nextReward").gameObject.SetActive(false);
                int TotalDays = (int)((float.Parse (t.TotalHours.ToString ()))/24.0f);
                ShowLog("TotalDays = " + TotalDays);
                TextMesh txt = thisTransform.FindChild("txt-RewardDayTimer").GetComponent<TextMesh>();
                txt.gameObject.SetActive(true);
                List<TextFormation> contents = new List<TextFormation>();
                contents.Add(new TextFormation("###",TotalDays.ToString()));
                contents.Add(new TextFormation("@@@",((int)(t.TotalHours) - TotalDays * 24).ToString()));
                LocaleManager.instance.SetLocaleFormattedTextID(txt.gameObject,"txt_rewardDays",contents);
                txt.GetComponent<LocaleText>().WrapText(4.5f,true);
            }
            else
            {
                TextMesh txt = thisTransform.FindChild("txt-RewardTimer").GetComponent<TextMesh>();
                // The pulsing scale tween is added only when no iTween component is present, so
                // repeated calls do not stack tweens.
                if(txt.GetComponent<iTween>() == null)
                {
                    iTween.ScaleTo(txt.gameObject,iTween.Hash("x",1.1f,"y",1.1f,"time",2.0f,
                        "loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
                }
                txt.gameObject.SetActive(true);
                thisTransform.FindChild("txt-RewardDayTimer").gameObject.SetActive(false);
                thisTransform.FindChild("txt-nextReward").gameObject.SetActive(false);
                // Only one countdown coroutine runs; if it is already running, the new remaining
                // time reaches it through time_difference.
                if(!timer_running)
                {
                    time_difference = TotalRemainingTime;
                    StartCoroutine("Update_timer_text");
                }
                else
                {
                    time_difference = TotalRemainingTime;
                }
            }
        }
    }

    /// <summary>
    /// Shows the remaining time as a TimeSpan string, e.g. 3725 s as 01:02:05, ticking once per
    /// second. At zero it clears timer_running and asks the day manager to work out the day again,
    /// whose event rebuilds the popup; a start value of zero or less skips the loop.
    /// </summary>
    IEnumerator Update_timer_text()
    {
        thisTransform.FindChild("txt-nextReward").gameObject.SetActive(false);
        thisTransform.FindChild("txt-RewardDayTimer").gameObject.SetActive(false);
        TextMesh timer_text = thisTransform.FindChild("txt-RewardTimer").GetComponent<TextMesh>();
        timer_text.gameObject.SetActive(true);
        while(time_difference>0)
        {
            timer_running = true;
            TimeSpan t = TimeSpan.FromSeconds(time_difference);
            timer_text.text = t.ToString();
            yield return new WaitForSeconds(1);
            time_difference--;
            if(time_difference <= 0)
            {
                timer_running = false;
                s_DayManager.instance.CheckForCurrentDay();
                break;
            }
        }
    }

    /// <summary>
    /// Has an empty body, so the ShowLog calls in this class produce no output.
    /// </summary>
    void ShowLog(string msg)
    {
    }
}
