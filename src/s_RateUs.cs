/*
 * Runs a rate-us popup: touches and mouse clicks are raycast against its buttons, and each hit
 * button schedules a close, rate or feedback action after a short delay. OnEnable subscribes the
 * gesture handlers and caches the "PopupBox" child, which Start then uses to rearrange buttons.
 * ClickedRateus carries state from the rate action to OnDisable, so the close analytics events are
 * only logged when the popup goes away without rating.
 */
using System;
using UnityEngine;

public class s_RateUs : MonoBehaviour
{
    /// <summary>
    /// Set only by OnRateButtonClick, so OnDisable can tell a rating from any other way the popup
    /// closed.
    /// </summary>
    private bool ClickedRateus;
    /// <summary>
    /// Compared in Start against "levelcomplete" and "gamecomplete"; any other value logs no
    /// location event.
    /// </summary>
    public string Location = string.Empty;
    private Transform thisTransform;

    private void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    private void OnDisable()
    {
        // Mirrors the subscriptions in OnEnable so a disabled popup no longer receives touches.
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.OnTouchDown);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.OnTouchDown);
        if (!this.ClickedRateus)
        {
            // Clamps the stored level to TOTAL_LEVELS before it is logged as the close event's
            // value.
            if (GameController.LastUnlockedLevel > Constants.TOTAL_LEVELS)
            {
                GameController.LastUnlockedLevel = Constants.TOTAL_LEVELS;
            }
            GameController.instance.LogFlurryEvent("Rate_Us", "2_Rate_Us_Popup_Behaviour", "Close");
            GameController.instance.LogFlurryEvent("Rate_Us", "4_Rate_Us_Close", GameController.LastUnlockedLevel.ToString());
        }
    }

    private void OnEnable()
    {
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.OnTouchDown);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.OnTouchDown);
        this.thisTransform = base.transform.FindChild("PopupBox");
    }

    private void OnNoButtonClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
        // The current window is closed first, then the feedback popup is spawned and pushed in its
        // place.
        GameObject window = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_feedbackPopup", false);
        GameController.instance.PushWindow(window);
    }

    private void OnRateButtonClick()
    {
        this.ClickedRateus = true;
        GameController.instance.LogFlurryEvent("Rate_Us", "2_Rate_Us_Popup_Behaviour", "Great");
        GameController.instance.LogFlurryEvent("Rate_Us", "3_Rate_Us_Great", GameController.LastUnlockedLevel.ToString());
        GameController.instance.OpenApplicationReviewPage();
        GameController.instance.OnCloseButtonPressed(true);
    }

    private void OnTouchDown(Vector2 pos)
    {
        Ray delegateRay = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Casts 10 units along the camera ray and only hits colliders on the layers in mask 0x200.
        RaycastHit2D hit = Physics2D.Raycast(delegateRay.origin, delegateRay.direction, 10f, 0x200);
        if (hit.collider != null)
        {
            if (hit.transform.name == "btn-close-rateus")
            {
                // The touch gate plus the 0.6 s disable block repeat taps, and Invoke delays the
                // action so the touch effect is seen first.
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform, true);
                    base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
                }
            }
            else if (hit.transform.name == "btn-great")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform, true);
                    // RateUsDone is written at tap time, before the delayed rate handler runs.
                    GameDataManager.instance.setGameDataField("RateUsDone", "1");
                    base.Invoke("OnRateButtonClick", GameController.instance.Invokedelay);
                }
            }
            else if ((hit.transform.name == "btn-no") && GameController.instance.isTouchAvailable())
            {
                GameController.instance.DisableTouchForDelay(0.6f);
                GameController.instance.AddButtonTouchEffect(hit.transform, true);
                base.Invoke("OnNoButtonClick", GameController.instance.Invokedelay);
            }
        }
    }

    private void Start()
    {
        if (this.Location == "levelcomplete")
        {
            GameController.instance.LogFlurryEvent("Rate_Us", "1_Rate_Us_Location", "Level_Complete");
        }
        else if (this.Location == "gamecomplete")
        {
            GameController.instance.LogFlurryEvent("Rate_Us", "1_Rate_Us_Location", "Game_Complete");
        }
        // Offline variant of the enjoy popup: shows close, hides "no" and moves "great" to x 0.
        if (base.transform.name.Equals("p_enjoypopup") && !GameController.instance.isInternetAvailable())
        {
            this.thisTransform.FindChild("btn-close-rateus").gameObject.SetActive(true);
            this.thisTransform.FindChild("btn-no").gameObject.SetActive(false);
            this.thisTransform.FindChild("btn-great").localPosition = new Vector3(0f, -2f, -0.17f);
        }
    }
}
