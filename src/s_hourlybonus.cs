/*
 * Shows the hourly free-cash popup in one of two states. The claim state is used when
 * s_FreeCashTimer.isClaimActive is set. The waiting state shows a countdown read from
 * s_FreeCashTimer.StartTime. Touch and right-click downs are raycast through the UI camera and
 * routed by collider name to claim, close or more-coins handlers after a short delay. Claiming is
 * passed to the s_FreeCashTimer component on the GameController object. FreeCash_RewardStarted,
 * FreeCash_RewardCompleted and Start_Timer_Reward are the public entry points that switch the
 * visible state and restart the countdown.
 */
using UnityEngine;
using System;
using System.Collections;

public class s_hourlybonus : MonoBehaviour {

    TextMesh txtTimer;
    GameObject GameDataControll;

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps the handler attached only while the popup is
        // active.
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(OnTouchDownEvent);
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(OnTouchDownEvent);
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // No layer mask is passed, so any 2D collider within 10 units along the ray can be the
        // hit.
        RaycastHit2D h = Physics2D.Raycast(ray.origin, ray.direction, 10f);

        if (h.collider != null)
        {
            if (h.collider.name == "btn-cliam")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(h.transform, true);
                    // Invokedelay lets the touch effect play before the claim runs, while touch
                    // stays blocked for 0.6 seconds.
                    Invoke("OnClaimPress", GameController.instance.Invokedelay);
                }
            }
            else if (h.collider.name == "btn-great")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(h.transform, true);
                    // The waiting-state button closes the popup the same way btn-close-hourly
                    // does.
                    Invoke("OnCloseClick", GameController.instance.Invokedelay);
                }
            }
            else if (h.collider.name == "btn-morecoins")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(h.transform, true);
                    Invoke("OnMoreCoins", GameController.instance.Invokedelay);
                }
            }
            else if (h.collider.name == "btn-close-hourly" && GameController.instance.isTouchAvailable())
            {
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(h.transform, true);
                Invoke("OnCloseClick", GameController.instance.Invokedelay);
            }
        }
    }

    // Use this for initialization
    void Start () {

        // The static flag picks which label and button pair is shown; the other pair is not
        // touched here.
        if (s_FreeCashTimer.isClaimActive)
        {
            transform.FindChild("Cliam").gameObject.SetActive(true);
            transform.FindChild("btn-cliam").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Great").gameObject.SetActive(true);
            transform.FindChild("btn-great").gameObject.SetActive(true);

            // Only the waiting state starts the countdown in Start; the claim state starts it
            // later through FreeCash_RewardStarted.
            StartCoroutine("UpdateDailyRewardTimer");
        }

        // More coins is hidden after more than three uses or before the first claim. A count of 4
        // hides it, while a count of 3 with isFirstTimeClaim at 1 keeps it. The remaining buttons
        // are then centred at y -1.9.
        if (PlayerPrefs.GetInt("MoreCoinsCount", 0) > 3 || PlayerPrefs.GetInt("isFirstTimeClaim", 0) == 0)
        {
            transform.FindChild("btn-morecoins").gameObject.SetActive(false);
            transform.FindChild("btn-cliam").localPosition = new Vector3(0.0f, -1.9f, -0.02f);
            transform.FindChild("btn-great").localPosition = new Vector3(0.0f, -1.9f, -0.02f);
        }

        // Cached for OnClaimPress, which needs the s_FreeCashTimer on this object.
        GameDataControll = GameObject.Find("Controllers/GameController").gameObject;
    }

    void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    void OnMoreCoins()
    {
    }

    void OnClaimPress()
    {
        // The claim itself is handled by s_FreeCashTimer. This popup only records that a first
        // claim happened, which later lets Start show the more-coins button.
        GameDataControll.GetComponent<s_FreeCashTimer>().Get_CurrentStampFromFB();

        PlayerPrefs.SetInt("isFirstTimeClaim", 1);
        PlayerPrefs.Save();
    }

    public void FreeCash_RewardStarted()
    {
        // Clearing the static flag means a popup opened later starts in the waiting state.
        s_FreeCashTimer.isClaimActive = false;

        transform.FindChild("Cliam").gameObject.SetActive(false);
        transform.FindChild("btn-cliam").gameObject.SetActive(false);
        transform.FindChild("Great").gameObject.SetActive(true);
        transform.FindChild("btn-great").gameObject.SetActive(true);

        StartCoroutine("UpdateDailyRewardTimer");
    }

    IEnumerator UpdateDailyRewardTimer()
    {
        // StartTime is read as seconds remaining, and only the Minutes and Seconds parts are
        // shown. So 125 seconds shows 02:05, and 3725 seconds also shows 02:05.
        TimeSpan DateDiff = TimeSpan.FromSeconds(s_FreeCashTimer.StartTime);

        if (txtTimer == null)
        {
            // The TextMesh is looked up once and reused by later runs and by
            // FreeCash_RewardCompleted.
            txtTimer = transform.FindChild("Great/txt-min").GetComponent<TextMesh>();
        }

        txtTimer.text = string.Format("{0:D2}:{1:D2}", DateDiff.Minutes, DateDiff.Seconds);

        while (true)
        {
            // Polls every half second, so the shown time can trail the timer by up to that much.
            yield return new WaitForSeconds(0.5f);
            DateDiff = TimeSpan.FromSeconds(s_FreeCashTimer.StartTime);

            txtTimer.text = string.Format("{0:D2}:{1:D2}", DateDiff.Minutes, DateDiff.Seconds);
            // Once the timer reaches zero or below, the text is cleared and the loop ends.
            if (s_FreeCashTimer.StartTime <= 0.0f)
            {

                txtTimer.text = string.Empty;
                break;
            }
        }
        StopCoroutine("UpdateDailyRewardTimer");
    }


    public void FreeCash_RewardCompleted()
    {
        StopCoroutine("UpdateDailyRewardTimer");

        // txtTimer is set only inside UpdateDailyRewardTimer, so this needs a countdown to have
        // run since the popup was created.
        txtTimer.text = string.Empty;
        transform.FindChild("btn-cliam").gameObject.SetActive(true);
        transform.FindChild("btn-great").gameObject.SetActive(false);
        transform.FindChild("Great").gameObject.SetActive(false);
        transform.FindChild("Cliam").gameObject.SetActive(true);
    }

    public void Start_Timer_Reward()
    {
        // Stopping first keeps a single countdown running when this is called while one is active.
        StopCoroutine("UpdateDailyRewardTimer");
        StartCoroutine("UpdateDailyRewardTimer");
    }
}
