/*
 * Shows localized text on a TextMesh. Each setter takes a string, either looked up by name among
 * the "string" elements of LocaleManager's XML or passed in directly, and may replace placeholders
 * in it. It then scales the font size and line spacing for the current locale and an optional
 * per-string ScaleFactor, and word-wraps the result to a world-space width. Each setter records a
 * reapplyText closure, or clears it. While the component is enabled, OnLocaleChanged replays that
 * closure, or falls back to SetLocaleTextID with TxtID and TextWrapWidth. Because textFontSize
 * keeps the base size, repeated calls never compound the scaling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocaleText : MonoBehaviour
{
    /// <summary>
    /// Width limit, in world units of the renderer bounds, that WrapText compares each line
    /// against; 0 turns wrapping off.
    /// </summary>
    public float TextWrapWidth = 0;
    public string TxtID = string.Empty;
    /// <summary>
    /// Base font size that every setter scales from; 0 means it has not been captured yet.
    /// </summary>
    private float textFontSize;
    /// <summary>
    /// Line spacing read in Awake, restored for locales other than the four with custom spacing.
    /// </summary>
    private float textDefaultSpacing = 1f;
    /// <summary>
    /// True only while CallWrapAgain has hidden the renderer; OnDisable uses it to turn the
    /// renderer back on if the wait is cut short.
    /// </summary>
    private bool wrapPending;
    /// <summary>
    /// Replays the most recent setter with its original arguments on a locale change; null makes
    /// OnLocaleChanged use SetLocaleTextID instead.
    /// </summary>
    private Action reapplyText;
    /// <summary>
    /// When false, OnLocaleChanged keeps the current font and material and only rebuilds the text.
    /// </summary>
    public bool DoChangeFontForIndia = true;	// By-default font to be changed while changing the locale.

    void Awake()
    {
        // The ternary keeps a base size that is already set and captures the inspector size
        // otherwise.
        textFontSize = (textFontSize == 0) ? transform.GetComponent<TextMesh>().fontSize : textFontSize;
        textDefaultSpacing = transform.GetComponent<TextMesh>().lineSpacing;
    }

    void OnEnable()
    {
        // Applying the current locale right after subscribing also picks up any locale change made
        // while the component was disabled; if no LocaleManager exists yet, that first refresh is
        // skipped.
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
        if (LocaleManager.instance != null)
        {
            OnLocaleChanged(LocaleManager.instance.currentLocale);
        }
    }

    void OnDisable()
    {
        // Unsubscribing stops locale callbacks from reaching a disabled component.
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
        if (wrapPending)
        {
            wrapPending = false;
            GetComponent<Renderer>().enabled = true;
        }
    }
    
    public void WrapText()
    {
        WrapText(GetComponent<TextMesh>());
    }

    /// <summary>
    /// The width argument is stored only when OverWriteCurrentWrapValue is true; otherwise wrapping
    /// uses the width already in TextWrapWidth.
    /// </summary>
    public void WrapText(float _textWrapWidth, bool OverWriteCurrentWrapValue = false)
    {
        if (OverWriteCurrentWrapValue)
            TextWrapWidth = _textWrapWidth;

        WrapText(GetComponent<TextMesh>());
    }


    /// <summary>
    /// Greedy word wrap: the text is split on spaces, and the current line grows one word at a
    /// time, measured after each word. A word that pushes the line past TextWrapWidth starts a new
    /// line. For "aa bb cc" where two words fit, "aa bb " fits and "aa bb cc " does not, so the
    /// text becomes "aa bb \ncc". Text with a single word, or a width of 0, is left unchanged.
    /// </summary>
    public void WrapText(TextMesh txtMesh)
    {
        if (TextWrapWidth != 0)
        {
            Transform refTransform = txtMesh.transform;
            string[] words = txtMesh.text.ToString().Split(" "[0]);
            string Tempstr = string.Empty;
            string TempstrWord = string.Empty;
            if (words.Length > 1)
            {
                for (int i = 0; i < words.Length; ++i)
                {
                    TempstrWord = TempstrWord + words[i] + " ";
                    // The candidate line must be on the mesh so that the renderer bounds measure
                    // it.
                    txtMesh.text = TempstrWord;
                    Quaternion refRot = refTransform.rotation;

                    // With the rotation briefly set to identity, the world-space bounds measure
                    // the text's own width rather than the width of a rotated box.
                    refTransform.rotation = Quaternion.identity;
                    float txtX = txtMesh.GetComponent<Renderer>().bounds.size.x;
                    refTransform.rotation = refRot;

                    if (txtX > TextWrapWidth)
                    {
                        // The overflowing word starts the next candidate line, so the next
                        // measurement covers only the new line.
                        TempstrWord = words[i] + " ";
                        // A first word that is already too wide is kept without a leading newline.
                        if (Tempstr != string.Empty)
                        {
                            Tempstr = Tempstr + "\n" + words[i] + " ";
                        }
                        else
                        {
                            Tempstr = Tempstr + words[i] + " ";
                        }
                    }
                    else
                    {
                        Tempstr = Tempstr + words[i] + " ";
                    }
                }
                // Trim drops the trailing space added after the last word.
                txtMesh.text = Tempstr.Trim();
            }
        }
    }

    /// <summary>
    /// Returns the value of the first "string" element whose name attribute matches. It returns
    /// null for an empty id, for an id with no match, and for an entry with an empty value.
    /// </summary>
    public string GetLocaleString(string _txtID)
    {
        if (_txtID != string.Empty)
        {
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == _txtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                return localeText.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Clearing reapplyText means a locale change comes back here with the same TxtID and width.
    /// The mesh is blanked first, so an empty id or a missing entry leaves it empty.
    /// </summary>
    public void SetLocaleTextID(string _txtID, float _textWrapWidth = 0)
    {
        reapplyText = null;
        TxtID = _txtID;
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        if (TxtID != string.Empty)
        {
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();
            
            if (localeText != null && localeText.Value != string.Empty)
            {
                textMesh.text = localeText.Value;

                textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
                // The base size is scaled by currentLocaleScale as a percentage; a base of 40 with
                // a scale of 110 gives 44.
                textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

                // For these four locales, line spacing becomes currentLocaleSpacing / 100 (120
                // gives 1.2); every other locale gets the spacing captured in Awake.
                if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
                    LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
                {
                    textMesh.lineSpacing = 1;
                    textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
                }
                else
                {
                    textMesh.lineSpacing = textDefaultSpacing;
                }
                // Parsing with the invariant culture reads "0.9" the same way whatever the device
                // culture; a factor of 0.9 turns size 44 into RoundToInt(39.6) = 40.
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);

                TextWrapWidth = _textWrapWidth;
                WrapText(textMesh);

                // StartCoroutine cannot run on an inactive GameObject, so the delayed rewrap is
                // only scheduled while the object is active.
                if (_textWrapWidth != 0 && transform.gameObject.activeSelf)
                    StartCoroutine("CallWrapAgain", _textWrapWidth);
            }
        }
    }


    /// <summary>
    /// Runs only if the renderer is visible. It hides the renderer, waits 0.4 s of real time,
    /// adjusts the width for landscape, then shows the renderer again. If the renderer was already
    /// hidden, nothing changes, including TextWrapWidth.
    /// </summary>
    IEnumerator CallWrapAgain(float _textWrapWidth = 0)
    {
        TextMesh txtMesh = GetComponent<TextMesh>();

        if (txtMesh.GetComponent<Renderer>().enabled)
        {
            txtMesh.GetComponent<Renderer>().enabled = false;
            wrapPending = true;
            // Real time is used so the wait does not depend on Time.timeScale; each yield waits
            // one frame.
            float pauseTime = Time.realtimeSinceStartup + 0.4f;

            while (Time.realtimeSinceStartup < pauseTime)
                yield return 0;

            // In LandscapeLeft, for objects whose root is not named "Controllers" and carries
            // OrientaionScaleChanges, the width is scaled by LandscapeScale.x / OrigionalScale.x.
            if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft && transform.root.name != "Controllers" &&
                transform.root.GetComponent<OrientaionScaleChanges>() != null)
            {
                float origionalXScale = transform.root.GetComponent<OrientaionScaleChanges>().OrigionalScale.x;
                float xscale = transform.root.GetComponent<OrientaionScaleChanges>().LandscapeScale.x;
                float new_wrapValue = xscale * _textWrapWidth / origionalXScale;
                if (new_wrapValue != 0)
                {
                    // With OrigionalScale.x 1, LandscapeScale.x 0.8 and width 5, the new value is
                    // 4; since 4.5 < 5 the width becomes 4.5. If the new value plus 0.5 is not
                    // below the old width, the new value is used as is.
                    if (new_wrapValue + 0.5f < _textWrapWidth)
                        _textWrapWidth = new_wrapValue + 0.5f;
                    else
                        _textWrapWidth = new_wrapValue;
                }
            }

            TextWrapWidth = _textWrapWidth;
            txtMesh.GetComponent<Renderer>().enabled = true;
            wrapPending = false;

            // Rewraps only text that has no line break yet; text the first pass already broke
            // keeps its lines.
            if (!txtMesh.text.Contains("\n"))
            {
                WrapText(txtMesh);
            }
        }
    }


    /// <summary>
    /// Replaces every occurrence of _replaceKey in the looked-up string. Unlike SetLocaleTextID, it
    /// schedules no delayed rewrap.
    /// </summary>
    public void SetLocaleFormattedTextID(string _txtID, string _replaceKey, string _replaceValue, float _textWrapWidth = 0)
    {
        reapplyText = () => SetLocaleFormattedTextID(_txtID, _replaceKey, _replaceValue, _textWrapWidth);
        TxtID = _txtID;
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        if (TxtID != string.Empty)
        {
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                string tempStr = localeText.Value;
                if (tempStr.Contains(_replaceKey))
                {
                    tempStr = tempStr.Replace(_replaceKey, _replaceValue);
                }
                textMesh.text = tempStr;

                textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
                textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

                if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
                    LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
                {
                    textMesh.lineSpacing = 1;
                    textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
                }
                else
                {
                    textMesh.lineSpacing = textDefaultSpacing;
                }
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);

                TextWrapWidth = _textWrapWidth;
                WrapText(textMesh);
            }
        }
    }

    /// <summary>
    /// Never assigns TextWrapWidth, so it wraps with whatever width is currently stored.
    /// </summary>
    public void SetLocaleFormattedTextID_DefaultWrap(string _txtID, string _replaceKey, string _replaceValue)
    {
        reapplyText = () => SetLocaleFormattedTextID_DefaultWrap(_txtID, _replaceKey, _replaceValue);
        TxtID = _txtID;
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        if (TxtID != string.Empty)
        {
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                string tempStr = localeText.Value;
                if (tempStr.Contains(_replaceKey))
                {
                    tempStr = tempStr.Replace(_replaceKey, _replaceValue);
                }
                textMesh.text = tempStr;

                textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
                textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

                if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
                    LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
                {
                    textMesh.lineSpacing = 1;
                    textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
                }
                else
                {
                    textMesh.lineSpacing = textDefaultSpacing;
                }
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);

                WrapText(textMesh);
            }
        }
    }


    /// <summary>
    /// Replacements run in list order, so a later key can also match text that an earlier value
    /// inserted.
    /// </summary>
    public void SetLocaleFormattedTextID(string _txtID, List<TextFormation> _textformation, float _textWrapWidth = 0)
    {
        reapplyText = () => SetLocaleFormattedTextID(_txtID, _textformation, _textWrapWidth);
        TxtID = _txtID;
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        if (TxtID != string.Empty)
        {
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                string tempStr = localeText.Value;

                foreach (TextFormation tf in _textformation)
                {
                    if (tempStr.Contains(tf.Key))
                    {
                        tempStr = tempStr.Replace(tf.Key, tf.Value);
                    }
                }

                textMesh.text = tempStr;

                textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
                textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

                if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
                    LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
                {
                    textMesh.lineSpacing = 1;
                    textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
                }
                else
                {
                    textMesh.lineSpacing = textDefaultSpacing;
                }
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);
                TextWrapWidth = _textWrapWidth;

                WrapText(textMesh);

            }
        }
    }


    /// <summary>
    /// Shows the given string directly; _txtID only sets TxtID and supplies the ScaleFactor. With a
    /// non-empty id, reapplyText is null, so a locale change loads the entry for that id in place
    /// of this string. Without an id, the same literal string is replayed.
    /// </summary>
    public void SetLocaleString(string _localeString, string _txtID = "", float _textWrapWidth = 0)
    {
        reapplyText = _txtID.Length > 0 ? (Action)null : () => SetLocaleString(_localeString, _txtID, _textWrapWidth);
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        textMesh.text = _localeString;

        textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
        textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
            LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
        {
            textMesh.lineSpacing = 1;
            textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
        }
        else
        {
            textMesh.lineSpacing = textDefaultSpacing;
        }

        if (_txtID.Length > 0)
        {
            TxtID = _txtID;
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                // ScaleFactor is applied only when an id is given and its entry exists with a
                // non-empty value.
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);
            }
        }
        TextWrapWidth = _textWrapWidth;
        WrapText(textMesh);
    }

    /// <summary>
    /// The closure replays the same literal string even when an id is given, so a locale change
    /// keeps this text and only recomputes its sizing.
    /// </summary>
    public void SetLocaleFormattedString(string _localeString, string _replaceKey, string _replaceValue, string _txtID = "", float _textWrapWidth = 0)
    {
        reapplyText = () => SetLocaleFormattedString(_localeString, _replaceKey, _replaceValue, _txtID, _textWrapWidth);
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        string tempStr = _localeString;
        if (tempStr.Contains(_replaceKey))
        {
            tempStr = tempStr.Replace(_replaceKey, _replaceValue);
        }
        textMesh.text = tempStr;

        textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
        textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
            LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
        {
            textMesh.lineSpacing = 1;
            textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
        }
        else
        {
            textMesh.lineSpacing = textDefaultSpacing;
        }

        if (_txtID.Length > 0)
        {
            TxtID = _txtID;
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);
            }
        }
        TextWrapWidth = _textWrapWidth;
        WrapText(textMesh);
    }

    /// <summary>
    /// Same as the key/value overload, but replaces each TextFormation key in list order.
    /// </summary>
    public void SetLocaleFormattedString(string _localeString, List<TextFormation> _textformation, string _txtID = "", float _textWrapWidth = 0)
    {
        reapplyText = () => SetLocaleFormattedString(_localeString, _textformation, _txtID, _textWrapWidth);
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;

        string tempStr = _localeString;

        foreach (TextFormation tf in _textformation)
        {
            if (tempStr.Contains(tf.Key))
            {
                tempStr = tempStr.Replace(tf.Key, tf.Value);
            }
        }

        textMesh.text = tempStr;

        textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
        textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);

        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
            LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
        {
            textMesh.lineSpacing = 1;
            textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
        }
        else
        {
            textMesh.lineSpacing = textDefaultSpacing;
        }

        if (_txtID.Length > 0)
        {
            TxtID = _txtID;
            XElement localeText = LocaleManager.instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == TxtID).FirstOrDefault();

            if (localeText != null && localeText.Value != string.Empty)
            {
                float scaleFactor = float.Parse(localeText.Attribute("ScaleFactor").Value, CultureInfo.InvariantCulture);
                textMesh.fontSize = Mathf.RoundToInt(textMesh.fontSize * scaleFactor);
            }
        }
        TextWrapWidth = _textWrapWidth;
        WrapText(textMesh);
    }


    /// <summary>
    /// Applies no ScaleFactor and keeps the current TextWrapWidth.
    /// </summary>
    public void SetLocaleStringWithWrap(string _localeString)
    {
        reapplyText = () => SetLocaleStringWithWrap(_localeString);
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = string.Empty;
        textMesh.text = _localeString;

        textFontSize = (textFontSize == 0) ? textMesh.fontSize : textFontSize;
        textMesh.fontSize = (int)(textFontSize * (int)LocaleManager.instance.currentLocaleScale / 100);
        if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN || LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ ||
            LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH)
        {
            textMesh.lineSpacing = 1;
            textMesh.lineSpacing = (textMesh.lineSpacing * (int)LocaleManager.instance.currentLocaleSpacing) / 100f;
        }
        else
        {
            textMesh.lineSpacing = textDefaultSpacing;
        }

        WrapText(textMesh);
    }

    // Change translated text and font on language change.
    private void OnLocaleChanged(LocaleManager.Locales obj)
    {
        // The font and material are reassigned only when the font differs, and the material is
        // taken from the new font so that it matches that font's glyph texture.
        if (DoChangeFontForIndia && GetComponent<TextMesh>().font != LocaleManager.instance.CurrentFont)
        {
            GetComponent<TextMesh>().font = LocaleManager.instance.CurrentFont;
            GetComponent<MeshRenderer>().material = LocaleManager.instance.CurrentFont.material;
        }

        // Replays the last setter so that any placeholders, ids and widths are rebuilt in the new
        // locale.
        if (reapplyText != null)
            reapplyText();
        else
            SetLocaleTextID(TxtID, TextWrapWidth);
    }
}
