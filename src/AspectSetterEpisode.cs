/*
 * Scales this object and ScrollContainer to the screen's aspect ratio and orientation, then shows
 * only the episode containers near the player's progress. OnEnable subscribes to
 * OrientationDetector.OnOrientationChanged and runs the handler at once with the current
 * orientation, so the layout is correct before any change event arrives. The static isChanged flag
 * goes up while the layout is reset and comes down in EnabledPositionMove a quarter second later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class AspectSetterEpisode : MonoBehaviour
{

	public static bool isChanged = false;
	private Vector3 baseScale;
	private Vector2 lastScale = Vector2.one;

	private float LandscapeScaler = 1.9f;

	public Transform ScrollContainer;

	void Awake()
	{
		baseScale = transform.localScale;
	}

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged += OnOrientationChange;
		OnOrientationChange(OrientationDetector.instance.currentOrientation);
	}
	
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChange;
	}

	void OnOrientationChange(ScreenOrientation obj)
	{
		Vector2 lastAnchercenter = transform.parent.parent.GetComponent<ScrollEpisode>().position;

		float resolution = 0;

		isChanged = true;

		// The ratio is long side over short side, so it is at least 1 in either orientation. For
		// example, 1920x1080 gives 1.778 and a scaler of 1.5 / 1.778 = 0.844. Both x and y take
		// baseScale.x.
		if (Screen.height > Screen.width)
		{
			resolution = (float)Screen.height / (float)Screen.width;
		}
		else
		{
			resolution = (float)Screen.width / (float)Screen.height;
		}
		
		if (resolution >= 1.5f)
		{
			float scaler = 1.5f / resolution;
			
			transform.localScale = new Vector3(baseScale.x * scaler, baseScale.x * scaler, baseScale.z);

			ScrollContainer.localScale = transform.localScale;
		}
		else
		{
			float scaler = 1.5f / resolution;
			
			transform.localScale = new Vector3(baseScale.x * scaler, baseScale.x * scaler, baseScale.z);

			ScrollContainer.localScale = transform.localScale;
		}

		// Landscape multiplies the already scaled value again. At 1.778 the ratio is above 1.65,
		// so 2.1 is used and the final scale is baseScale.x * 0.844 * 2.1, about 1.77.
		if(obj == ScreenOrientation.Landscape)
		{
			if(resolution <= 1.5f)
			{
				LandscapeScaler = 1.6f;
			}
			else if(resolution > 1.5f && resolution <= 1.65f)
			{
				LandscapeScaler = 1.9f;
			}
			else
			{
				LandscapeScaler = 2.1f;
			}

			transform.localScale = new Vector3(transform.localScale.x * LandscapeScaler, transform.localScale.x * LandscapeScaler, transform.localScale.z);

			ScrollContainer.localScale = transform.localScale;
		}

		setEpisodeVisible();
	}

	public void setEpisodeVisible()
	{
		// Cancelling first stops a clear queued by an earlier call from lowering isChanged before
		// this call's own 0.25 s delay ends.
		CancelInvoke("EnabledPositionMove");

		isChanged = true;

		// An episode covers 15 levels. Level 31 gives ceil(2.07) = 3, so Episode-Container-1 to
		// Episode-Container-5 stay active. The number is the third dash-separated part of the
		// child's name, and int.Parse throws if that part is not an integer.
		int episodeDiff = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);

		ScrollEpisode.scrollDirection = 0.0f;

		foreach (Transform child in transform)
		{
			if (child.name.Contains("Episode-Container-"))
				if (int.Parse(child.name.Split(new char[] { '-' })[2]) >= episodeDiff - 2 && 
				    int.Parse(child.name.Split(new char[] { '-' })[2]) <= episodeDiff + 2)
					child.gameObject.SetActive(true);
				else
					child.gameObject.SetActive(false);
		}

		transform.position = new Vector3(transform.position.x, 0f, transform.position.z);


		// Below level 15 the world y reset is replaced by a fixed anchored offset: 350 in
		// landscape, 250 in portrait.
		if(GameController.LastUnlockedLevel < 15)
		{
			if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape)
			{
				transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 350f);
			}
			else
			{
				transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
			}
		}
		
		Invoke("EnabledPositionMove", 0.25f);
	}

	private void OnEpisodeMove(float progress)
	{
		Vector2 anchor = transform.parent.GetComponent<ScrollRect>().normalizedPosition;
		Vector3 _scrollPosition = transform.position;
		Vector2 _scrollPosition2 = GetComponent<RectTransform>().anchoredPosition;

		bool isMoving = true;

		if (isMoving)
		{

			_scrollPosition.y = progress;
			transform.position = _scrollPosition;

		}
	}

	void EnabledPositionMove()
	{
		isChanged = false;
	}

	public void SetPivotAndRelativePosition()
	{
		
	}
}
