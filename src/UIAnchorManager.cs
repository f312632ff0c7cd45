/*
 * Persistent singleton holding the main orthographic camera's view size in world units, for anchor
 * setters to read.
 */
using UnityEngine;

public class UIAnchorManager : MonoBehaviour
{
	public static UIAnchorManager instance;

	[HideInInspector]public float screenHeight = 10;
	[HideInInspector]public float aspectMultiplier = 1.5f;
	[HideInInspector]public float screenWidth = 6.667f;

	public static void CreateInstance () {
		var manager = new GameObject("AnchorManager");
		manager.AddComponent<UIAnchorManager>();
	}

	/// <summary>
	/// The first instance survives scene loads; any later copy destroys its own GameObject.
	/// </summary>
	void Awake () 
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{
		getscreenheightwidth();
	}
	
	/// <summary>
	/// Height is twice orthographicSize and width is height times aspect; a size of 5 at 1920x1080
	/// gives 10 by about 17.78.
	/// </summary>
	public  void getscreenheightwidth(){
		screenHeight = Camera.main.orthographicSize * 2;
		aspectMultiplier = (float)Screen.width / (float)Screen.height;
		screenWidth = screenHeight * aspectMultiplier;
	}
}
