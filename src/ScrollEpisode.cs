/*
 * Keeps two cloud layers moving as the episode list scrolls. Each scroll callback shifts their
 * vertical texture offsets by the distance moved since the last callback, with the two layers
 * moving in opposite directions. Once callbacks stop for 0.1 seconds, LateUpdate resumes a slow
 * drift in the last scroll direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollEpisode : MonoBehaviour
{

    /// <summary>
    /// Static, so every instance shares it; it holds +1 or -1 from the sign of the latest scroll
    /// step and sets the idle drift direction.
    /// </summary>
    public  static float scrollDirection = -1;
    public GameObject ScrollContainer;
    private Vector3 startpos;
    public RectTransform  positionObject;
    public float positionObjectpos;
    [SerializeField]
    public List<MovePositionDetails> objectDetails = new List<MovePositionDetails>();
    private float left_offset, right_offset;
    public Renderer left_Cloud;
    public Renderer right_cloud;
    public Vector2  position;
	float smotthing_factor=1f;
	bool SetPos;
    private float scrollmultipier = 1;

	private bool isScrolling;
	void Awake(){
		position=Vector3.zero; 
		startpos = ScrollContainer.GetComponent<RectTransform> ().anchoredPosition;
		left_offset = left_Cloud.material.mainTextureOffset.y;
		right_offset = right_cloud.material.mainTextureOffset.y;	
	
	}
	public void OnValueChange(Vector2 pos)
    {
		if(!AspectSetterEpisode.isChanged){
        isScrolling = true;
        Vector3 movevector = ScrollContainer.GetComponent<RectTransform>().anchoredPosition;
			// Movement since the previous callback, because startpos is reset to the current
			// position at the end of each call.
			float calcVal = movevector.y - startpos.y;
			if((movevector.y - startpos.y) >= 0){
				scrollDirection = 1;
			}else{
				scrollDirection = -1;
			}
			if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft){
				// With a 40 unit step and a 0.02 s frame, portrait moves the offset by 0.08 and
				// LandscapeLeft by 0.02.
				left_offset -= ((calcVal/4)*Time.deltaTime)/10;
			}else{
				left_offset -= (calcVal * Time.deltaTime) / 10;
			}

			left_offset -= (1.25f*Time.deltaTime)/10*scrollDirection;
        left_Cloud.material.mainTextureOffset = new Vector2(-0.01f, left_offset);
        // The right cloud gets the negated offset so the two layers move in mirror image.
        right_cloud.material.mainTextureOffset = new Vector2(-0.01f, -left_offset);
        
        startpos = ScrollContainer.GetComponent<RectTransform>().anchoredPosition;
        CancelInvoke("OnScrollEnd");
        // Restarting the timer on every callback keeps isScrolling true until 0.1 s passes with no
        // scroll event.
        Invoke("OnScrollEnd", 0.1f);
        positionObject.position = Vector3.zero;
			position = transform.GetChild(0).FindChild("EpisodeContent").GetComponent<RectTransform> ().anchoredPosition;
        }
        
    }
    void OnScrollEnd()
    {
        isScrolling = false;
    }
    void LateUpdate()
    {
        if (!isScrolling)
        {
            // Roughly 0.1 offset units per second while idle.
            left_offset -= Time.deltaTime / 10 * scrollDirection;

            left_Cloud.material.mainTextureOffset = new Vector2(-0.01f, left_offset);
            right_cloud.material.mainTextureOffset = new Vector2(-0.01f, -left_offset);
        }

    }
}
[System.Serializable]
public class MovePositionDetails
{
	public Transform ObjectToMove;
	public float MoveFactor;
	
	public MovePositionDetails() { }
	public MovePositionDetails(Transform _objectToMove, float _moveFactor)
	{
		ObjectToMove = _objectToMove; MoveFactor = _moveFactor;
	}
}
