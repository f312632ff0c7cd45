/*
 * Serializable record pairing a language name and id with the font ChangeLocale switches to when
 * its LocaleId equals a Locales name, such as HIN.
 */
using System;
using UnityEngine;

[System.Serializable]
public class IndianlanguagesDetails
{
    public int id;
    public string LanguageName;
    public string LocaleId;
    public Font LanguageFont;
    
    public IndianlanguagesDetails(int _id,string _LanguageName,string _LocaleId,Font _LanguageFont)

    {
        this.id = _id;
        this.LanguageName = _LanguageName;
        this.LocaleId = _LocaleId;
        this.LanguageFont = _LanguageFont;

    }
}
