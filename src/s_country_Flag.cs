/*
 * Keeps FlagObject's sprite in step with the locale. It listens to LocaleManager's change event
 * while enabled and applies the current locale at once on enable. With regional languages on, EN
 * shows ENG and other locales show their own name, and the first child stays visible only for GUJ,
 * HIN, MTH and PAN. With them off, the first child is hidden and HIN shows IND.
 */
using UnityEngine;

public class s_country_Flag : MonoBehaviour {

	public tk2dSprite FlagObject;

    void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
        // Called directly so the flag is correct before any change event fires.
        OnLocaleChanged(LocaleManager.instance.currentLocale);
    }
    
    private void OnLocaleChanged(LocaleManager.Locales obj)
    {
        if (Constants.instance.isRegionalLanugageEnabled)
        {
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }

            if (obj == LocaleManager.Locales.EN)
            {
                FlagObject.SetSprite("ENG");
            }
            else
            {
                // Skips SetSprite when the sprite already has the locale's name.
                if (FlagObject.CurrentSprite.name != obj.ToString())
                {
                    FlagObject.SetSprite(obj.ToString());
                }

                // The first child was shown above; it is hidden again unless the manager's current
                // locale is one of these four.
                if (LocaleManager.instance.currentLocale != LocaleManager.Locales.GUJ &&
                LocaleManager.instance.currentLocale != LocaleManager.Locales.HIN &&
                LocaleManager.instance.currentLocale != LocaleManager.Locales.MTH &&
                LocaleManager.instance.currentLocale != LocaleManager.Locales.PAN)
                {
                    if (transform.childCount > 0)
                    {
                        transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
            if (FlagObject.CurrentSprite.name != obj.ToString())
            {
                if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN)
                {
                    FlagObject.SetSprite("IND");
                }
                else
                {
                    FlagObject.SetSprite(obj.ToString());
                }
            }
        }
    }

    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }
}
