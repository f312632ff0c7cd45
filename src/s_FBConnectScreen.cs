/*
 * Shows a connecting popup during a Facebook login and then replaces it with a result.
 * ConnectingDialogue spawns the popup once and schedules destroyPopup after 15 seconds, which also
 * re-enables touch. LoginStatusDialogue cancels that timeout, waits a second, then shows an error
 * message, a connected popup that closes itself after 3 seconds, or a failed popup pushed onto the
 * window stack.
 */
using UnityEngine;
using System.Collections;

public class s_FBConnectScreen : MonoBehaviour {

    GameObject CurrentFBScreen;
    string screenName;

    public void ConnectingDialogue() {
        if (CurrentFBScreen == null) {
            CurrentFBScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBConnecting", false);
            Invoke("destroyPopup", 15f);
        }
    }

    void destroyPopup() {
        GameController.instance.EnableTouch();
        Destroy(CurrentFBScreen);
    }

    public IEnumerator LoginStatusDialogue(bool isLoggedIn = false, int ErrorCode = 0) {
        CancelInvoke("destroyPopup");
        GameController.instance.DisableTouchForDelay(2f);
        yield return new WaitForSeconds(1f);
        if (ErrorCode == 2) {
            Destroy(CurrentFBScreen);
            CurrentFBScreen = null;
            GameController.instance.ShowMessage(
                "txt_note", "txt_fbloginerror", false );
        } else if (CurrentFBScreen != null) {
            Destroy(CurrentFBScreen);
            yield return new WaitForSeconds(0.2f);
            if (isLoggedIn) {
                CurrentFBScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBConnected", false);
                Invoke("OnClosePressed", 3f);
                screenName = CurrentFBScreen.name;
            }
            else {
                CurrentFBScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBConnectFailed", false);
                GameController.instance.PushWindow(CurrentFBScreen);
                CurrentFBScreen = null;
            }
        }
    }
    
    void OnClosePressed() {
        if (CurrentFBScreen && screenName == CurrentFBScreen.name) {
            Destroy(CurrentFBScreen);
            CurrentFBScreen = null;
        }
    }
}
