/*
 * The "new version available" popup (p_GameUpdate) that GameUpdateManager opens. "btn-update"
 * opens the game's store page; "btn-close" closes the popup. A forced update (isForceUpdate) hides
 * the close button and stays open, and the back button never closes this popup (GameController
 * passes over a window named p_GameUpdate).
 */
using UnityEngine;

public class s_GameUpdate : MonoBehaviour
{
	public bool isForceUpdate;

	void Awake()
	{
		name = name.Replace("(Clone)", string.Empty);
	}

	void Start()
	{
		Transform closeButton = transform.FindChild("PopupBox/btn-close");
		if (closeButton != null)
			closeButton.gameObject.SetActive(!isForceUpdate);
	}

	void OnEnable()
	{
		Gesture.onTouchDownE += OnTouchDown;
		Gesture.onMouse1DownE += OnTouchDown;
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= OnTouchDown;
		Gesture.onMouse1DownE -= OnTouchDown;
	}

	void OnTouchDown(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 9);
		if (hit.collider == null || !GameController.instance.isTouchAvailable())
			return;

		if (hit.transform.name == "btn-update")
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("OnUpdateClick", GameController.instance.Invokedelay);
		}
		else if (hit.transform.name == "btn-close" && !isForceUpdate)
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("ClosePopup", GameController.instance.Invokedelay);
		}
	}

	void OnUpdateClick()
	{
		Application.OpenURL(Constants.REVIEWURL);
		if (!isForceUpdate)
			ClosePopup();
	}

	void ClosePopup()
	{
		if (GameController.instance.PeekWindow() == gameObject)
			GameController.instance.PopWindow();

		WindowTransition transition = GetComponent<WindowTransition>();
		if (transition != null)
			transition.RemoveThisWindow();
		else
			Destroy(gameObject);
	}
}
