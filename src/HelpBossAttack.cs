/*
 * Tutorial of the boss's attack, run on the GamePlay root like the other Help* scripts. Stage 1:
 * a help box warns that the boss strikes back after the player's moves; GamePlay aims that first
 * attack at block 5,1 and calls finish1Start2 when it has landed. Stage 2 points at the block the
 * attack changed and asks for the next move; GamePlay calls finish2Start3 on that swipe. Stage 3
 * tells the player to keep hitting the boss; the next swipe calls finish3EndHelp, which ends the
 * tutorial. The help box texts are the locale strings helpBossAttack1 to helpBossAttack3.
 */
using UnityEngine;
using System.Collections;

public class HelpBossAttack : MonoBehaviour 
{
	GameObject helpRoot;
	
	GamePlay ccms;
	
	void Start () 
	{
		ccms = transform.GetComponent<GamePlay>();
		
		if (ccms.helpBossAttackStage == 0)
		{
			ccms.helpBossAttackStage = 1;
		}
		
		helpRoot = new GameObject("HelpBossAttack");
		helpRoot.transform.parent = GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition = new Vector3(0, 0, -0.3f);
		
		StartCoroutine("Start1");
	}
	
	IEnumerator Start1()
	{
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		ShowHelpBox("helpBossAttack1", 2.4f);
		
		ccms.EnableGameInput();
	}
	
	public void finish1Start2()
	{
		StopCoroutine("Start1");
		ClearHelp();
		
		StartCoroutine("Start2");
	}
	
	IEnumerator Start2()
	{
		ccms.DisableGameInput();
		
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		
		Transform block = ccms._BlockList[5][1]._Block;
		
		GameObject hand = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
		hand.transform.parent = helpRoot.transform;
		hand.transform.localPosition = new Vector3(block.localPosition.x + 0.25f, block.localPosition.y + 0.5f, -8);
		hand.transform.eulerAngles = new Vector3(0, 0, 45);
		iTween.MoveBy(hand, iTween.Hash("y", 0.25f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		
		ShowHelpBox("helpBossAttack2", block.position.y - 2.5f);
		
		ccms.EnableGameInput();
	}
	
	public void finish2Start3()
	{
		StopCoroutine("Start2");
		ClearHelp();
		
		StartCoroutine("Start3");
	}
	
	IEnumerator Start3()
	{
		ccms.DisableGameInput();
		
		while (!ccms.canBeSwiped())
		{
			yield return null;
		}
		
		ccms.DisableGameInput();
		
		yield return new WaitForSeconds(1.0f);
		
		ShowHelpBox("helpBossAttack3", 2.4f);
		
		ccms.EnableGameInput();
	}
	
	public void finish3EndHelp()
	{
		StopCoroutine("Start3");
		
		ccms.EnableGameInput();
		
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpBossAttack>());
	}
	
	void ShowHelpBox(string textId, float y)
	{
		GameObject helpDialog = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent = helpRoot.transform;
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(620, 180);
		helpDialog.transform.localPosition = new Vector3(0.08f, y, -7.6f);
		
		TextMesh helpText = helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID(textId, 5f);
		helpText.characterSize = 0.08f;
		helpText.transform.localPosition = new Vector3(0.7f, helpText.transform.localPosition.y, helpText.transform.localPosition.z);
		
		Transform girlObj = helpDialog.transform.FindChild("girl");
		girlObj.localPosition = new Vector3(-2.6f, 0.3f, girlObj.localPosition.z);
	}
	
	void ClearHelp()
	{
		foreach (Transform child in helpRoot.transform) 
		{
			Destroy(child.gameObject);
		}
	}
}
