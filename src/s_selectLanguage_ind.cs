/*
 * A language picker variant that highlights the current locale's button and changes the locale on
 * tap. Its behaviour depends on whether this object is named p_selectlanguage_ind_new. Under that
 * name, touch returns after 0.3 s instead of 0.7 s, the screen is locked to portrait at start,
 * choosing a language closes the popup, and disabling unlocks orientation and runs the bonus and
 * spin checks. Tapping a language whose label does not render opens a not-supported popup instead
 * of switching.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class s_selectLanguage_ind : MonoBehaviour
{
    public Transform check_mark, FlagContainer;
    float delay = 1f, swipDuration;
    private string[] countryNames;
    private bool HasSwiped;
    string Gujarati = "ગુજરાતી";
    string Panjabi = "ਪੰਜਾਬੀ";
    string Hindi = "िह\uF34Aदी";
    string marathi = "मराठी";
    public List<Transform> LanguageButtons;
    void OnEnable()
    {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        LocaleManager.OnLocaleChangedEvent += HandleOnLocaleChangedEvent;
        if (transform.name == "p_selectlanguage_ind_new")
        {
            Invoke("AfterEnable", 0.3f);
        }
        else
        {
            Invoke("AfterEnable", 0.7f);
        }
    }

    void AfterEnable()
    {
        GameController.instance.EnableTouch();
    }

    void Start()
    {
        if (transform.name != "p_selectlanguage_ind_new")
        {
            // The _new variant skips this initial highlight, so its buttons keep their prefab
            // sprites until the locale changes.
            HandleOnLocaleChangedEvent(LocaleManager.instance.currentLocale);
        }
        else
        {
            OrientationDetector.instance.LockToPortrait(false);
        }
    }

    void HandleOnLocaleChangedEvent(LocaleManager.Locales obj)
    {
        Debug.LogError(LocaleManager.instance.currentLocale + " : currentlocale");
        if (FlagContainer != null)
        {
            // Every direct child of FlagContainer is repainted: the child named btn_ plus the
            // current locale gets the green sprite and all others get the purple one. Every child
            // therefore needs a tk2dSlicedSprite.
            foreach (Transform t in FlagContainer)
            {
                if (t.name == ("btn_" + LocaleManager.instance.currentLocale))
                {
                    t.GetComponent<tk2dSlicedSprite>().SetSprite("btn-green-182-82");
                }
                else
                {
                    t.GetComponent<tk2dSlicedSprite>().SetSprite("btn-purple-142-66");
                }
            }
        }
    }

    void setYvalue(Transform Obj, float Ypos)
    {
        Obj.transform.localPosition = new Vector3(Obj.localPosition.x, Mathf.Clamp(Obj.localPosition.y + Ypos, 0, 5), Obj.localPosition.z);
    }


    void OnDragging(DragInfo dragInfo)
    {
        Ray touchPos = GameController.instance.UICamera.ScreenPointToRay(dragInfo.pos);
        RaycastHit Hit;
        if (Physics.Raycast(touchPos, out Hit)) //3D CAMERA: CURRENTLY ACTIVE POPUP CONTAINER
        {
            if (Hit.transform.name == "FBMoveContainer" && swipDuration > .15f && GameController.instance.isTouchAvailable()) //SWIPED
            {
                HasSwiped = true;
                setYvalue(FlagContainer, (dragInfo.delta.y * Time.deltaTime));
            }
        }
    }

    void OnSwipeEvent(SwipeInfo sw)
    {
        if (sw.duration > swipDuration && GameController.instance.isTouchAvailable())
        {
            swipDuration = sw.duration;
        }
    }

    void OnSwipeEndEvent(SwipeInfo sw)
    {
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
        // Landscape is allowed again on disable for both variants, not only for the _new one.
        OrientationDetector.DoAllowLandscapeOrientation = true;
        if (transform.name == "p_selectlanguage_ind_new")
        {
            OrientationDetector.instance.UnlockOrientation(true);
            GameController.instance.CheckForMegaBonus();
            GameController.instance.CheckForDailySpinForIndia();
        }
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        LocaleManager.OnLocaleChangedEvent -= HandleOnLocaleChangedEvent;
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        if (!HasSwiped)
        {
            Ray touchPos = GameController.instance.UICamera.ScreenPointToRay(pos);
            RaycastHit2D checkIfAnyClicked = Physics2D.Raycast(touchPos.origin, touchPos.direction, 10);
            if (checkIfAnyClicked.collider && checkIfAnyClicked.transform.name.Contains("btn-close-fbFriend") && GameController.instance.isTouchAvailable())
            {
                onButtonClick(checkIfAnyClicked.transform.gameObject);
                Invoke("OnCloseClick", delay / 2f);
            }
            else if (checkIfAnyClicked.collider && checkIfAnyClicked.transform.name.Contains("btn_") && GameController.instance.isTouchAvailable() && swipDuration == 0) // 2D ACTUAL CONTROL CHECK
            {
                // A language tap needs a 2D hit whose name contains btn_ and swipDuration at 0.
                // Unlike the other picker, no 3D container hit is required.
                onButtonClick(checkIfAnyClicked.transform.gameObject);
                StartCoroutine(OnbtnClicked(checkIfAnyClicked.transform));
            }
        }
        else
        {
            HasSwiped = false;
        }
        // swipDuration is reset 0.5 s after each touch-up unless FlagContainer is mid-tween.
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
        yield return new WaitForSeconds(delay / 2f);
        // Takes the code after the first underscore, so btn_FR gives FR. Enum.Parse throws if the
        // code is not a Locales name.
        string languageToChange = GO.name.Split('_')[1];
        // A zero rendered width on the txt-lang child means the label draws nothing, so the
        // current locale is kept and the not-supported popup is pushed instead.
        if (GO.FindChild("txt-lang").GetComponent<TextMesh>().GetComponent<Renderer>().bounds.size.x > 0)
        {
            LocaleManager.instance.ChangeLocale((LocaleManager.Locales)(int)System.Enum.Parse(typeof(LocaleManager.Locales), languageToChange));
            if (transform.name == "p_selectlanguage_ind_new")
            {
                GameController.instance.OnCloseButtonPressed(true);
            }
        }
        else
        {
            GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_languageNotSupported", false));
        }
    }
    void onButtonClick(GameObject Go)
    {
        GameController.instance.AddButtonTouchEffect(Go, true);
        // The 0.7 s touch block outlasts the 0.5 s wait in OnbtnClicked and the close Invoke, so
        // no second tap lands before they run.
        GameController.instance.DisableTouchForDelay(0.7f);
    }
}
