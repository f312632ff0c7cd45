/*
 * Keeps one Unity UI Text showing the string for _txtId in the current locale, refreshing it on
 * enable and on every LocaleManager locale change, and optionally swapping in that locale's font.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText_UGUI : MonoBehaviour
{
	public Text txt_comingSoon;

	public string _txtId;
	
	public bool doChangeFontFile = true;

	public LocalizedText_UGUI ()
	{
	
	}

	private void OnEnable ()
	{
		LocaleManager.OnLocaleChangedEvent += OnLocaleChangedEvent;

		// Applies the current locale at once, so the text is right without waiting for a change
		// event.
		OnLocaleChangedEvent (LocaleManager.instance.currentLocale);
	}
	
	public void OnLocaleChangedEvent (LocaleManager.Locales obj)
	{
		if (_txtId != null) {

			if(doChangeFontFile)
			if (txt_comingSoon.font != LocaleManager.instance.CurrentFont) {
				txt_comingSoon.font = LocaleManager.instance.CurrentFont;
				txt_comingSoon.font.material = LocaleManager.instance.CurrentFont.material;
			}

			txt_comingSoon.text = LocaleManager.instance.GetLocaleString (_txtId);
			

		}
	}
	
	private void OnDisable ()
	{
		LocaleManager.OnLocaleChangedEvent -= OnLocaleChangedEvent;

	}
	

}
