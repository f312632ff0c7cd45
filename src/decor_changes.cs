/*
 * Runs once in Awake, reading the regional-language flag and the stored left image from shared
 * singletons, which must already exist by then.
 */
using UnityEngine;

public class decor_changes : MonoBehaviour 
{
	public SpriteRenderer right_side;
	public SpriteRenderer left_Side;

	public decor_changes()
	{
	}

	void Awake () 
	{
		if(right_side != null)
			right_side.gameObject.SetActive(false);
		
		if(left_Side != null)
		{
			if(!Constants.instance.isRegionalLanugageEnabled)
			{
				// A null stored sprite keeps whatever image the renderer already has.
				if(GameDataManager.instance.decore_left != null)
					left_Side.sprite = GameDataManager.instance.decore_left;
				
				left_Side.transform.eulerAngles = Vector3.zero;
				left_Side.transform.localPosition = new Vector3(-2,left_Side.transform.localPosition.y,left_Side.transform.localPosition.z);
				left_Side.gameObject.SetActive(true);
			}
			else 
				left_Side.gameObject.SetActive(false);
		}
	}
}
