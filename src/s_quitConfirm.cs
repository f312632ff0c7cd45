using UnityEngine;
using System.Collections;

public class s_quitConfirm : MonoBehaviour 
{
  	public LayerMask uiLayer;
    Transform thisTransform;

    public bool IsRetryCalled = false;
    void Awake()
    {
      
        thisTransform = transform.FindChild("PopupBox");
       
    }
  
   
    void  OnEnable()
    { 
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;



        GameController.instance.isGamePaused = true;
    }
    void  OnDisable()
    {
        Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
            Gesture.onTouchDownE -= OnTouchDownEvent;
            Gesture.onMouse1DownE -= OnTouchDownEvent;

        GameController.instance.isGamePaused = false;
        GameController.instance.DisableTouchForDelay(0.6f);
        OrientationDetector.instance.UnlockOrientation(true);
    }
    IEnumerator Start()
    {
        
        float pauseTime = Time.realtimeSinceStartup + 1.5f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        GameController.instance.EnableTouch();
       
    }
    void OnTouchDownEvent(Vector2 pos)
    {
        Ray touchPos = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D checkIfAnyClicked = Physics2D.Raycast(touchPos.origin, touchPos.direction, 10, uiLayer.value);
        if (checkIfAnyClicked.collider)
        {
            if (checkIfAnyClicked.collider.name == "btn-yes")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GetComponent<WindowTransition>().doAddRemoveTransition = false;
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(checkIfAnyClicked.transform,true);
                    StartCoroutine(OnYesButtonGame());
                }
            }
            else if (checkIfAnyClicked.collider.name == "btn-no")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouch();
                    GameController.instance.AddButtonTouchEffect(checkIfAnyClicked.transform, true);
                    StartCoroutine("OnNoButtonPressed");
                }
            }
        }        
    }
    IEnumerator OnYesButtonGame()
    {
        float pauseTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        if (IsRetryCalled)
        {
            StartCoroutine("DoReplayGame");
        }
        else
        {
            DoExitFromGame();
        }
        SetServerUserTime();
    }

    private void SetServerUserTime()
    {
        if (!s_episodeScreen.IsSpecialMode)
        {
            int LevelNo = int.Parse(Constants.LevelNo);
            int userIndex = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex(f => f.id == FacebookHelper.instance.MeId && f.level == LevelNo);
            if (userIndex > -1 && FacebookHelper.instance.lstPlayingFriendLevelData[userIndex].score < 1)
            {
                ServerDataManager.instance.UpdateUserCurrentTime(LevelNo);
            }
        }
    }

    IEnumerator DoReplayGame()
    {
        
        bool NoLeftEnergy = false;
#if !No_Energy
        if (int.Parse(Constants.LevelNo) >= 1)
        {
            if (s_Energy.Energy < s_Energy.EnergyDecuctionSlot)
            {
                NoLeftEnergy = true;
            }
        }
#endif
        if (!NoLeftEnergy)
        {
            CallLoading_indicator();
           
		    yield return new WaitForEndOfFrame();
        }
        else
        {
            GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = false;
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.isGamePlay = false;
            GameController.instance.OnCloseButtonPressed(true);
            
            GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_NoLifeLeft", false));
        }
        
    }

    void CallLoading_indicator()
    {
            GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = false;
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.isGamePlay = false;
            GameController.instance.OnCloseButtonPressed(true);
            Time.timeScale = float.Parse(Constants.GameSpeed, System.Globalization.CultureInfo.InvariantCulture);
            GameObject loading_indicator = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator", false);
            loading_indicator.GetComponent<LoadingIndicator>().LastScreen = string.Empty;
            GameController.instance.PushWindow(loading_indicator);
    }

    void DoExitFromGame()
    {        
        GameController.instance.OnCloseButtonPressed(true);
        GameController.instance.isGamePlay = false;
        GameController.instance.OnCloseButtonPressed(true);
    }
    

    IEnumerator OnNoButtonPressed()
    {
        float pauseTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;
        if (GameController.instance.PeekWindow() != null && GameController.instance.PeekWindow() == this.gameObject)
        {
            GameController.instance.OnCloseButtonPressed(true);
        }
    }
}
