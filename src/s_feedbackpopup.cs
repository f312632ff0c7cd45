/*
 * The feedback form (p_feedbackPopup) that the rate-us popup opens on "No". The player writes a
 * comment in the text field; "btn-send" sends it through GameController.CallCommnetFunc with
 * whether the player has bought anything, and closes the form; "btn-close" or the back button
 * (OnRemoveCalled) closes it without sending.
 */
using UnityEngine;

public class s_feedbackpopup : MonoBehaviour
{
	public string Comment = string.Empty;
	public int MaxCommentLength = 500;
	public Rect CommentArea = new Rect(0.1f, 0.35f, 0.8f, 0.2f);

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

	void OnGUI()
	{
		Rect area = new Rect(CommentArea.x * Screen.width, CommentArea.y * Screen.height, CommentArea.width * Screen.width, CommentArea.height * Screen.height);
		Comment = GUI.TextField(area, Comment, MaxCommentLength);
	}

	void OnTouchDown(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 9);
		if (hit.collider == null || !GameController.instance.isTouchAvailable())
			return;

		if (hit.transform.name == "btn-send")
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("OnSendClick", GameController.instance.Invokedelay);
		}
		else if (hit.transform.name == "btn-close")
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("OnRemoveCalled", GameController.instance.Invokedelay);
		}
	}

	void OnSendClick()
	{
		if (Comment.Trim() != string.Empty)
		{
			int purchaseStatus = GameDataManager.instance.GetGameDataField("AnyInAppDone") == "1" ? 1 : 0;
			GameController.instance.CallCommnetFunc(Comment.Trim(), purchaseStatus);
		}
		OnRemoveCalled();
	}

	public void OnRemoveCalled()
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
