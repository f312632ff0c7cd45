/*
 * The villain's introduction (p_villanIntro), shown once when level 361 is reached. A tap on
 * "btn-ok" (or the back button) closes it. Opened at the end of the map's level-unlock move with
 * DoOpenBoostscreen set, it hands on to the map's boost screen once it is gone, as the move would
 * have done without the intro.
 */
using UnityEngine;

public class s_villanIntro : MonoBehaviour
{
	public bool DoOpenBoostscreen;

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
		if (hit.collider != null && hit.transform.name == "btn-ok" && GameController.instance.isTouchAvailable())
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("OnOkClick", GameController.instance.Invokedelay);
		}
	}

	void OnOkClick()
	{
		if (GameController.instance.PeekWindow() == gameObject)
			GameController.instance.OnCloseButtonPressed(true);
	}

	void OnDestroy()
	{
		if (!DoOpenBoostscreen)
			return;

		GameObject episodeScreen = GameObject.Find("EpisodeScreen");
		if (episodeScreen == null || episodeScreen.GetComponent<s_episodeScreen>() == null)
			return;

		s_episodeScreen screen = episodeScreen.GetComponent<s_episodeScreen>();
		if (s_episodeScreen.IsSpecialMode && screen.BGContainer_Special != null && screen.BGContainer_Special.gameObject.activeInHierarchy)
			screen.BGContainer_Special.CallBoostScreen();
		else if (screen.BGContainer != null)
			screen.BGContainer.CallBoostScreen();
	}
}
