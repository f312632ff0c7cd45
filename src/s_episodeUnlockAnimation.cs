/*
 * The new-episode unlock animation (EpisodeUnlockAnimation_<n>), opened as a window over the map
 * when the first level of a new episode is reached. BGContainer is the map background whose
 * episode opened (set by the opener). The animation plays for AnimationTime seconds, or until
 * "btn-ok" is tapped, then the window closes.
 */
using UnityEngine;
using System.Collections;

public class s_episodeUnlockAnimation : MonoBehaviour
{
	public Transform BGContainer;
	public float AnimationTime = 3f;

	bool isClosing;

	IEnumerator Start()
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null)
			animator.enabled = true;

		yield return new WaitForSeconds(AnimationTime);
		Close();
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
		if (hit.collider != null && hit.transform.name == "btn-ok" && GameController.instance.isTouchAvailable())
		{
			GameController.instance.DisableTouchForDelay(0.6f);
			GameController.instance.AddButtonTouchEffect(hit.transform, true);
			Invoke("Close", GameController.instance.Invokedelay);
		}
	}

	void Close()
	{
		if (isClosing)
			return;
		isClosing = true;

		if (GameController.instance.PeekWindow() == gameObject)
			GameController.instance.PopWindow();

		WindowTransition transition = GetComponent<WindowTransition>();
		if (transition != null)
			transition.RemoveThisWindow();
		else
			Destroy(gameObject);
	}
}
