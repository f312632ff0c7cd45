/*
 * Keeps one persistent component that picks, saves and loads the game's locale. init creates a
 * hidden object that survives scene loads; its Awake publishes the static instance, seeds the
 * saved choice from the device language on first launch and calls ChangeLocale. ChangeLocale is
 * the single path that sets the font, saved preference, scale, spacing and XML table, then raises
 * OnLocaleChangedEvent. The SetLocale and WrapText overloads only forward to a LocaleText on the
 * given object, and GetLocaleString reads keys from the loaded table.
 */
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Linq;

using System;
using System.Collections.Generic;

public class LocaleManager : MonoBehaviour
{

    /// <summary>
    /// To get the Device Language by default
    /// </summary>
    public int getSystemLanguage()
    {
        // Maps Unity's system language name to a Locales ordinal by substring checks in order,
        // e.g. German gives 5 (DE). Any unlisted language falls back to 0, which is EN, so AR, TH,
        // HE, MS and the Indian locales are never returned here, and plain SystemLanguage.Chinese,
        // matching neither Chinese branch, also gives 0.
        string CurrentSystemLanguage = Application.systemLanguage.ToString();

        int defaultLanguage = 0;
        if (CurrentSystemLanguage.Contains("Czech"))
        {
            defaultLanguage = (int)(Locales.CS);
        }
        else if (CurrentSystemLanguage.Contains("Danish"))
        {
            defaultLanguage = (int)(Locales.DA);
        }
        else if (CurrentSystemLanguage.Contains("German"))
        {
            defaultLanguage = (int)(Locales.DE);
        }
        else if (CurrentSystemLanguage.Contains("Greek"))
        {
            defaultLanguage = (int)(Locales.EL);
        }
        else if (CurrentSystemLanguage.Contains("English"))
        {
            defaultLanguage = (int)(Locales.EN);
        }
        else if (CurrentSystemLanguage.Contains("Spanish"))
        {
            defaultLanguage = (int)(Locales.ES);
        }
        else if (CurrentSystemLanguage.Contains("Finnish"))
        {
            defaultLanguage = (int)(Locales.FI);
        }
        else if (CurrentSystemLanguage.Contains("French"))
        {
            defaultLanguage = (int)(Locales.FR);
        }
        else if (CurrentSystemLanguage.Contains("Hungarian"))
        {
            defaultLanguage = (int)(Locales.HU);
        }
        else if (CurrentSystemLanguage.Contains("Indonesian"))
        {
            defaultLanguage = (int)(Locales.IN);
        }
        else if (CurrentSystemLanguage.Contains("Italian"))
        {
            defaultLanguage = (int)(Locales.IT);
        }
        else if (CurrentSystemLanguage.Contains("Japanese"))
        {
            defaultLanguage = (int)(Locales.JA);
        }
        else if (CurrentSystemLanguage.Contains("Korean"))
        {
            defaultLanguage = (int)(Locales.KO);
        }
        else if (CurrentSystemLanguage.Contains("Dutch"))
        {
            defaultLanguage = (int)(Locales.NL);
        }
        else if (CurrentSystemLanguage.Contains("Norwegian"))
        {
            defaultLanguage = (int)(Locales.NO);
        }
        else if (CurrentSystemLanguage.Contains("Polish"))
        {
            defaultLanguage = (int)(Locales.PL);
        }
        else if (CurrentSystemLanguage.Contains("Portuguese"))
        {
            defaultLanguage = (int)(Locales.PT);
        }
        else if (CurrentSystemLanguage.Contains("Romanian"))
        {
            defaultLanguage = (int)(Locales.RO);
        }
        else if (CurrentSystemLanguage.Contains("Russian"))
        {
            defaultLanguage = (int)(Locales.RU);
        }
        else if (CurrentSystemLanguage.Contains("Slovak"))
        {
            defaultLanguage = (int)(Locales.SK);
        }
        else if (CurrentSystemLanguage.Contains("Swedish"))
        {
            defaultLanguage = (int)(Locales.SV);
        }
        else if (CurrentSystemLanguage.Contains("Turkish"))
        {
            defaultLanguage = (int)(Locales.TR);
        }
        else if (CurrentSystemLanguage.Contains("Vietnamese"))
        {
            defaultLanguage = (int)(Locales.VI);
        }
        else if (CurrentSystemLanguage.Contains("ChineseSimplified"))
        {
            defaultLanguage = (int)(Locales.ZHsi);
        }
        else if (CurrentSystemLanguage.Contains("ChineseTraditional"))
        {
            defaultLanguage = (int)(Locales.ZHtr);
        }
        else
        {
            defaultLanguage = 0;
        }
        return defaultLanguage;

    }


    /// <summary>
    /// Per-locale scale values looked up by member name in ChangeLocale, so every Locales name must
    /// exist here too or Enum.Parse throws; choosing DE yields 80.
    /// </summary>
    public enum LocaleTextScales
    {
        EN = 100,
        DA = 90,
        NL = 90,
        FI = 80,
        FR = 90,
        DE = 80,
        IT = 80,
        JA = 80,
        KO = 90,
        NO = 100,
        PT = 90,
        RU = 80,
        ZHsi = 90,
        ZHtr = 100,
        ES = 80,
        SV = 90,
        AR = 90,
        CS = 80,
        TH = 100,
        IN = 90,
        VI = 80,
        HU = 80,
        RO = 90,
        SK = 80,
        PL = 80,
        EL = 80,
        TR = 80,
        HE = 100,
        MS = 80,
        HIN = 80,
        MTH = 80,
        GUJ = 85,
        PAN = 85,
        MALM = 85,
        TML = 80,
        TLG = 85,
        BNG = 80,
    }

    /// <summary>
    /// Per-locale spacing values under the same by-name rule; only the Indian locales differ from
    /// 100, e.g. PAN is 70.
    /// </summary>
    public enum LocaleTextSpacing
    {
        EN = 100,
        DA = 100,
        NL = 100,
        FI = 100,
        FR = 100,
        DE = 100,
        IT = 100,
        JA = 100,
        KO = 100,
        NO = 100,
        PT = 100,
        RU = 100,
        ZHsi = 100,
        ZHtr = 100,
        ES = 100,
        SV = 100,
        AR = 100,
        CS = 100,
        TH = 100,
        IN = 100,
        VI = 100,
        HU = 100,
        RO = 100,
        SK = 100,
        PL = 100,
        EL = 100,
        TR = 100,
        HE = 100,
        MS = 100,
        HIN = 75,
        MTH = 80,
        GUJ = 80,
        PAN = 70,
        MALM = 80,
        TML = 85,
        TLG = 75,
        BNG = 80,
    }

    /// <summary>
    /// The ordinal is what PlayerPrefs and getSystemLanguage hold, and the name picks the Strings-
    /// resource and matches the value enums and IndianlanguagesDetails.LocaleId, so reordering or
    /// renaming changes saved choices and lookups.
    /// </summary>
    public enum Locales
    {
        EN,
        DA,
        NL,
        FI,
        FR,
        DE,
        IT,
        JA,
        KO,
        NO,
        PT,
        RU,
        ZHsi,
        ZHtr,
        ES,
        SV,
        AR,
        CS,
        TH,
        IN,
        VI,
        HU,
        RO,
        SK,
        PL,
        EL,
        TR,
        HE,
        MS,
        HIN,
        MTH,
        GUJ,
        PAN,
        MALM,
        TML,
        TLG,
        BNG,

    }

    /// <summary>
    /// Stay at the EN values until ChangeLocale runs, which Awake always does.
    /// </summary>
    public LocaleTextScales currentLocaleScale = LocaleTextScales.EN;
    public LocaleTextSpacing currentLocaleSpacing = LocaleTextSpacing.EN;

    /// <summary>
    /// Set in Awake; GetLocaleString reads its table through this, not through the object it is
    /// called on.
    /// </summary>
    public static LocaleManager instance;

    public XDocument xDocLocale; //XML document with locale strings

    public Locales currentLocale; //Current locale

    /// <summary>
    /// Count of Locales members, 37, set in Awake and used by ChangeToNextLocale as the wrap point.
    /// </summary>
    public int totalLanguage;

    //to store in global locale
    public Font RegularFont;
    /// <summary>
    /// Either RegularFont or the matching Indian font, chosen in ChangeLocale.
    /// </summary>
    public Font CurrentFont;

    /// <summary>
    /// An entry whose LocaleId equals a Locales name supplies that locale's font; FindIndex takes
    /// the first match if names repeat.
    /// </summary>
    [SerializeField]
    public List<IndianlanguagesDetails> IndianLanguageDetails;

    public void ChangeLocale(Locales locale)
    {
        // Matches by the locale's name, e.g. "TML"; no match gives -1 and the regular font.
        int indianLanguageFontindex = IndianLanguageDetails.FindIndex(o => o.LocaleId == locale.ToString());
        if (indianLanguageFontindex != -1)
        {
            CurrentFont = IndianLanguageDetails[indianLanguageFontindex].LanguageFont;
        }
        else
        {
            CurrentFont = RegularFont;
        }
        int localeInt = ((int)(locale));
        // Saves the ordinal locally, then hands the same value as a string to
        // WebCallBack.instance.Set_StoreData under the same key.
        PlayerPrefs.SetInt("LastSelectedLanguage", localeInt);
        WebCallBack.instance.Set_StoreData("LastSelectedLanguage", PlayerPrefs.GetInt("LastSelectedLanguage").ToString());
        currentLocale = (Locales)localeInt;
        // Both parses go by name, so a locale missing from either value enum throws
        // ArgumentException here, before the string table changes.
        currentLocaleScale = (LocaleTextScales)System.Enum.Parse(typeof(LocaleTextScales), locale.ToString());
        currentLocaleSpacing = (LocaleTextSpacing)System.Enum.Parse(typeof(LocaleTextSpacing), locale.ToString());
        // Reads the text asset at Locales/Strings- plus the upper-cased name, e.g. ZHsi reads
        // Locales/Strings-ZHSI; a missing asset makes Resources.Load return null and this line
        // throw.
        xDocLocale = XDocument.Parse(Resources.Load("Locales/Strings-" + locale.ToString().ToUpper()).ToString());

        // Raised last so listeners see the new font, scale, spacing and table.
        if (OnLocaleChangedEvent != null)
        {
            OnLocaleChangedEvent(locale);
        }

    }

    public void ChangeToNextLocale()
    {
        // Steps to the next ordinal and wraps, e.g. BNG at 36 becomes 37, equal to totalLanguage,
        // so EN at 0 is chosen.
        int localeInt = ((int)(this.currentLocale));

        localeInt++;

        if (localeInt >= this.totalLanguage)
        {
            localeInt = 0;
        }

        ChangeLocale((Locales)localeInt);
    }

    public static event Action<Locales> OnLocaleChangedEvent;

    /// <summary>
    /// Guards init so repeated calls create no second LocaleManager object.
    /// </summary>
    public static bool isInitialized = false;

    public static void init()
    {
        if (isInitialized == false)
        {
            // AddComponent runs Awake at once, so instance and the first locale are ready when
            // init returns.
            GameObject localeManager = new GameObject("LocaleManager");
            localeManager.AddComponent<LocaleManager>();
            isInitialized = !isInitialized;
            localeManager.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(localeManager);
        }
    }

    void Awake()
    {
        // Published before ChangeLocale so GetLocaleString and event listeners can reach it during
        // the first load.
        instance = this.GetComponent<LocaleManager>();

        //This will read the launch count when player fresh install
        if (PlayerPrefs.GetInt("launchCount", 0) == 0)
        {
            // On first launch launchCount is 0, so the device language becomes the saved choice;
            // setting launchCount to 1 keeps later launches from overwriting the player's pick.
            PlayerPrefs.SetInt("LastSelectedLanguage", getSystemLanguage());
            PlayerPrefs.SetInt("launchCount", 1);
        }

        // -1 marks no saved value and falls back to EN; normally the key exists because the block
        // above wrote it.
        int selectedLanguage = PlayerPrefs.GetInt("LastSelectedLanguage", -1);
        currentLocale = (Locales)(selectedLanguage == -1 ? 0 : selectedLanguage);

       

        ChangeLocale(currentLocale);
        totalLanguage = System.Enum.GetNames(typeof(Locales)).Length;
    }

    /// <param name="OverWriteCurrentWrapValue"> Overwrite The Current Text Values </param>
    public void WrapText(TextMesh textMesh, float _textWrapSize, bool OverWriteCurrentWrapValue = false)
    {
        WrapText(textMesh.gameObject, _textWrapSize, OverWriteCurrentWrapValue);
    }

    public void WrapText(Transform textObject, float _textWrapSize, bool OverWriteCurrentWrapValue = false)
    {
        WrapText(textObject.gameObject, _textWrapSize, OverWriteCurrentWrapValue);
    }

    public void WrapText(GameObject textObject, float _textWrapSize, bool OverWriteCurrentWrapValue = false)
    {
        // An object without LocaleText is left unchanged with no error; every forwarding method
        // below follows the same rule.
        if (textObject.GetComponent<LocaleText>() != null)
        {
            textObject.GetComponent<LocaleText>().WrapText(_textWrapSize, OverWriteCurrentWrapValue);
        }
    }

    public void SetLocaleTextID(TextMesh textMesh, string _txtID)
    {
        SetLocaleTextID(textMesh.gameObject, _txtID);
    }

    public void SetLocaleTextID(Transform textObject, string _txtID)
    {
        SetLocaleTextID(textObject.gameObject, _txtID);
    }

    public void SetLocaleTextID(GameObject textObject, string _txtID)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            textObject.GetComponent<LocaleText>().SetLocaleTextID(_txtID);
        }
    }

    public void SetLocaleFormattedTextID(TextMesh textMesh, string _txtID, string _replaceKey, string _replaceValue)
    {
        SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _replaceKey, _replaceValue);
    }

    public void SetLocaleFormattedTextID(Transform textObject, string _txtID, string _replaceKey, string _replaceValue)
    {
        SetLocaleFormattedTextID(textObject.gameObject, _txtID, _replaceKey, _replaceValue);
    }

    public void SetLocaleFormattedTextID(GameObject textObject, string _txtID, string _replaceKey, string _replaceValue)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            // Single-placeholder form; the list overloads below pass several TextFormation pairs
            // instead.
            textObject.GetComponent<LocaleText>().SetLocaleFormattedTextID(_txtID, _replaceKey, _replaceValue);
        }
    }

    public void SetLocaleFormattedTextID(TextMesh textMesh, string _txtID, List<TextFormation> _textformation)
    {
        SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _textformation);
    }
    public void SetLocaleFormattedTextID(Transform textObject, string _txtID, List<TextFormation> _textformation)
    {
        SetLocaleFormattedTextID(textObject.gameObject, _txtID, _textformation);
    }
    public void SetLocaleFormattedTextID(GameObject textObject, string _txtID, List<TextFormation> _textformation)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            textObject.GetComponent<LocaleText>().SetLocaleFormattedTextID(_txtID, _textformation);
        }
    }

    public void SetLocaleString(TextMesh textMesh, string _localeString)
    {
        SetLocaleString(textMesh.gameObject, _localeString);
    }

    public void SetLocaleString(Transform textObject, string _localeString)
    {
        SetLocaleString(textObject.gameObject, _localeString);
    }

    public void SetLocaleString(GameObject textObject, string _localeString)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            // Passes string.Empty as the last argument, as the formatted string setters below also
            // do.
            textObject.GetComponent<LocaleText>().SetLocaleString(_localeString, string.Empty);
        }
    }

    public void SetLocaleFormattedString(TextMesh textMesh, string _localeString, string _replaceKey, string _replaceValue)
    {
        SetLocaleFormattedString(textMesh.gameObject, _localeString, _replaceKey, _replaceValue);
    }

    public void SetLocaleFormattedString(Transform textObject, string _localeString, string _replaceKey, string _replaceValue)
    {
        SetLocaleFormattedString(textObject.gameObject, _localeString, _replaceKey, _replaceValue);
    }

    public void SetLocaleFormattedString(GameObject textObject, string _localeString, string _replaceKey, string _replaceValue)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            textObject.GetComponent<LocaleText>().SetLocaleFormattedString(_localeString, _replaceKey, _replaceValue, string.Empty);
        }
    }

    public void SetLocaleFormattedString(TextMesh textMesh, string _localeString, List<TextFormation> _textformation)
    {
        SetLocaleFormattedString(textMesh.gameObject, _localeString, _textformation);
    }

    public void SetLocaleFormattedString(Transform textObject, string _localeString, List<TextFormation> _textformation)
    {
        SetLocaleFormattedString(textObject.gameObject, _localeString, _textformation);
    }

    public void SetLocaleFormattedString(GameObject textObject, string _localeString, List<TextFormation> _textformation)
    {
        if (textObject.GetComponent<LocaleText>() != null)
        {
            textObject.GetComponent<LocaleText>().SetLocaleFormattedString(_localeString, _textformation, string.Empty);
        }
    }

    /// <summary>
    /// Get the xml value by Key
    /// </summary>
    public string GetLocaleString(string _txtID)
    {
        // An empty id returns null without searching; a null id passes this check but matches no
        // name.
        if (_txtID != string.Empty)
        {
            // Scans the <string> elements of the static instance's table for the first whose name
            // attribute equals the id; an element without a name attribute makes .Value throw when
            // reached.
            XElement localeText = (from txt in instance.xDocLocale.Descendants("string")
                                   where txt.Attribute("name").Value == _txtID
                                   select txt).FirstOrDefault();
            // A missing entry and an empty one both return null.
            if ((localeText != null) && (localeText.Value != string.Empty))
            {
                return localeText.Value;
            }
        }
        return null;
    }

    public string WrapBySpace(string comparingText, int placeToBreakLine = 1)
    {
        // Splits on single spaces and rebuilds the text, putting a newline instead of a space
        // before the word at index placeToBreakLine: "Roll the dice now" with 2 gives "Roll the"
        // and "dice now" on two lines. An index below 1 or past the last word adds no newline, and
        // repeated spaces survive as empty words.
        string[] words = comparingText.Split(' ');
        comparingText = words[0];
        for (int i = 1; i < words.Length; i++)
        {
            if (i == placeToBreakLine)
            {
                comparingText = comparingText + "\n" + words[i];
            }
            else { comparingText = comparingText + " " + words[i]; }
        }
        return comparingText;
    }
}

/// <summary>
/// One Key/Value pair; lists of these feed the list forms of SetLocaleFormattedTextID and
/// SetLocaleFormattedString.
/// </summary>
public class TextFormation
{
    public string Key { get; set; }
    public string Value { get; set; }

    public TextFormation(string _Key, string _Value)
    {
        this.Key = _Key;
        this.Value = _Value;
    }
}
