/*
 * Shows a pulsing promotional banner when the PlayerPrefs flag and spotAdmanager.SpotAdStatus
 * allow it. OnEnable picks a sprite and applies it to the first child, then calls StartAnimation.
 * StartAnimation and the stopAnimation coroutine call each other, giving 10 seconds of pulsing and
 * then a 5 second pause, over and over while the object stays active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class s_SpotAdAnimation : MonoBehaviour 
{
    public Sprite ChristmasCookieBanner;
    public Sprite IceCreamParadisebanner;
    private Sprite currentSprite;
	private void OnEnable()
	{
		// A stored 0, which is also the default when the key is absent, lets the banner show;
		// s_SpotBanner.OnOkClick writes -1, which hides it on later enables.
		if (PlayerPrefs.GetInt ("ShowChristmasBanner", 0) == 0)
		{
			if (spotAdmanager.SpotAdStatus == 1)
			{
				transform.gameObject.SetActive(true);

				Sprite spriteImage = ChristmasCookieBanner;
				// Status 1 picks the sprite by country: CountryCode "CA" or "CAD" gets
				// IceCreamParadisebanner and any other code gets ChristmasCookieBanner. Status 2
				// always uses IceCreamParadisebanner.
				if (GameController.instance.CountryCode=="CA" || GameController.instance.CountryCode =="CAD")
				{
					spriteImage = IceCreamParadisebanner;
				}
				else
				{
					spriteImage = ChristmasCookieBanner;
				}


				currentSprite = spriteImage;
				// Needs at least one child; the null check lets the same script drive a child
				// drawn either by a SpriteRenderer or by a UI Image.
				if (transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>() != null)
				{
					transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = spriteImage;
				}
				else
				{
					transform.GetChild(0).gameObject.GetComponent<Image>().sprite = spriteImage;
				}
			}
			else if (spotAdmanager.SpotAdStatus == 2)
			{
				Sprite spriteImage = ChristmasCookieBanner;
				spriteImage = IceCreamParadisebanner;


				currentSprite = spriteImage;
				if (transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>() != null)
				{
					transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = spriteImage;
				}
				else
				{
					transform.GetChild(0).gameObject.GetComponent<Image>().sprite = spriteImage;
				}
			}
			else
			{
				transform.gameObject.SetActive(false);
			}
		}
		else 
		{
			transform.gameObject.SetActive(false);
		}
		StartAnimation();
	}

    void Start()
    {
        if (Constants.instance.isRegionalLanugageEnabled && OrientationDetector.instance != null && UIAnchorManager.instance != null)
        {
            if (GetComponent<UIAnchorSetter>() != null)
            {
                UIAnchorSetter anchorSetter = GetComponent<UIAnchorSetter>();
                anchorSetter.uiAnchor = UIAnchorSetter.UIAnchor.TOP_LEFT;
                anchorSetter.UpdateUIAnchor();
            }
        }
    }

	void StartAnimation()
	{
		// Scales x and y to 1.1 over one second and ping-pongs back, so the banner keeps pulsing
		// until iTween.Stop is called.
		iTween.ScaleTo(gameObject,iTween.Hash("x",1.1,"y",1.1,"time",1f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
		if (gameObject.activeSelf)
		{
			StartCoroutine("stopAnimation");
		}
	}

	IEnumerator stopAnimation()
	{
		yield return new WaitForSeconds(10f);
		iTween.Stop(gameObject);

		yield return new WaitForSeconds(5f);
		StartAnimation();
	}
}
