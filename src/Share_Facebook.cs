/*
 * Watches touch and left-mouse presses, casts a 2D ray from the main camera, and reacts only when
 * the hit collider is named "btn_fb". A hit plays the button effect, locks touches for 0.6 seconds
 * and runs btnFBShare after 0.5 seconds. Sharing needs internet and a logged-in Facebook user.
 * When the user is not logged in, FBLogin logs them in and calls btnFBShare again on success. A
 * successful post leaves the button disabled, without its glow and at half opacity. When
 * Constants.ISFACEBOOKAVAILABLE is true, Start removes this component.
 */
using UnityEngine;
using Prime31;


public class Share_Facebook : MonoBehaviour {
	
	GameObject LoadingBar;
	
	void Start () {
		if(Constants.ISFACEBOOKAVAILABLE){
			Destroy(this);
		}
	}
	
	# region enable Disable
	void OnEnable () {
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
	}
	
	void OnDisable () {
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
	}
	# endregion
	
	void OnTouchDownEvent( Vector2 pos ){
		
		Ray touchRay = Camera.main.ScreenPointToRay(pos);
		
		// Casts along the camera ray for at most 10 world units, so colliders further away are
		// never hit.
		RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction , 10);
		
		if ( hit.collider!=null && hit.collider.name == "btn_fb" ){
			
			GameController.instance.DisableTouchForDelay(0.6f);	
			GameController.instance.AddButtonTouchEffect(hit.transform,true);
			
			// The 0.5 second delay ends inside the 0.6 second touch lock set above.
			Invoke("btnFBShare",0.5f);	
		}
	}
	
	void StartLoadingIndicator () {
		// Spawns at most one indicator, and parents it here so it is destroyed along with this
		// object.
		if(LoadingBar == null){
			LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Loading",false);
			LoadingBar.transform.position = new Vector3(0,0,-9);
			LoadingBar.transform.parent = transform;
		}
	}
	void StopLoadingIndicator () {
		if(LoadingBar != null){
			Destroy(LoadingBar);
			// Clearing the field lets a later StartLoadingIndicator spawn a fresh indicator.
			LoadingBar=null;
		}
	}
	# region ActionPerform
	void FBLogin(){
		
		Camera.main.GetComponent<FacebookHelper>().Login(delegate(bool IsUserLogedIn){	
			StopLoadingIndicator();
			
			if(IsUserLogedIn){
				btnFBShare();
			}
		});
	}
	
	void btnFBShare(){
		
		if(GameController.instance.isInternetAvailable()) {
			if(FacebookHelper.instance.isUserLoggedIn()) {
				
				string message = "I've just completed level - 1 in Cupcake Glow by LannoLin. Fun Puzzle Game!" ;
				string name = "Level- 1 Completed";
				
				FacebookHelper.instance.PostMessageDialog(Constants.FBSTORELINK, message, "http://www.garteria.com/Balloon_Blitz/Facebook_CommonShare.jpg", name, PostHandler1);
			}else {
				FBLogin();
			}
		}else {
			
		}
		
		
	}
	
	void PostHandler1(bool isresult) {
		StopLoadingIndicator();
		// On a failed post only the indicator stops, so the button stays usable for another try.
		if(isresult) {
			Transform cont = transform.FindChild("Conatainer");
			
			cont.FindChild("btn_fb").GetComponent<Collider>().enabled=false;
			
			Transform btnFBShareChildGlow = cont.FindChild("btn_fb/imgGlow");
			btnFBShareChildGlow.gameObject.SetActive(false);
			
			cont.FindChild("btn_fb").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.5f);
		}
	}
	#endregion
}
