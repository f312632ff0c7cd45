/*
 * Drives an energy button that shows the current energy count and either a refill countdown or a
 * "full" label, and swaps to an infinite-energy countdown while GameController reports infinite
 * energy. OnEnable subscribes to tap, energy-update and locale events, sets the infinite or normal
 * display at once, and schedules OnStart, which caches the background sprite and starts the
 * UpdateEnergyTimer polling coroutine when energy is below full. Polling stops when energy reaches
 * Full_Energy, which switches to the full state and turns off the collider so taps no longer hit
 * the button. A tap that hits this button while energy is below full and infinite energy is off
 * opens a popup after a delay. Each label has a TextMesh and a uGUI Text variant, and the TextMesh
 * is used whenever it is assigned.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class s_EnergyButton : MonoBehaviour
{

	public TextMesh energyTimer; 
	public TextMesh energy_Count;
	public string InfiniteEnergyDisplayTime = string.Empty;
	/// <summary>
	/// Cached by OnStart from the "energy_bg" child of normalEnergyContainer, with the tk2d sprite
	/// checked first so that at most one of these two is set; both are null until OnStart has run.
	/// </summary>
	private tk2dSlicedSprite BGSprite;
	private Image BGSpriteImage;
	/// <summary>
	/// Remaining infinite-energy seconds, read from GetInfinteEnergyEndTime and lowered by one for
	/// each real second in CallInfinteEnergyTimer.
	/// </summary>
	public float InfinteEnergyTime;
	public TextMesh InfinteEnergyTextmesh;
	/// <summary>
	/// CheckForInfinteEnergy and the end of CallInfinteEnergyTimer keep one of these two active and
	/// the other hidden.
	/// </summary>
	public Transform InfiniteEnergyContainer, normalEnergyContainer;

	[Space]
	public Text energyTimer_Text;
	[Space]
	public Text energy_Count_Text;
	public Text InfinteEnergyTextmesh_Text;

	void OnEnable()
	{
		Gesture.onTouchDownE += OnShortTapEvent;
		Gesture.onMouse1DownE += OnShortTapEvent;
		GameController.OnEnergyUpdated += UpdateEnergy;
		LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
		// OnStart runs a quarter second after the infinite-energy check on the next line, so the
		// background sprite fields are still null during that check.
		Invoke("OnStart", 0.25f);
		CheckForInfinteEnergy();
	}

	public void CheckForInfinteEnergy()
	{
		// A zero end time counts as no infinite energy, even when the flag is set.
		if (GameController.instance.CheckForInfiniteEnergy() && GameController.instance.GetInfinteEnergyEndTime() != 0)
		{
			// Stopping first keeps a resume from running two countdowns that would each subtract a
			// second from InfinteEnergyTime.
			StopCoroutine("CallInfinteEnergyTimer");
			InfiniteEnergyContainer.gameObject.SetActive(true);
			transform.FindChild("img-heart/infinteEnergyIcon").gameObject.SetActive(true);
			normalEnergyContainer.gameObject.SetActive(false);
			if (energy_Count_Text != null)
			{
				energy_Count_Text.gameObject.SetActive(false);
			}
			// The remaining time is read again from GameController on each call, so after a resume
			// the countdown restarts from its value and not from the local count.
			InfinteEnergyTime = GameController.instance.GetInfinteEnergyEndTime();
			StartCoroutine("CallInfinteEnergyTimer");
		}
		else
		{
			InfiniteEnergyContainer.gameObject.SetActive(false);
			transform.FindChild("img-heart/infinteEnergyIcon").gameObject.SetActive(false);
			normalEnergyContainer.gameObject.SetActive(true);
			if (energy_Count_Text != null)
			{
				energy_Count_Text.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Only a resume (pause false) re-checks infinite energy.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			CheckForInfinteEnergy();
		}
	}

	/// <summary>
	/// Acts only when energy is full and reads the current locale from LocaleManager rather than
	/// the argument; below full, the next UpdateEnergyTimer tick resets fonts and visibility.
	/// </summary>
	void OnLocaleChanged(LocaleManager.Locales obj)
	{
		if (s_Energy.Energy >= s_Energy.Full_Energy)
		{
			// With the collider off, the raycast in OnShortTapEvent cannot hit this button while
			// energy is full.
			GetComponent<Collider2D>().enabled = false;
			// Non-English locales hide the background and timer when full; English shows them with
			// the localized "txt_full" label.
			if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN)
			{
				if (BGSprite != null)
				{
					BGSprite.GetComponent<Renderer>().enabled = false;
				}
				else if (BGSpriteImage != null)
				{
					BGSpriteImage.enabled = false;
				}
				if (energyTimer != null)
				{
					energyTimer.GetComponent<Renderer>().enabled = false;
				}
				else if (energyTimer_Text != null)
				{
					energyTimer_Text.enabled = false;
				}
			}
			else
			{
				if (BGSprite != null)
				{
					BGSprite.GetComponent<Renderer>().enabled = true;
				}
				else if (BGSpriteImage != null)
				{
					BGSpriteImage.enabled = true;
				}
				if (energyTimer != null)
				{
					energyTimer.GetComponent<Renderer>().enabled = true;
				}
				else if (energyTimer_Text != null)
				{
					energyTimer_Text.enabled = true;
				}

				if (energyTimer != null)
				{
					energyTimer.transform.GetComponent<LocaleText>().SetLocaleTextID("txt_full", 2);
				}
				else if (energyTimer_Text != null)
				{
					// The id is set and the refresh is called directly, so the label changes at
					// once to the current locale.
					energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>()._txtId = "txt_full";
					energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>().OnLocaleChangedEvent(LocaleManager.instance.currentLocale);
				}
			}
		}
	}

	void OnStart()
	{
		// A tk2d sliced sprite on "energy_bg" takes priority over a uGUI Image.
		if (normalEnergyContainer.FindChild("energy_bg").GetComponent<tk2dSlicedSprite>() != null)
		{
			BGSprite = normalEnergyContainer.FindChild("energy_bg").GetComponent<tk2dSlicedSprite>();
		}
		else if (normalEnergyContainer.FindChild("energy_bg").GetComponent<UnityEngine.UI.Image>() != null)
		{
			BGSpriteImage = normalEnergyContainer.FindChild("energy_bg").GetComponent<Image>();
		}

		if (energy_Count != null)
		{
			energy_Count.text = s_Energy.Energy.ToString();
		}
		else if (energy_Count_Text != null)
		{
			energy_Count_Text.text = s_Energy.Energy.ToString();
		}

		if (s_Energy.Energy >= s_Energy.Full_Energy)
		{
			GetComponent<Collider2D>().enabled = false;
			if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN)
			{
				if (BGSprite != null)
					BGSprite.GetComponent<Renderer>().enabled = false;
				else
					BGSpriteImage.enabled = false;

				if (energyTimer != null)
				{
					energyTimer.GetComponent<Renderer>().enabled = false;
				}
				else if (energyTimer_Text != null)
				{
					energyTimer_Text.enabled = false;
				}
			}
			else
			{
				if (energyTimer != null)
				{
					// Only with regional language enabled is the timer font switched to the
					// locale's font for the "full" label.
					if (Constants.instance.isRegionalLanugageEnabled && energyTimer.font != LocaleManager.instance.CurrentFont)
					{
						energyTimer.font = LocaleManager.instance.CurrentFont;
						energyTimer.GetComponent<MeshRenderer>().material = LocaleManager.instance.CurrentFont.material;
					}
					energyTimer.transform.GetComponent<LocaleText>().SetLocaleTextID("txt_full", 2);
				}
				else if (energyTimer_Text != null)
				{
					if (Constants.instance.isRegionalLanugageEnabled && energyTimer_Text.font != LocaleManager.instance.CurrentFont)
					{
						energyTimer_Text.font = LocaleManager.instance.CurrentFont;
						energyTimer_Text.font.material = LocaleManager.instance.CurrentFont.material;
					}
					energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>()._txtId = "txt_full";
					energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>().OnLocaleChangedEvent(LocaleManager.instance.currentLocale);
				}
			}
		}
		else
		{

			if (BGSprite != null)
				BGSprite.GetComponent<Renderer>().enabled = true;
			else
				BGSpriteImage.enabled = true;
			if (energyTimer != null)
			{
				energyTimer.GetComponent<Renderer>().enabled = true;
			}
			else if (energyTimer_Text != null)
			{
				energyTimer_Text.enabled = true;
			}
			GetComponent<Collider2D>().enabled = true;

			// Below full, the countdown always uses RegularFont and shows s_Energy.txtDisplayTime.
			if (energyTimer != null)
			{
				if (energyTimer.font != LocaleManager.instance.RegularFont)
				{
					energyTimer.font = LocaleManager.instance.RegularFont;
					energyTimer.GetComponent<MeshRenderer>().material = LocaleManager.instance.RegularFont.material;
				}
				energyTimer.text = s_Energy.txtDisplayTime;
			}
			else if (energyTimer_Text != null)
			{
				if (energyTimer_Text.font != LocaleManager.instance.RegularFont)
				{
					energyTimer_Text.font = LocaleManager.instance.RegularFont;
					energyTimer_Text.font.material = LocaleManager.instance.RegularFont.material;
				}
				energyTimer_Text.text = s_Energy.txtDisplayTime;
			}
			StartCoroutine("UpdateEnergyTimer");
		}
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= OnShortTapEvent;
		Gesture.onMouse1DownE -= OnShortTapEvent;
		GameController.OnEnergyUpdated -= UpdateEnergy;
		LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
		StopCoroutine("CallInfinteEnergyTimer");
		StopCoroutine("UpdateEnergyTimer");
	}


	/// <summary>
	/// Polls every 0.5 s while energy is below full, refreshing the countdown text; the first tick
	/// at full energy switches to the full state and ends the loop, and it runs again only when
	/// OnStart starts it.
	/// </summary>
	IEnumerator UpdateEnergyTimer()
	{
		while (true)
		{
			if (s_Energy.Energy < s_Energy.Full_Energy)
			{
				if (energyTimer != null)
				{
					energyTimer.text = s_Energy.txtDisplayTime;
					if (energyTimer != null && energyTimer.font != LocaleManager.instance.RegularFont)
					{
						energyTimer.font = LocaleManager.instance.RegularFont;
						energyTimer.GetComponent<MeshRenderer>().material = LocaleManager.instance.RegularFont.material;
					}
					else if (energyTimer_Text != null && energyTimer_Text.font != LocaleManager.instance.RegularFont)
					{
						energyTimer_Text.font = LocaleManager.instance.RegularFont;
						energyTimer_Text.font.material = LocaleManager.instance.RegularFont.material;
					}
				}
				else if (energyTimer_Text != null)
				{
					energyTimer_Text.text = s_Energy.txtDisplayTime;
					if (energyTimer_Text.font != LocaleManager.instance.RegularFont)
					{
						energyTimer_Text.font = LocaleManager.instance.RegularFont;
						energyTimer_Text.font.material = LocaleManager.instance.RegularFont.material;
					}
				}
				// && binds tighter than ||, so this reads as an Image that is set and disabled, or
				// a sprite that is set with its renderer disabled, which is the hidden full state
				// being undone once energy drops.
				if (BGSpriteImage != null && BGSpriteImage.enabled == false || (BGSprite != null && BGSprite.GetComponent<Renderer>().enabled == false))
				{
					if (BGSprite != null)
						BGSprite.GetComponent<Renderer>().enabled = true;
					else if (BGSpriteImage != null)
						BGSpriteImage.enabled = true;
					if (energyTimer != null)
					{
						energyTimer.GetComponent<Renderer>().enabled = true;
					}
					else if (energyTimer_Text != null)
					{
						energyTimer_Text.enabled = true;
					}
				}
			}
			else
			{
				// The count is written one last time because the loop ends on this tick.
				if (energy_Count != null)
				{
					energy_Count.text = s_Energy.Energy.ToString();
				}
				else if (energy_Count_Text != null)
				{
					energy_Count_Text.text = s_Energy.Energy.ToString();
				}
				if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN)
				{
					if (BGSprite != null)
						BGSprite.GetComponent<Renderer>().enabled = false;
					else if (BGSpriteImage != null)
						BGSpriteImage.enabled = false;

					if (energyTimer != null)
					{
						energyTimer.GetComponent<Renderer>().enabled = false;
					}
					else if (energyTimer_Text != null)
					{
						energyTimer_Text.enabled = false;
					}
				}
				else
				{
					if (energyTimer != null)
					{
						energyTimer.transform.GetComponent<LocaleText>().SetLocaleTextID("txt_full", 2);
					}
					else if (energyTimer_Text != null)
					{
						energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>()._txtId = "txt_full";
						energyTimer_Text.transform.GetComponent<LocalizedText_UGUI>().OnLocaleChangedEvent(LocaleManager.instance.currentLocale);
					}
				}

				GetComponent<Collider2D>().enabled = false;
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		StopCoroutine("UpdateEnergyTimer");
	}

	/// <summary>
	/// Handles both touch and left-mouse events, casting a 2D ray 10 units long from the UI camera;
	/// a hit counts when the collider's name equals this GameObject's name.
	/// </summary>
	private void OnShortTapEvent(Vector2 pos)
	{
		Ray myRay;
		RaycastHit2D myRayHit;
		myRay = GameController.instance.UICamera.ScreenPointToRay(pos);
		myRayHit = Physics2D.Raycast(myRay.origin, myRay.direction, 10);
		if (myRayHit.collider != null)
		{
			if (myRayHit.collider.name == name)
			{
				if (s_Energy.Energy < s_Energy.Full_Energy)
				{
					if (GameController.instance.isTouchAvailable())
					{
						if (!GameController.instance.CheckForInfiniteEnergy())
						{
							// Taps are ignored while the episode screen's background move
							// animation runs.
							if (GameObject.Find("EpisodeScreen"))
							{
								if (GameObject.Find("EpisodeScreen").GetComponent<s_episodeScreen>().BGContainer.isMoveAnimationRunning)
								{
									return;
								}
							}
							// Touch is blocked for 0.6 s so repeated taps cannot queue several
							// popups before the delayed Invoke fires.
							GameController.instance.DisableTouchForDelay(0.6f);
							GameController.instance.AddButtonTouchEffect(myRayHit.transform, true);
							// Zero energy opens the no-life popup; any count from 1 to Full_Energy
							// - 1 opens the want-more popup.
							if (s_Energy.Energy == 0)
							{
								Invoke("OnBtnNoEnergyLeft", GameController.instance.Invokedelay);
							}
							else
							{
								Invoke("OnBtnWantMoreEnergy", GameController.instance.Invokedelay);
							}
						}

					}
				}
			}
		}
	}

	private void OnBtnFreeEnergyReload()
	{
		// Each popup method spawns a prefab from Resources and hands it to PushWindow.
		GameObject t_popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FreeLifeReload", false);
		GameController.instance.PushWindow(t_popup);
		t_popup = null;
	}

	private void OnBtnNoEnergyLeft()
	{
		GameObject t_popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_NoLifeLeft", false);
		GameController.instance.PushWindow(t_popup);
		t_popup = null;
	}

	private void OnBtnWantMoreEnergy()
	{
		GameObject t_popup = null;
		// English uses the p_WantMoreEnergy prefab; every other locale uses p_WantMoreEnergy_New.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.EN)
		{
			t_popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_WantMoreEnergy", false);
		}
		else
		{
			t_popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_WantMoreEnergy_New", false);
		}
		GameController.instance.PushWindow(t_popup);
		t_popup = null;
	}

	/// <summary>
	/// Clamps the shared s_Energy.Energy down to Full_Energy, so Full_Energy 5 and Energy 7 store
	/// 5, then shows the count; the collider and the polling coroutine are not changed here.
	/// </summary>
	public void UpdateEnergy()
	{
		if (s_Energy.Energy >= s_Energy.Full_Energy)
		{
			s_Energy.Energy = s_Energy.Full_Energy;
		}
		if (energy_Count != null)
		{
			energy_Count.text = s_Energy.Energy.ToString();
		}
		else if (energy_Count_Text != null)
		{
			energy_Count_Text.text = s_Energy.Energy.ToString();
		}
	}
	IEnumerator CallInfinteEnergyTimer()
	{
		if (InfinteEnergyTextmesh != null)
		{
			InfinteEnergyTextmesh.gameObject.SetActive(true);
		}
		else if (InfinteEnergyTextmesh_Text != null)
		{
			InfinteEnergyTextmesh_Text.gameObject.SetActive(true);
		}
		// Step in seconds, used both for the wait and for the decrement.
		int TimeValue = 1;
		
		while (true)
		{
			// Waiting on realtimeSinceStartup and yielding each frame keeps the countdown
			// independent of Time.timeScale.
			float t_time = Time.realtimeSinceStartup + TimeValue;
			while (Time.realtimeSinceStartup < t_time)
				yield return 0;

			if (InfinteEnergyTime > 0)
			{
				// Example: 3725 becomes 3724, giving TimeSpan 1:02:04, shown as "1:02:04"; Hours
				// leaves out whole days, so 90000 seconds would show "1:00:00".
				InfinteEnergyTime = InfinteEnergyTime - TimeValue;
				TimeSpan t = TimeSpan.FromSeconds(double.Parse(InfinteEnergyTime.ToString()));
				if (InfinteEnergyTextmesh != null)
				{
					InfinteEnergyTextmesh.text = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
				}
				else if (InfinteEnergyTextmesh_Text != null)
				{
					InfinteEnergyTextmesh_Text.text = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
				}

			}
			else
			{
				// Once the time runs out, the normal display is restored without asking
				// GameController again.
				InfiniteEnergyContainer.gameObject.SetActive(false);
				transform.FindChild("img-heart/infinteEnergyIcon").gameObject.SetActive(false);
				normalEnergyContainer.gameObject.SetActive(true);
				if (energy_Count_Text != null)
				{
					energy_Count_Text.gameObject.SetActive(true);
				}
				if (InfiniteEnergyDisplayTime != null)
				{
					InfiniteEnergyDisplayTime = string.Empty;
				}
				StopCoroutine("CallInfinteEnergyTimer");
				break;
			}
		}
	}
}
