/*
 * Shows a language picker. After enabling, it lays out one flag button per locale name in a
 * four-column grid, marks the current locale with a check mark, and changes the locale when a
 * button is tapped. Unless regional language mode is on, drags scroll the flag container and short
 * swipes flick it to an end. swipDuration and HasSwiped are shared across the handlers: a long
 * swipe lets drags move the list and makes the next touch-up be swallowed, and any nonzero
 * swipDuration blocks button taps until EnableSwipe resets it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class s_selectLanguage : MonoBehaviour
{
    public Transform check_mark,FlagContainer;    
    /// <summary>
    /// delay is halved wherever it is used, so taps act after 0.5 s. swipDuration holds the longest
    /// swipe seen since the last reset.
    /// </summary>
    float delay =1f,swipDuration;
    private string[] countryNames;
    /// <summary>
    /// Set by a scrolling drag so that the touch-up ending the drag is not treated as a tap.
    /// </summary>
    private bool HasSwiped;
    void OnEnable()
    {
        // OnDisable removes these four handlers under the same test, so this flag must keep its
        // value while the picker is enabled; otherwise handlers stay subscribed or are removed
        // without having been added.
        if (!Constants.instance.isRegionalLanugageEnabled)
        {
            Gesture.onDraggingStartE += OnDragging;
            Gesture.onDraggingE += OnDragging;
            Gesture.onSwipingE += OnSwipeEvent;
            Gesture.onSwipeEndE += OnSwipeEndEvent;
        }
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        LocaleManager.OnLocaleChangedEvent += HandleOnLocaleChangedEvent;
        // Buttons are looked up as btn_ plus these enum names, so a locale appears only if a child
        // with exactly that name exists.
        countryNames = System.Enum.GetNames(typeof(LocaleManager.Locales));
        Invoke("AfterEnable",0.7f);
    }

    void AfterEnable()
    {
        float[] xPosArray = new float[] { -2.07f, -0.73f, 0.7f, 2.04f };
        int xPosSetCount = 0;
        float tempHeight = 1.98f;
        for (int i = 0; i < countryNames.Length; i++)
        {
            // A button is shown only when it and its txt child exist, its text renders with
            // nonzero width, and its locale name is not AR, HE or TH. A label that draws nothing
            // has zero width and stays hidden.
            if (FlagContainer.FindChild("btn_" + countryNames[i]) != null && FlagContainer.FindChild("btn_" + countryNames[i] + "/txt") != null && FlagContainer.FindChild("btn_" + countryNames[i] + "/txt").GetComponent<TextMesh>().GetComponent<Renderer>().bounds.size.x > 0 && countryNames[i] != ("AR") && countryNames[i] != ("HE") && countryNames[i] != ("TH"))
            {
                FlagContainer.FindChild("btn_" + countryNames[i]).transform.localPosition = new Vector3(xPosArray[xPosSetCount], tempHeight, -0.1f);
                FlagContainer.FindChild("btn_" + countryNames[i]).gameObject.SetActive(true);
                // Only shown buttons advance the slot. For example, the fifth shown button wraps
                // to column 0 at y 1.98 - 1.2 = 0.78, and the ninth goes to y -0.42.
                xPosSetCount++;
                if (xPosSetCount >= 4)
                {
                    xPosSetCount = 0;
                    tempHeight = tempHeight - 1.2f;
                }
            }
            else
            {
                // A button without a txt child is left untouched, neither moved nor hidden.
                if (FlagContainer.FindChild("btn_" + countryNames[i]) != null && FlagContainer.FindChild("btn_" + countryNames[i] + "/txt") != null)
                {
                    FlagContainer.FindChild("btn_" + countryNames[i]).gameObject.SetActive(false);
                }
            }
        }
        FlagContainer.transform.parent.localPosition = new Vector3(0, 0.25f, -0.2f);
    }

    void Start()
    {
        // Start marks the current locale once. Later changes arrive through the event subscribed
        // in OnEnable.
        HandleOnLocaleChangedEvent(LocaleManager.instance.currentLocale);
    }
    void HandleOnLocaleChangedEvent(LocaleManager.Locales obj)
    {
        // The handler ignores its argument and reads currentLocale instead. FlagContainer must be
        // set. If no button matches the locale, the check mark stays where it was.
        if (check_mark != null && FlagContainer.FindChild("btn_" + LocaleManager.instance.currentLocale) != null)
        {
            check_mark.parent = FlagContainer.FindChild("btn_" + LocaleManager.instance.currentLocale).transform;
            check_mark.localPosition = new Vector3(0.015f, -0.162f, 0.01f);
            check_mark.gameObject.SetActive(true);
            // Reparenting keeps the world scale, so the local scale is reset to one to match the
            // new button.
            check_mark.localScale = Vector3.one;
        }
    }

    void setYvalue(Transform Obj, float Ypos)
    {
        // Clamping y to the range 0 to 5 matches the two end positions a flick tweens to, so a
        // drag cannot scroll past either end.
        Obj.transform.localPosition = new Vector3(Obj.localPosition.x, Mathf.Clamp(Obj.localPosition.y + Ypos, 0, 5), Obj.localPosition.z);
    }
  
   
    void OnDragging(DragInfo dragInfo)
    {
        Ray touchPos = GameController.instance.UICamera.ScreenPointToRay(dragInfo.pos);
        RaycastHit Hit;
        if (Physics.Raycast(touchPos, out Hit)) //3D CAMERA: CURRENTLY ACTIVE POPUP CONTAINER
        {
            // A drag scrolls only after the swipe has lasted over 0.15 s, and only when the 3D ray
            // hits FBMoveContainer.
            if (Hit.transform.name == "FBMoveContainer" && swipDuration > .15f && GameController.instance.isTouchAvailable()) //SWIPED
            {
                HasSwiped = true;
                // The shift is drag delta times frame time. For example, a delta of 300 at 0.016 s
                // moves y by 4.8, and clamping then keeps it within 0 to 5.
                setYvalue(FlagContainer, (dragInfo.delta.y * Time.deltaTime));
            }
        }
    }

    void OnSwipeEvent(SwipeInfo sw)
    {
        // Keeps the longest duration reported during the swipe. The value only grows until
        // EnableSwipe sets it back to zero.
        if (sw.duration > swipDuration && GameController.instance.isTouchAvailable())
        {
            swipDuration = sw.duration;
        }
    }

    void OnSwipeEndEvent(SwipeInfo sw)
    {
        // A swipe shorter than 0.15 s counts as a flick. Touch is blocked for 0.5 s, and the
        // container tweens to y 5 for an upward swipe or to y 0 otherwise, including when the
        // vertical direction is zero and Sign returns 0.
        if (swipDuration < .15 && GameController.instance.isTouchAvailable())
        {
            GameController.instance.DisableTouchForDelay(0.5f);
            float yPos = System.Math.Sign(sw.direction.y) > 0 ? 5 : 0;
            Invoke("EnableSwipe", 0.5f);
            iTween.MoveTo(FlagContainer.gameObject, iTween.Hash("time", 0.30f, "y", yPos));
        }
    }

    void OnDisable()
    {
        if (!Constants.instance.isRegionalLanugageEnabled)
        {
            Gesture.onDraggingStartE -= OnDragging;
            Gesture.onDraggingE -= OnDragging;
            Gesture.onSwipingE -= OnSwipeEvent;
            Gesture.onSwipeEndE -= OnSwipeEndEvent;
        }
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        LocaleManager.OnLocaleChangedEvent -= HandleOnLocaleChangedEvent;
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        // A touch-up that ends a scrolling drag is consumed here and only clears the flag.
        if (!HasSwiped)
        {
            Ray touchPos = GameController.instance.UICamera.ScreenPointToRay(pos);
            RaycastHit Hit;
            // No layer mask is passed, so any 2D collider within 10 units along the ray can be
            // hit.
            RaycastHit2D checkIfAnyClicked = Physics2D.Raycast(touchPos.origin, touchPos.direction, 10);
            if (checkIfAnyClicked.collider && checkIfAnyClicked.transform.name.Contains("btn-close-fbFriend") && GameController.instance.isTouchAvailable())
            {
                onButtonClick(checkIfAnyClicked.transform.gameObject);
                Invoke("OnCloseClick", delay / 2f);
            }
            else if (Physics.Raycast(touchPos, out Hit) && Hit.transform.name == "FBMoveContainer" && //3D CHECK IF FBMoveContainer IS CLICKED
                checkIfAnyClicked.collider && checkIfAnyClicked.transform.name.Contains("btn_") && GameController.instance.isTouchAvailable() && swipDuration == 0) // 2D ACTUAL CONTROL CHECK
            {
                // A language tap needs three things: the 3D ray hitting FBMoveContainer, a 2D hit
                // whose name contains btn_, and swipDuration at exactly 0.
                onButtonClick(checkIfAnyClicked.transform.gameObject);
                StartCoroutine(OnbtnClicked(checkIfAnyClicked.transform));
            }
        }
        else
        {
            HasSwiped = false;
        }
        // While the container still has an iTween it is mid-flick, and that flick has already
        // scheduled EnableSwipe. Otherwise swipDuration is reset 0.5 s after each touch-up.
        if (!FlagContainer.GetComponent<iTween>())
        {
            Invoke("EnableSwipe", 0.5f);
        }
    }

    void EnableSwipe()
    {
        swipDuration = 0;
    }

    void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }
    IEnumerator OnbtnClicked(Transform GO)
    {
        // Waits delay / 2 = 0.5 s, which falls inside the 0.7 s touch block from onButtonClick, so
        // a second tap cannot start another change meanwhile.
        yield return new WaitForSeconds(delay / 2f);
        GameController.instance.LogFlurryEvent("Localization", "1_Alert_Action", "Successfully_Language_Changed");
        // Takes the text after the first underscore, so btn_FR gives FR. Enum.Parse throws if that
        // text is not a Locales name, so button names must match the enum exactly, including case.
        string languageToChange = GO.name.Split('_')[1];
        LocaleManager.instance.ChangeLocale((LocaleManager.Locales)(int)System.Enum.Parse(typeof(LocaleManager.Locales), languageToChange));
        // Each listed code maps to a readable name for a second analytics event. A code not in the
        // list logs only the first event.
        if(languageToChange=="MS")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Malay");
        else if (languageToChange == "HE")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Hebrew");
        else if (languageToChange == "TR")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Turkish");
        else if (languageToChange == "EL")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Greek");
        else if (languageToChange == "PL")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Polish");
        else if (languageToChange == "SK")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Slovak");
        else if (languageToChange == "RO")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Romanian");
        else if (languageToChange == "AR")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Arabic");
        else if (languageToChange == "CS")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Czech");
        else if (languageToChange == "TH")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Thai");
        else if (languageToChange == "IN")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Indonesian");
        else if (languageToChange == "VI")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Vietnamese");
        else if (languageToChange == "HU")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Hungarian");
        else if (languageToChange == "IT")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Italian");
        else if (languageToChange == "DE")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "German");
        else if (languageToChange == "FR")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "French");
        else if (languageToChange == "FI")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Finnish");
        else if (languageToChange == "NL")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Dutch");
        else if (languageToChange == "DA")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Danish");
        else if (languageToChange == "EN")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "English");
        else if (languageToChange == "PT")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Portugese");
        else if (languageToChange == "ZHsi")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Chinese-simplified");
        else if (languageToChange == "ZHtr")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Chinese-traditional");
        else if (languageToChange == "ES")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Spanish");
        else if (languageToChange == "SV")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Swedish");
        else if (languageToChange == "NO")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Norwegian");
        else if (languageToChange == "KO")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Korean");
        else if (languageToChange == "JA")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Japanese");
        else if (languageToChange == "RU")
            GameController.instance.LogFlurryEvent("Localization", "3_Set_Language", "Russian");
    }
    void onButtonClick(GameObject Go)
    {
        // Touch stays off for 0.7 s after any button press, which covers the 0.5 s wait before the
        // close or the locale change runs.
        GameController.instance.AddButtonTouchEffect(Go,true);
        GameController.instance.DisableTouchForDelay(0.7f);
    }
}
