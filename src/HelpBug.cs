/*
 * Runs a three-step guided tutorial on the board owned by the GamePlay component on this same
 * GameObject. Each step dims the screen with a semi-transparent overlay, lifts a few cells and
 * their candies forward in z, and puts a mask over them. It also strips the colliders from the
 * cells next to the target pair, so only that pair responds to touch. finish1Start2 and finish2
 * restore what the previous step lifted and blocked, and finish1Start2 and Finish2Start3 start
 * coroutines that wait for ccms.canBeSwiped() before building the next step. All overlay objects
 * live under helpRoot, and in step three a tap on the OK button runs finishThis, which tears
 * everything down and removes this component.
 */
using UnityEngine;

public class HelpBug : MonoBehaviour
{
	/// <summary>
	/// Scratch reference reassigned to whichever cell's block is being lifted, lowered or
	/// unblocked; its value carries no meaning between steps.
	/// </summary>
	private Transform block;
	/// <summary>
	/// Scratch reference to the candy of the cell currently being moved in z.
	/// </summary>
	private Transform candy;
	/// <summary>
	/// Holds only the most recently created mask; earlier masks are reached as children of
	/// helpRoot, not through this field.
	/// </summary>
	private GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object (dim background, masks, hand, dialogs). Deleting its children
	/// ends a step, and destroying it in finishThis removes them all at once.
	/// </summary>
	private GameObject helpRoot;

	/// <summary>
	/// GamePlay on this same GameObject; its _BlockList[i][j] gives each cell's _Block transform
	/// and _Candy.
	/// </summary>
	private GamePlay ccms;
	/// <summary>
	/// First cell of the pair the hand animates between: [4][5] in Start, then [6][2] in Start2.
	/// Start3 reuses the [6][2] value to place a mask, so Start3 depends on Start2 having run.
	/// </summary>
	private Transform block1;
	/// <summary>
	/// Second cell of the hand's pair: [5][5], then [6][3], then [5][4] in Start3.
	/// </summary>
	private Transform block2;
	
	/// <summary>
	/// Used only by OnTouchUpEvent to turn a screen point into a ray.
	/// </summary>
	private Camera boardCam;
	// Use this for initialization
	void Start () 
	{
		// Step one highlights [4][5] and [5][5] as the pair to swap, with [6][5], [7][5] and
		// [5][4] also lifted. The z values order everything in depth: blocks -2, candies -2.5,
		// masks -5.5, dim background -6, dialogs -7.6, hand -8 (the last four in helpRoot's
		// space).
		boardCam=GameObject.Find("Camera-Gameplay").GetComponent<Camera>();
		ccms = transform.GetComponent<GamePlay>();
		helpRoot=new GameObject("HelpBug");
		helpRoot.transform.parent=GamePlayController.instance.GamePlayRoot.transform;
		helpRoot.transform.localPosition=new Vector3(0f,0f,-0.3f);
		
		// Named blackbg so the finish methods can keep it while deleting the other children. Its
		// colour keeps the prefab's RGB with alpha forced to 0.6.
		GameObject lastbgBlack=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		lastbgBlack.name="blackbg";
		lastbgBlack.transform.parent=helpRoot.transform;
		lastbgBlack.AddComponent<BoxCollider2D>();
		SpriteRenderer lastsr=lastbgBlack.GetComponent<SpriteRenderer>();
		lastsr.color=new Color(lastsr.color.r,lastsr.color.g,lastsr.color.b,0.6f);
		lastbgBlack.transform.localPosition=new Vector3(lastbgBlack.transform.localPosition.x,lastbgBlack.transform.localPosition.y,-6f);
		
		// Every highlighted cell follows the same pattern: push the block to -2 and its candy to
		// -2.5, then place a mask at the block's local x,y under helpRoot.
		block1=ccms._BlockList[4][5]._Block;
		block1.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-2f);
		candy=ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		
		// The hand starts 0.25 left of block1, unflipped and rotated 45 degrees; Start2 mirrors
		// this with FlipX and -45 degrees.
		GameObject clickAnimationEffect=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		clickAnimationEffect.transform.parent=helpRoot.transform;
		clickAnimationEffect.transform.localPosition=new Vector3(block1.localPosition.x-0.25f,block1.localPosition.y,-8f);
		clickAnimationEffect.GetComponent<tk2dSprite>().FlipX=false;
		clickAnimationEffect.transform.eulerAngles=new Vector3(0f,0f,45f);

		block2=ccms._BlockList[5][5]._Block;
		block2.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-2f);
		candy=ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);



		block=ccms._BlockList[6][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block=ccms._BlockList[7][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);


		
		block=ccms._BlockList[5][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		
		


		
		
		
		block=ccms._BlockList[6][5]._Block;
		// These are the neighbours of the pair that are not in the pair. For [4][5] they are
		// [3][5], [4][4] and [4][6]; for [5][5] they are [6][5], [5][4] and [5][6]; [7][5] is also
		// blocked. With their colliders gone, only [4][5] and [5][5] can be touched.
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[7][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[5][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[4][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[3][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[4][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[5][6]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());


		GameObject helpDialog=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent=helpRoot.transform;
		helpDialog.transform.localPosition=new Vector3(0.23f,1.5f,-7.6f);
		// Sized by the sliced sprite's dimensions to 580 by 180; Start2 builds the same prefab at
		// 0 by 0.
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions=new Vector2(580,180);
		
		TextMesh helpText=helpDialog.transform.FindChild("HelpText").GetComponent<TextMesh>();
		helpText.gameObject.AddComponent<LocaleText>();
		// The text comes from the locale ID txt_posBugHelp1, set through a LocaleText added at
		// runtime.
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_posBugHelp1",4.5f);

		Transform girlObj=helpDialog.transform.FindChild("girl");
		girlObj.localPosition=new Vector3(-2.51f,0.3f,girlObj.localPosition.z);
		helpText.transform.localPosition=new Vector3(0.5f,helpText.transform.localPosition.y,helpText.transform.localPosition.z);
		helpText.characterSize=0.09f;
		
		// HandAnim is added only here, and Start2 fetches this same instance with GetComponent, so
		// Start must run before Start2.
		gameObject.AddComponent<HandAnim>().StartHandAnim(block1,block2,clickAnimationEffect,0.25f,0f,0.25f,-0.25f);
		
		// Input is enabled for the whole board; the stripped colliders are what limit the player
		// to the highlighted pair.
		ccms.EnableGameInput();
		
		
	}

	/// <summary>
	/// Ends step one: drops the four cells in column 5 back to z 0 and restores six colliders.
	/// [5][4] stays lifted and without a collider until Start2 restores it after the board can be
	/// swiped again.
	/// </summary>
	public void finish1Start2()//将节点还原
	{
		
		// Destroy takes effect at the end of the frame, so enumerating the children while
		// destroying them is fine. Keeping blackbg leaves the screen dimmed until Start2 removes
		// it.
		foreach(Transform child in helpRoot.transform)//销毁文字等不用的节点
		{
			if(child.name!="blackbg")
			{
				Destroy(child.gameObject);
			}
		}

		block=ccms._BlockList[4][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[4][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block=ccms._BlockList[5][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[5][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);



		block=ccms._BlockList[6][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block=ccms._BlockList[7][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[7][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		


		block=ccms._BlockList[6][5]._Block;
		// Restores the colliders removed in Start, except [5][4], each at 0.75 by 0.75.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[7][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[4][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[3][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[4][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[5][6]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);

		// Started by name, so it can also be stopped by the string "Start2".
		StartCoroutine("Start2");
	}
	
	System.Collections.IEnumerator Start2()
	{

		// Polls once per frame. If canBeSwiped never returns true, the coroutine waits
		// indefinitely and step two never appears.
		while(!ccms.canBeSwiped())//等待支持滑动
		 {
			yield return null;
		}


		// Input stays off for the two one-second pauses that bracket the teardown of step one.
		ccms.DisableGameInput();//禁止输入
		yield return new WaitForSeconds(1);//停顿一下
		//将原先移动的squre恢复原状
		block=ccms._BlockList[5][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);

		candy=ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		block=ccms._BlockList[5][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		
		// This time blackbg is removed too; a fresh overlay is built below.
		foreach(Transform child in helpRoot.transform)
		 {
			Destroy(child.gameObject);
		}//销毁提示文字等
		yield return new WaitForSeconds(1);
		ccms.EnableGameInput();//恢复输入
		
	
		// The dialog is kept at zero size and zero border, with all its prefab children removed,
		// so no step-one text carries over.
		GameObject helpDialog=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox1"));
		helpDialog.transform.parent=helpRoot.transform;
		helpDialog.transform.localPosition=new Vector3(0.23f,1.5f,-7.6f);
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions=new Vector2(0,0);
		helpDialog.GetComponent<tk2dSlicedSprite>().SetBorder(0,0,0,0);
		foreach(Transform child in helpDialog.transform)
		 {
			Destroy(child.gameObject);
		}

		
		GameObject lastbgBlack=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		lastbgBlack.name="blackbg";
		lastbgBlack.transform.parent=helpRoot.transform;
		lastbgBlack.AddComponent<BoxCollider2D>();
		SpriteRenderer lastsr=lastbgBlack.GetComponent<SpriteRenderer>();
		lastsr.color=new Color(lastsr.color.r,lastsr.color.g,lastsr.color.b,0.6f);
		lastbgBlack.transform.localPosition=new Vector3(lastbgBlack.transform.localPosition.x,lastbgBlack.transform.localPosition.y,-6f);
		
		// Step two highlights the pair [6][2] and [6][3], with [6][4], [6][5] and [5][4] also
		// lifted.
		block1=ccms._BlockList[6][2]._Block;
		block1.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-2f);
		candy=ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		
		
		GameObject clickAnimationEffect=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Hand"));
		clickAnimationEffect.transform.parent=helpRoot.transform;
		clickAnimationEffect.transform.localPosition=new Vector3(block1.localPosition.x-0.25f,block1.localPosition.y,-8f);
		// The hand is mirrored relative to step one, and its animation offsets below are negated
		// to match.
		clickAnimationEffect.GetComponent<tk2dSprite>().FlipX=true;
		clickAnimationEffect.transform.eulerAngles=new Vector3(0f,0f,-45f);

		block2=ccms._BlockList[6][3]._Block;
		block2.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-2f);
		candy=ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);
		block=ccms._BlockList[6][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block=ccms._BlockList[6][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		block=ccms._BlockList[5][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		candy=ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-5.5f);
		
		//屏蔽交换块
		block=ccms._BlockList[6][4]._Block;
		// Neighbours of [6][2] are [6][1], [5][2] and [7][2]; neighbours of [6][3] are [5][3],
		// [7][3] and [6][4]. [6][5] and [5][4] are also blocked, leaving only the pair touchable.
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[6][5]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[6][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[5][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[7][2]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[5][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[7][3]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		block=ccms._BlockList[5][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		

		// Reuses the HandAnim added in Start.
		gameObject.GetComponent<HandAnim>().StartHandAnim(block1,block2,clickAnimationEffect,-0.25f,0f,-0.25f,-0.25f);
		
		
	}


	/// <summary>
	/// Ends step two: lowers the four row-6 cells to z 0 and restores seven colliders. [5][4]
	/// deliberately stays lifted and blockless, because step three highlights it again.
	/// </summary>
	public void finish2()
	{
		
		foreach(Transform child in helpRoot.transform)//销毁节点
		{
			if(child.name!="blackbg")
			{
				Destroy(child.gameObject);
			}
		}

		block=ccms._BlockList[6][2]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[6][2]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);

		block=ccms._BlockList[6][3]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[6][3]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);

		block=ccms._BlockList[6][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[6][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		
		block=ccms._BlockList[6][5]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		candy=ccms._BlockList[6][5]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		


		block=ccms._BlockList[6][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[6][5]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[6][1]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[5][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[7][2]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[5][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[7][3]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		
	}

	public void Finish2Start3()
	{
		StartCoroutine("Start3");
	}

	System.Collections.IEnumerator Start3()
	{
		// Step three waits for the board to accept swipes, replaces the overlay, and shows a
		// larger HelpBox2 dialog with an OK button.
		while(!ccms.canBeSwiped())
		 {
			yield return null;
		}
		ccms.DisableGameInput();//禁止输入
		foreach(Transform child in helpRoot.transform)//销毁提示背景遮罩
		 {
			Destroy(child.gameObject);
		}
		


		
		

		// Input is re-enabled in the same frame it was disabled, since there is no yield between.
		ccms.EnableGameInput();

		GameObject lastbgBlack=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BlackBg"));
		lastbgBlack.name="blackbg";
		lastbgBlack.transform.parent=helpRoot.transform;
		lastbgBlack.AddComponent<BoxCollider2D>();
		SpriteRenderer lastsr=lastbgBlack.GetComponent<SpriteRenderer>();
		lastsr.color=new Color(lastsr.color.r,lastsr.color.g,lastsr.color.b,0.6f);
		lastbgBlack.transform.localPosition=new Vector3(lastbgBlack.transform.localPosition.x,lastbgBlack.transform.localPosition.y,-6f);
	
		//高亮块
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		// block1 still refers to [6][2] from Start2, so this mask lands over that cell.
		maskBg.transform.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-5.5f);
		

		block2=ccms._BlockList[5][4]._Block;
		block2.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-2f);
		candy=ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		maskBg=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/BgBoxMask"));
		maskBg.transform.parent=helpRoot.transform;
		maskBg.transform.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-5.5f);

		block=ccms._BlockList[5][4]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());

		// The helpBox settings give separate landscape and portrait positions, with the landscape
		// layout at 0.6 scale.
		GameObject helpDialog=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/HelpBox2"));
		helpDialog.transform.parent=helpRoot.transform;
		helpBox helpbox=helpDialog.GetComponent<helpBox>();
		helpbox.OverwriteAniamtions=true;
		helpbox.LandscapeScale=new Vector3(0.6f,0.6f,1f);
		helpbox.UpdatePosition=true;
		helpbox.UpdateToCameraPosition=false;
		helpbox.LandScapePosition=new Vector3(0f,1.3f,-7.6f);
		helpbox.PortraitPosition=new Vector3(0f,2.4f,-7.6f);
		
		// Only LandscapeRight and Portrait set a starting position. Any other orientation leaves
		// the dialog where instantiation and parenting put it.
		if(OrientationDetector.instance.currentOrientation==ScreenOrientation.LandscapeRight)
		{
			helpDialog.transform.localPosition=helpbox.LandScapePosition;
			
		}
		if(OrientationDetector.instance.currentOrientation==ScreenOrientation.Portrait)
		{
			helpDialog.transform.localPosition=helpbox.PortraitPosition;
			
		}
		
		helpDialog.GetComponent<tk2dSlicedSprite>().dimensions=new Vector2(600,600);
		
		Transform txtObj=helpDialog.transform.FindChild("HelpText");
		// The text is moved down to -1.45 and set to font size 28, above the angleHelpPrefeb at -2
		// and the OK button at -2.4.
		txtObj.transform.localPosition=new Vector3(0f,-1.45f,txtObj.transform.localPosition.z);
		TextMesh helpText=txtObj.gameObject.GetComponent<TextMesh>();
		helpText.fontSize=28;
		helpText.gameObject.AddComponent<LocaleText>();
		helpText.gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_posBugHelp3",5.5f);
		
		Transform girl=helpDialog.transform.FindChild("girl");
		girl.gameObject.SetActive(false);
		
		GameObject angleHelpPrefeb=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/angleHelpPrefeb"));
		angleHelpPrefeb.transform.parent=helpDialog.transform;
		angleHelpPrefeb.transform.localPosition=new Vector3(angleHelpPrefeb.transform.localPosition.x,-2f,-0.5f);
		
		GameObject okBtn=(GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/btnPurple"));
		Transform okBtnTxt=okBtn.transform.FindChild("btnTxt");
		okBtnTxt.gameObject.AddComponent<LocaleText>();
		okBtnTxt.GetComponent<LocaleText>().SetLocaleTextID("ok",0f);
		okBtn.transform.parent=helpDialog.transform;
		okBtn.transform.localPosition=new Vector3(0f,-2.4f,-8f);
		// Starts at zero width and height, so the button is invisible until the tweens grow it.
		okBtn.transform.localScale=new Vector3(0f,0f,okBtn.transform.localScale.z);
		
		block2=ccms._BlockList[5][4]._Block;
		block2.localPosition=new Vector3(block2.localPosition.x,block2.localPosition.y,-2f);
		candy=ccms._BlockList[5][4]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		
		// Timeline: this tween holds the scale at 0 for 1s, then EnableOkBtn grows it to 1 over
		// 0.4s (done at 1.4s). At 1.2s okAnim sets 1.1 and starts a looping ping-pong tween toward
		// 1, so the two tweens overlap from 1.2s to 1.4s.
		iTween.ScaleTo(okBtn,iTween.Hash("x",0,"y",0,"time",1f,"ignoretimescale",true,"oncomplete","EnableOkBtn","oncompletetarget",transform.gameObject,"oncompleteparams",okBtn));
		StartCoroutine("okAnim",okBtn);
		
	}

	/// <summary>
	/// Waits 1.2s, then keeps the OK button pulsing between 1.1 and 1 indefinitely, unaffected by
	/// Time.timeScale.
	/// </summary>
	System.Collections.IEnumerator  okAnim(GameObject okBtn)
	{
		yield return new WaitForSeconds(1.2f);
		okBtn.transform.localScale=new Vector3(1.1f,1.1f,okBtn.transform.localScale.z);
		iTween.ScaleTo(okBtn,iTween.Hash("x",1f,"y",1f,"time",1f,"ignoretimescale",true,"looptype",iTween.LoopType.pingPong));
	}

	/// <summary>
	/// Called by name through iTween's oncomplete on this GameObject, so renaming it stops the
	/// button from growing.
	/// </summary>
	void EnableOkBtn(GameObject okBtn)
	{
		iTween.ScaleTo(okBtn,iTween.Hash("x",1,"y",1,"time",0.4f,"ignoretimescale",true));
	}

	/// <summary>
	/// Both touch-up and mouse-button-up events route to the same handler.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	/// <summary>
	/// Also runs when finishThis destroys this component, so the handlers stop firing after the
	/// tutorial ends.
	/// </summary>
	void OnDisable()
	{
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	void OnTouchUpEvent(Vector2 pos)
	{
		// Casts 10 units along the camera ray against layer 8 only (mask 1<<8 = 256). The name
		// check relies on Instantiate's "(Clone)" suffix on btnPurple.
		Ray cursorRay=this.boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit2D=Physics2D.Raycast(cursorRay.origin,cursorRay.direction,10f,1<<8);
		if((hit2D.collider!=null)&&(hit2D.transform.name.Equals("btnPurple(Clone)")))
		{
			if(GameController.instance.isTouchAvailable())
			{
				GameController.instance.AddButtonTouchEffect(hit2D.transform,true);
				// Removing the button's collider means a second tap cannot start finishThis again.
				Destroy(hit2D.transform.GetComponent<BoxCollider2D>());
				
				// GameController's touch lock is set for 1.5s, covering the 1s that finishThis
				// spends in its two waits.
				GameController.instance.DisableTouchForDelay(1.5f);
				StartCoroutine(finishThis());
			}
			
		}
	}

	/// <summary>
	/// Lifts [7][1], lowers [5][4] and blocks [7][1] before asking GamePlay to run
	/// callMoveBugFromHelp. It then waits twice for 0.5s before setting helpBugStage to 5 and
	/// restoring both cells.
	/// </summary>
	System.Collections.IEnumerator finishThis()
	{
		
		block1=ccms._BlockList[7][1]._Block;
		block1.localPosition=new Vector3(block1.localPosition.x,block1.localPosition.y,-2f);
		candy=ccms._BlockList[7][1]._Candy.transform;
		candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);

		block=ccms._BlockList[5][4]._Block;
		// Only the block is lowered here; the candy at [5][4] keeps its -2.5 until the restore
		// below.
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		
		block=ccms._BlockList[7][1]._Block;
		Destroy(block.GetComponent<BoxCollider2D>());
		ccms.callMoveBugFromHelp();
		
		yield return new WaitForSeconds(0.5f);
		block=ccms._BlockList[5][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,-2f);
		// The move may have left this cell without a candy, so it is checked before use; the same
		// guard is applied to [7][1] below.
		if(ccms._BlockList[5][4]._Candy!=null)
		{
			candy=ccms._BlockList[5][4]._Candy.transform;
			candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,-2.5f);
		}

		yield return new WaitForSeconds(0.5f);
		ccms.helpBugStage=5;
		
		// Destroying helpRoot removes the overlay, masks, dialog and OK button together.
		Destroy(helpRoot);
		
		block=ccms._BlockList[7][1]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		if(ccms._BlockList[7][1]._Candy!=null)
		{
			candy=ccms._BlockList[7][1]._Candy.transform;
			candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		}

		block=ccms._BlockList[5][4]._Block;
		block.localPosition=new Vector3(block.localPosition.x,block.localPosition.y,0f);
		if(ccms._BlockList[5][4]._Candy!=null)
		{
			candy=ccms._BlockList[5][4]._Candy.transform;
			candy.localPosition=new Vector3(candy.localPosition.x,candy.localPosition.y,0f);
		}
		
		
		block=ccms._BlockList[7][1]._Block;
		// Both cells get their colliders back at 0.75 by 0.75, undoing the last two blocks still
		// in place.
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		block=ccms._BlockList[5][4]._Block;
		block.gameObject.AddComponent<BoxCollider2D>();
		block.gameObject.GetComponent<BoxCollider2D>().size=new Vector2(0.75f,0.75f);
		ccms.EnableGameInput();
		// Removes this component, which triggers OnDisable and unsubscribes the touch handlers.
		Destroy(transform.GetComponent<HelpBug>());
		
		
	}
	
	


}
