/*
 * Closes the language-not-supported popup when a touch or right-click is released over a collider
 * whose name contains btn-ok. A touch effect plays first, touch is blocked for 0.7 seconds and the
 * close follows after 0.5 seconds.
 */
using UnityEngine;

public class s_languagesNotSupported : MonoBehaviour {

    float delay = 1.0f;


    void OnEnable()
    {
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    void OnDisable()
    {
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D h = Physics2D.Raycast(ray.origin, ray.direction,10f);

        if (h.collider != null)
        {
            // Contains matches any name holding btn-ok, so names with extra text also close the
            // popup.
            if (h.transform.name.Contains("btn-ok") && GameController.instance.isTouchAvailable())
            {
                onButtonClick(h.transform.gameObject);
                Invoke("OnCloseClick", 0.5f);
            }
        }
    }
   
    void OnCloseClick() 
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    void onButtonClick(GameObject Go) 
    {
        GameController.instance.AddButtonTouchEffect(Go, true);
        GameController.instance.DisableTouchForDelay(0.7f);
    }
}
