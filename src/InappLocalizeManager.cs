/*
 * Picks which regional purchase-reward XML to load from Resources, and strips store price strings
 * down to numbers. The two enums are parallel: their members share integer values, so a country's
 * position selects the currency at the same position. The lookups read the shared GameController
 * country code, and GetCountryXML lets a saved PlayerPrefs code override it.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Text.RegularExpressions;

public class InappLocalizeManager : MonoBehaviour
{

	public static InappLocalizeManager instance;

	public XDocument InappFile;

	/// <summary>
	/// Values start at 1 and must keep the same order as CurrancyCodesForInapp; for example BR is
	/// 13, which maps to BRL.
	/// </summary>
	public enum CountryCodesForInapp
	{
		IN = 1,
		NG,
		UA,
		TR,
		EG,
		ID,
		RU,
		MY,
		CO,
		SA,
		ZA,
		VN,
		BR,
		MX,
		TH,
		CL,
		PE,
		CN,
	}

	public enum CurrancyCodesForInapp
	{
		INR = 1,
		NGN ,
		UAH ,
		TRY ,
		EGP,
		IDR ,
		RUB ,
		MYR ,
		COP,
		SAR ,
		ZAR ,
		VND ,
		BRL , //brazil
		MXN , //mexico
		THB , //thailand
		CLP , //chile
		PEN , //peru
		CNY
	}

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// True only in the Indian build, when the code is listed, is itself a currency name, or maps
	/// to one; IsDefined compares case-sensitively.
	/// </summary>
	public bool DoSupportInappLocalize()
	{
		if (!Constants.isNonIndianVersion) {
			if (GameController.instance.CountryCode == "IN" || GameController.instance.CountryCode == "VN" || GameController.instance.CountryCode == "CNY" || GameController.instance.CountryCode == "CN") {
				return true;
			}

			if (System.Enum.IsDefined (typeof(CurrancyCodesForInapp), GameController.instance.CountryCode)) {
				return true;
			}

			string currancyCodeForCountryCode =  getCurrancyCodefromCountryCode (GameController.instance.CountryCode);
			return System.Enum.IsDefined (typeof(CurrancyCodesForInapp), currancyCodeForCountryCode);
		}
		return false;
	}

	/// <summary>
	/// A currency name is returned as is, and a known country converts by shared value (MX, 14,
	/// gives MXN). Anything else passes through unchanged.
	/// </summary>
	public string getCurrancyCodefromCountryCode(string CountryCode)
	{
		if (System.Enum.IsDefined (typeof(CurrancyCodesForInapp), CountryCode)) {
			return CountryCode.ToString ();
		}

		if (System.Enum.IsDefined (typeof(CountryCodesForInapp), CountryCode)) {
			int tempCode = (int)System.Enum.Parse (typeof(CountryCodesForInapp), CountryCode);
			return ((CurrancyCodesForInapp)tempCode).ToString ();
		}

		return CountryCode;
	}

	public XDocument GetCountryXML()
	{
		bool shuffledForShowPostPurchaseOffer = false;
		string countryCode = string.Empty;

		if (GameController.instance.CountryCode != string.Empty) {
			countryCode = getCurrancyCodefromCountryCode (GameController.instance.CountryCode);
			shuffledForShowPostPurchaseOffer = true;
		}

		// This is checked second, so a stored detected code wins over the GameController code.
		if (PlayerPrefs.GetString ("inappdetectedCountryCode", string.Empty) != string.Empty) {
			countryCode = PlayerPrefs.GetString ("inappdetectedCountryCode", string.Empty);
			if (countryCode == "in") {
				countryCode = "IN";
			} else if (countryCode == "VN") {
				countryCode = "VND";
			}
			shuffledForShowPostPurchaseOffer = true;
		}

		// A currency such as BRL loads purchaserewardsGoogle_BRL. The default list is used when no
		// code was found, in the non-Indian build, or when nothing matches.
		if (shuffledForShowPostPurchaseOffer && !Constants.isNonIndianVersion)
		{
			if (countryCode.ToUpper() == "IN" || countryCode.ToUpper() == "INR")
			{
				XDocument doc = XDocument.Parse(Resources.Load("Xmls/InApp/purchaserewardsGoogle-Alt-IND").ToString());
				return doc;
			}
			else if (countryCode == "CN" || countryCode == "CNY") {

				XDocument doc = XDocument.Parse (Resources.Load ("Xmls/InApp/purchaserewardsGoogle-Alt").ToString ());
				return doc;			
			}
			else if (countryCode == "VN" || countryCode == "VND")
			{
				XDocument doc = XDocument.Parse (Resources.Load ("Xmls/InApp/purchaserewardsGoogle_VND").ToString ());
				return doc;
			}
			else if (System.Enum.IsDefined (typeof(CurrancyCodesForInapp), countryCode))
			{
				Debug.LogError ("inside " + countryCode);
				XDocument countryXML = XDocument.Parse(Resources.Load ("Xmls/InApp/purchaserewardsGoogle_" + countryCode).ToString ());

				if (countryXML != null) {
					return countryXML;
				}
			}
		}

		return XDocument.Parse(Resources.Load("Xmls/InApp/purchaserewardsGoogle").ToString());
	}

	public string getNumericPriceForInapp (string Price)
	{
		// Removed first because its dot would survive the filter: "Rs.1,299.00" gives "1299.00",
		// not ".1299.00".
		Price = Price.Replace ("Rs.", string.Empty);
		string numericPrice = string.Empty;

		numericPrice =  Regex.Replace (Price, @"[^0-9.]", string.Empty);


		// When no digits or dots remain, as with "Free", the input minus any "Rs." is returned.
		if (numericPrice != string.Empty) {
			return numericPrice;
		}

		return Price;

	}
}
