using UnityEngine;
using System.Globalization;


#if UNITY_EDITOR
#endif

using UnityEngine.UI;

public class s_CoinButton : MonoBehaviour {
	private TextMesh coin_text_TextMesh;
	private UnityEngine.UI.Text coin_text_TEXT;

	void OnEnable(){
		if(transform.FindChild("txt-coins").GetComponent<TextMesh>() != null)
		{
			coin_text_TextMesh = transform.FindChild("txt-coins").GetComponent<TextMesh>();
		}
		else if(transform.FindChild("txt-coins").GetComponent<Text>() != null)
		{
			coin_text_TEXT = transform.FindChild("txt-coins").GetComponent<Text>();
		}
		GameController.OnCurrencyUpdated += OnCurrancyUpdate;
		OnCurrancyUpdate(GameController.Coins);
	}
    
	void Start () 
	{
		OnCurrancyUpdate(GameController.Coins);
	}

	void OnDisable(){
		GameController.OnCurrencyUpdated -= OnCurrancyUpdate;
	}

	void OnCurrancyUpdate(int value){
	
		if(GameController.Coins == 0){
			if(coin_text_TEXT != null){
				coin_text_TEXT.text = "0";
			}
			else{
				coin_text_TextMesh.text = "0";
			}
		}
		else if(coin_text_TEXT != null){
			coin_text_TEXT.text = GameController.Coins.ToString("##,#", CultureInfo.InvariantCulture);
		}
		else{
			coin_text_TextMesh.text = GameController.Coins.ToString("##,#", CultureInfo.InvariantCulture);
		}
	}
}
