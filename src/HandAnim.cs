/*
 * Plays a looping tutorial gesture. StartHandAnim stores the hand, both blocks and the offsets,
 * then starts the drag step. The drag step shows the pressed sprite, places the hand at block1
 * plus the offset and tweens it to block2. The release step shows the raised sprite and shifts the
 * hand by the release offset. Each step names the other as its iTween completion message, and each
 * does nothing once the hand is null.
 */
using UnityEngine;
using System.Collections;

public class HandAnim : MonoBehaviour {

	private GameObject hand;
	private float xValue,yValue;
	private float releaseX,releaseY;
	private Transform block1;
	private Transform block2;
	
	public void StartHandAnim(Transform block1, Transform block2, GameObject hand, float xValue = 0, float yValue = 0, float releaseX = 0, float releaseY = 0){
		this.hand = hand;
		this.xValue = xValue;
		this.yValue = yValue;
		this.releaseX = releaseX;
		this.releaseY = releaseY;
		this.block1 = block1;
		this.block2 = block2;
		StartCoroutine(handDragAnim());
	}


	private void handReleaseAnim(){
		if(hand!=null){
			hand.GetComponent<tk2dSprite>().SetSprite("Hand_-Up");

			// Moves relative to the current position, so with releaseX 1 the hand ends one unit
			// right of where the drag left it.
			iTween.MoveTo(hand, iTween.Hash(
				"x", hand.transform.localPosition.x + releaseX,
				"y", hand.transform.localPosition.y + releaseY,
				"time", 0.5f,
				"easeType", iTween.EaseType.linear,
				"oncompletetarget",gameObject,
				"oncomplete", "handDragAnim",
				"ignoretimescale",true));
		}
	}

	private IEnumerator handDragAnim(){
		// Multiplying by timeScale keeps the scaled wait near half a real second, matching the
		// tweens that ignore timescale.
		yield return new WaitForSeconds(0.5f * Time.timeScale);
		if(hand!=null)
		{
			hand.GetComponent<tk2dSprite>().SetSprite("Hand_ down");
			hand.transform.localPosition = new Vector3(block1.localPosition.x + xValue ,  block1.localPosition.y + yValue , -8);

			
			iTween.MoveTo(hand, iTween.Hash(
				"x", block2.localPosition.x + xValue,
				"y", block2.localPosition.y + yValue,
				"time", 1.0f,
				"easeType", iTween.EaseType.linear,
				"oncompletetarget",gameObject,
				"oncomplete", "handReleaseAnim",
				"ignoretimescale",true));
		}
	}


}
