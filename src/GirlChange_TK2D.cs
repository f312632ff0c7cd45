/*
 * Awake records the sprite's current name. On each enable, if the Constants flag is set, the
 * sprite switches to the named alternate, or back to the recorded one when that name is null or
 * empty.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class GirlChange_TK2D : MonoBehaviour {

	[HideInInspector]
	public string mainSprite_name;
	public string SpriteToChange_name;
	
	void Awake(){
		mainSprite_name = GetComponent<tk2dSprite>().CurrentSprite.name;
	}
	
	void OnEnable(){
		ChangeImage();
	}
	
	void ChangeImage()
	{
		if(Constants.instance != null && Constants.instance.doChangeGirlImage)
		{
			if(SpriteToChange_name!=null && SpriteToChange_name!=string.Empty){
			    GetComponent<tk2dSprite>().SetSprite(SpriteToChange_name);
			}
			else {
			   GetComponent<tk2dSprite>().SetSprite(mainSprite_name);
			}
		}
	}
}
