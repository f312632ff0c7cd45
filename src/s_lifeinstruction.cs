/*
 * Shows the energy instruction popup and closes it when text_Continue is tapped. Disabling the
 * popup marks the instruction as seen by storing 2 locally and through WebCallBack.
 */
using UnityEngine;

public class s_lifeinstruction : MonoBehaviour {
    
    void OnEnable()
    {
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(OnTouchDownEvent);
    }

    void OnDisable()
    {
        // Runs on every disable, so however the popup is closed, the stored value becomes 2.
        PlayerPrefs.SetInt("Energy_Instuction", 2);
        WebCallBack.instance.Set_StoreData("Energy_Instuction", PlayerPrefs.GetInt("Energy_Instuction").ToString());
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(OnTouchDownEvent);
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D h = Physics2D.Raycast(ray.origin, ray.direction, 10f);

        if (h.collider != null)
        {
            if (h.collider.name == "text_Continue" && GameController.instance.isTouchAvailable())
            {
                GameController.instance.AddButtonTouchEffect(h.transform, true);
                GameController.instance.DisableTouchForDelay(0.6f);
                // The close runs at once here rather than after Invokedelay.
                GameController.instance.OnCloseButtonPressed(true);
            }
        }
    }
}
