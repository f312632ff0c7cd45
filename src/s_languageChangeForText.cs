/*
 * Switches sale labels between an English set of objects and a set used for every other locale.
 * This happens when the popup is enabled and whenever LocaleManager reports a locale change. The
 * chosen set is shown at once. After a 0.2 second wait, the offer state from InAppoffersManager
 * decides whether the 80 or the 40 version is displayed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_languageChangeForText : MonoBehaviour 
{
    public GameObject[] ObjectForEnglish;
    public GameObject[] objectForOther;
    
    void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLanguageChanged;
        // Applies the current locale right away, since the event only fires on later changes.
        OnLanguageChanged(LocaleManager.instance.currentLocale);
    }

    IEnumerator CallLanguageChanged()
    {
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
        {
            foreach (GameObject g in objectForOther)
            {
                g.SetActive(false);
            }

            // The offer state is read before the wait, so a change during those 0.2 seconds is not
            // picked up.
            int activeOffer = InAppoffersManager.instance.IsOfferActive();

            
            yield return new WaitForSeconds(0.2f);
            if (activeOffer == 1)
            {
                foreach (GameObject g in ObjectForEnglish)
                {
                    // Only the image matching the offer is activated, and English objects are
                    // matched by exact name.
                    if (g.name == "80sale-txt-img")
                    {
                        g.SetActive(true);
                    }
                }
            }
            else
            {
                foreach (GameObject g in ObjectForEnglish)
                {
                    if (g.name == "40sale-txt-img")
                    {
                        g.SetActive(true);
                    }
                }
            }
        }
        else
        {
            foreach (GameObject g in ObjectForEnglish)
            {
                g.SetActive(false);
            }

            foreach (GameObject g in objectForOther)
            {
                g.SetActive(true);
            }

            int activeOffer = InAppoffersManager.instance.IsOfferActive();
            yield return new WaitForSeconds(0.2f);
            if (activeOffer == 1)
            {
                foreach (GameObject g in objectForOther)
                {
                    // Every other-locale object whose name contains txt_off must carry a TextMesh
                    // for this assignment to work.
                    if (g.name.Contains("txt_off"))
                    {
                        g.GetComponent<TextMesh>().text = "80%";
                    }
                }
            }
            else
            {
                foreach (GameObject g in objectForOther)
                {
                    if (g.name.Contains("txt_off"))
                    {
                        g.GetComponent<TextMesh>().text = "40%";
                    }
                }
            }
        }
    }

    void OnLanguageChanged(LocaleManager.Locales obj)
    {
        StartCoroutine("CallLanguageChanged");
    }
    
    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLanguageChanged;
    }

}
