/*
 * Awake stores the renderer's starting sprite. On each enable, when the Constants flag is set, the
 * renderer shows the alternate sprite or, if none is assigned, the stored one.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GirlChange_sprite : MonoBehaviour {

	[HideInInspector]
	public Sprite mainSprite;
	public Sprite SpriteToChange;
	
	void Awake(){
		mainSprite = GetComponent<SpriteRenderer>().sprite;
	}
	
	void OnEnable(){
		ChangeImage();
	}
	
	void ChangeImage()
	{
		if(Constants.instance!=null && Constants.instance.doChangeGirlImage)
		{
			if(SpriteToChange!=null){
			    GetComponent<SpriteRenderer>().sprite = SpriteToChange;
			}
			else {
			   GetComponent<SpriteRenderer>().sprite = mainSprite;
			}
		}
	}
}
