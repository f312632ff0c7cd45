/*
 * Shows and pays out one daily reward, chosen by RewardDay, from the DailyReward XML resource.
 * Start clears the day manager's popup flag and fills the icon and caption from the matching Day
 * node. Tapping Claim credits coins or lives and saves which day was claimed and when to
 * PlayerPrefs. Each saved value is mirrored to the server store, then the popup closes and a
 * congratulations message appears.
 */
using UnityEngine;
using System.Linq;
using System.Xml.Linq;
using System;

public class s_ClaimReward : MonoBehaviour {

	public int RewardDay;
	
	XElement DayNode;
	
	private Transform thisTransform;

	void Awake()
	{
		// Cached in Awake so that FillDetails, which runs from Start, can look up children under
		// PopupBox.
		thisTransform=transform.FindChild("PopupBox");
	}

	void Start()
	{
		s_DayManager.instance.IsRewardPopUp=0;
		FillDetails();
	}

	private void FillDetails()
	{
		var item = XDocument.Parse(Resources.Load("Xmls/Data_xml/DailyReward").ToString());		
      
		// Takes the first Day element whose numeric id equals RewardDay, or null when none
		// matches.
		DayNode = ((from e in item.Element("Resources").Elements("Day")
                        where int.Parse(e.Attribute("id").Value) == RewardDay
                        select e).FirstOrDefault());
		
		if(DayNode != null)
		{
			// The reward attribute separates its fields with '-': field 0 is the type and field 2
			// the amount. So "coin-x-50" shows the coin icon and a caption starting with 50.
			if(DayNode.Attribute("reward").Value.Split('-')[0].Contains("power"))
			{
			thisTransform.FindChild("img-power-icon-bg").FindChild("img-power").gameObject.SetActive(true);
			}
			else
			{
			thisTransform.FindChild("img-power-icon-bg").FindChild("img-Coin").gameObject.SetActive(true);
			}
			
			thisTransform.FindChild("img-power-name-bg/txt-powername").GetComponent<TextMesh>().text= DayNode.Attribute("reward").Value.Split('-')[2]+" "+DayNode.Attribute("desc").Value;
		}
	}

	void OnEnable(){
		Gesture.onTouchDownE += onShortTap;
		Gesture.onMouse1DownE += onShortTap;
	}
    
    void OnDisable(){
		Gesture.onTouchDownE -= onShortTap;
	    Gesture.onMouse1DownE -= onShortTap;
	}
    
	void onShortTap(Vector2 pos) {
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10, 1<<9);
		if(hit.collider != null){
			if(hit.collider.name == "btn-Claim"){
				if (GameController.instance.isTouchAvailable()) {
					OnButtonClick(hit.collider.transform);
					Invoke("OnClaimClick",GameController.instance.Invokedelay);
				}
			}
		}
	}
	
	void OnClaimClick(){
		
		if(DayNode!=null)
		{
		// Several rewards may be listed, separated by ';', and each is parsed with the same '-'
		// fields.
		string[] rewards=DayNode.Attribute("reward").Value.Split(';');
		
		if(rewards.Length>0)
		{
			foreach( string eachreward in rewards)
			{		
				string rewardName= eachreward.Split('-')[0];
				
				
				if(rewardName == "power")
				{
				}
				else if(rewardName == "coin")
				{
				int coins = int.Parse(eachreward.Split('-')[2]);
				GameController.Coins=GameController.Coins+coins;
				GameController.instance.UpdateGameCurrencyFromConstans(0);
				}
				else if(rewardName == "life")
				{
				int life = int.Parse(eachreward.Split('-')[2]);
				// Lives are capped at full: energy 4 plus a 3-life reward with Full_Energy 5 ends
				// at 5.
				s_Energy.Energy+=life;
				
				if(s_Energy.Energy >= s_Energy.Full_Energy)
				{
						s_Energy.Energy = s_Energy.Full_Energy;
				}
				}
			}
		}
		}
	
		// Stores the claimed day id followed by ";2".
		PlayerPrefs.SetString("RewardCollectedStatus",DayNode.Attribute("id").Value+";2");
		WebCallBack.instance.Set_StoreData("RewardCollectedStatus",PlayerPrefs.GetString("RewardCollectedStatus"));
		
		PlayerPrefs.SetInt("LastRewardShowDay",int.Parse(DayNode.Attribute("id").Value));
		WebCallBack.instance.Set_StoreData("LastRewardShowDay",PlayerPrefs.GetInt("LastRewardShowDay").ToString());
		
		PlayerPrefs.SetString("LastRewardShowDayTime", s_DayManager.instance.GetCurrentDayStartTime());
		WebCallBack.instance.Set_StoreData("LastRewardShowDayTime",PlayerPrefs.GetString("LastRewardShowDayTime"));
		
		GameController.instance.OnCloseButtonPressed(true);
		
		GameController.instance.ShowMessage("txt_congratulations", "txt_UseReward", true);
	}
	
	private void OnButtonClick(Transform tapped_object){
		GameController.instance.DisableTouchForDelay(1);
        GameController.instance.AddButtonTouchEffect(tapped_object ,true);
	}
}
