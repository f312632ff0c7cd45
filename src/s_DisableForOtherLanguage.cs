/*
 * Turns on the renderers of the listed objects only while the locale is English and turns them off
 * for any other locale, updating whenever the locale changes.
 */
using UnityEngine;

public class s_DisableForOtherLanguage : MonoBehaviour {

    public Transform[] ObjectToDisable;

    void OnEnable() {
	LocaleManager.OnLocaleChangedEvent += OnLocaleChange;
	// Applied at once so the renderers match the current locale as soon as the object is enabled.
	OnLocaleChange(LocaleManager.instance.currentLocale);
    }

    void OnDisable() {
	LocaleManager.OnLocaleChangedEvent -= OnLocaleChange;
    }

    void OnLocaleChange(LocaleManager.Locales obj) {

	if(obj == LocaleManager.Locales.EN) {
	    foreach(Transform item in ObjectToDisable) {
		if(item != null)
		    item.GetComponent<Renderer>().enabled = true;
	    }
	} else {
	    foreach(Transform item in ObjectToDisable) {
		if(item != null)
		    item.GetComponent<Renderer>().enabled = false;
	    }
	}
    }
}
