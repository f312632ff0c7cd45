/*
 * Shows a purchase-success popup. On enable it blocks touch and listens for taps. After 0.8 s it
 * wraps the localized title and message text and fires the "InappSuccess" animator trigger. It
 * then sends eight sprites from CoinImage to the coin bar while the counter counts up from the
 * pre-purchase total. InappType picks the bottom image, particles, sounds and tween component.
 * Touch comes back when the animation coroutine ends; tapping "btn-ok" then closes the popup, and
 * disabling it unhooks the tap handlers and may open the Rescue popup.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class InappSuccess : MonoBehaviour
{
    /// <summary>
    /// Compared against the literals "coin", "balloon", "time" and "ThemeSpecial"; Start treats any
    /// other value like "coin".
    /// </summary>
    public string InappType = "coin";
    public string DoopenRescueScreen;
    /// <summary>
    /// Set true as soon as the popup is enabled; onShortTap also requires it before acting on a
    /// tap.
    /// </summary>
    private bool AnimationDone;
    public Animator GirlAnimator;
    public Transform CoinImage;
    public Transform Coinbar;
    public AudioClip coinCollect;
    public AudioClip coinSplash;
    public AudioClip balloonSplash;
    public AudioClip timePopped;
    /// <summary>
    /// Already included in GameController.Coins; Start subtracts it, and each of the eight sprites
    /// adds back CoinToAdd / 8.
    /// </summary>
    public int CoinToAdd;
    public TextMesh coin_text;
    private int CoinValue;
    public Sprite BalloonImage;
    /// <summary>
    /// Counts finished sprites so the eighth one can write the exact final total.
    /// </summary>
    private int count;

    private void OnEnable()
    {
        GameController.instance.DisableTouch();
        // OnDisable removes these with newly built delegates, which works because delegates with
        // the same target and method compare equal.
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.onShortTap);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.onShortTap);
        base.Invoke("AfterAnimation", 0.8f);
        this.AnimationDone = true;
        if (Constants.instance.isRegionalLanugageEnabled)
        {
            this.GirlAnimator.SetTrigger("IsIndianCopy");
        }
    }

    private IEnumerator Start()
    {
        // Starts the counter at the pre-purchase total, e.g. Coins 1500 and CoinToAdd 500 show
        // 1000.
        this.CoinValue = GameController.Coins - this.CoinToAdd;
        TextMesh textMesh;
        // With "##,#", zero prints as an empty string because every placeholder is optional, so
        // values below 1 use plain ToString; 1234567 becomes "1,234,567".
        if (CoinValue < 1)
        {
            textMesh = coin_text;
            textMesh.text = CoinValue.ToString();
        }
        else
        {
            textMesh = coin_text;
            textMesh.text = CoinValue.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture);
        }

        // Turns on this type's bottom image and turns off the particle objects it does not use.
        if (this.InappType == "balloon")
        {
            this.GirlAnimator.transform.FindChild("bottomImage/img-balloon").gameObject.SetActive(true);
            this.GirlAnimator.transform.FindChild("coinParticle/bpd coin particles").gameObject.SetActive(false);
            this.GirlAnimator.transform.FindChild("timeParticle/time_score").gameObject.SetActive(false);
        }
        else if (this.InappType == "time")
        {
            this.GirlAnimator.transform.FindChild("bottomImage/img-extratime").gameObject.SetActive(true);
            this.GirlAnimator.transform.FindChild("coinParticle/bpd coin particles").gameObject.SetActive(false);
            this.GirlAnimator.transform.FindChild("balloonParticle/bpd dragon ball particles").gameObject.SetActive(false);
            this.GirlAnimator.transform.FindChild("timeParticle/time_score").gameObject.SetActive(true);
        }
        else if (this.InappType == "ThemeSpecial")
        {
            this.GirlAnimator.transform.FindChild("bottomImage/img-coin").gameObject.SetActive(true);
            this.GirlAnimator.transform.FindChild("timeParticle/time_score").gameObject.SetActive(false);
        }
        else
        {
            this.GirlAnimator.transform.FindChild("bottomImage/img-coin").gameObject.SetActive(true);
            this.GirlAnimator.transform.FindChild("balloonParticle/bpd dragon ball particles").gameObject.SetActive(false);
            this.GirlAnimator.transform.FindChild("timeParticle/time_score").gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.4f);
        if (GameController.instance.isSoundEnabled)
        {
            base.GetComponent<AudioSource>().Play();
        }
        // timePopped plays only for "time", about 3.4 s after Start began.
        base.Invoke("PlayTimesound", 3f);
    }

    private void PlayTimesound()
    {
        if (this.InappType == "time" &&
            GameController.instance.isSoundEnabled)
        {
            base.GetComponent<AudioSource>().PlayOneShot(this.timePopped);
        }
    }

    private void AfterAnimation()
    {
        // Each child is checked before use, so a missing child just skips wrapping instead of
        // throwing.
        if (base.transform.FindChild("PopupBox") &&
            base.transform.FindChild("PopupBox/img-TitleBox") &&
            base.transform.FindChild("PopupBox/img-TitleBox").GetComponent<LocaleText>())
        {
            base.transform.FindChild("PopupBox/img-TitleBox").GetComponent<LocaleText>().WrapText(4f, false);
        }
        if (base.transform.FindChild("PopupBox") &&
            base.transform.FindChild("PopupBox/txt-main-msg") &&
            base.transform.FindChild("PopupBox/txt-main-msg").GetComponent<LocaleText>())
        {
            base.transform.FindChild("PopupBox/txt-main-msg").GetComponent<LocaleText>().WrapText(4f, false);
        }
        this.GirlAnimator.SetTrigger("InappSuccess");
        base.StartCoroutine("StartCoinAnimation");
    }

    private IEnumerator StartCoinAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        if (GameController.instance.isSoundEnabled)
        {
            if (this.InappType == "balloon")
            {
                base.GetComponent<AudioSource>().PlayOneShot(this.balloonSplash);
            }
            else if (this.InappType != "time")
            {
                base.GetComponent<AudioSource>().PlayOneShot(this.coinSplash);
            }
        }
        // "time" spawns no sprites, so touch is re-enabled right after the 0.2 s wait.
        if (this.InappType != "time")
        {
            // Eight sprites, 0.03 s apart; the count of 8 matches the CoinToAdd / 8 step and the
            // count == 8 check in OnAnimationComplete.
            for (int i = 0; i < 8; i++)
            {
                GameObject NewCoinImage = UnityEngine.Object.Instantiate(this.CoinImage.gameObject) as GameObject;
                NewCoinImage.transform.SetParent(this.CoinImage.parent);
                NewCoinImage.transform.localPosition = this.CoinImage.localPosition;
                NewCoinImage.transform.localScale = Vector3.one;
                if (this.InappType == "balloon")
                {
                    NewCoinImage.GetComponent<SpriteRenderer>().sprite = this.BalloonImage;
                }
                NewCoinImage.gameObject.SetActive(true);

                // Balloons aim 1 unit above the bar at x = 0; every target is pushed 0.01 toward
                // negative z.
                float positionFactor = this.InappType == "balloon" ? 1f : 0f;
                Vector3 pos = new Vector3(this.Coinbar.position.x, this.Coinbar.position.y + positionFactor, this.Coinbar.position.z - 0.01f);
                pos.x = this.InappType == "balloon" ? 0f : pos.x;
                if (this.InappType == "coin" || InappType == "ThemeSpecial")
                {
                    NewCoinImage.AddComponent<SlerpTest2>().startAnimation(NewCoinImage.transform.position, pos);
                }
                else
                {
                    NewCoinImage.AddComponent<SlerpTest1>().startAnimation(NewCoinImage.transform.position, pos);
                }
                // Each sprite gets its own completion coroutine, which runs 1 s after that sprite
                // was spawned.
                base.StartCoroutine("OnAnimationComplete", NewCoinImage);
                yield return new WaitForSeconds(0.03f);
            }
            if (this.InappType == "ThemeSpecial")
            {
                yield return new WaitForSeconds(0.8f);
                // Both badges fly to a point 1.5 units above the coin bar.
                Vector3 pos = new Vector3(this.Coinbar.position.x, this.Coinbar.position.y + 1.5f, this.Coinbar.position.z - 0.01f);
                GirlAnimator.transform.FindChild("lifeBadge").gameObject.SetActive(true);
                GirlAnimator.transform.FindChild("lifeBadge").gameObject.AddComponent<SlerpTest2>().startAnimation(GirlAnimator.transform.FindChild("lifeBadge").position, pos);
                GirlAnimator.transform.FindChild("powerBadge").gameObject.SetActive(true);
                GirlAnimator.transform.FindChild("powerBadge").gameObject.AddComponent<SlerpTest2>().startAnimation(GirlAnimator.transform.FindChild("powerBadge").position, pos);
                yield return new WaitForSeconds(0.8f);
            }
            // The last sprite's completion comes about 1.21 s after the first spawn, before this
            // wait ends (about 1.44 s), so touch returns only after the counter is final.
            yield return new WaitForSeconds(1.2f);
        }
        GameController.instance.EnableTouch();

    }

    private IEnumerator OnAnimationComplete(GameObject AnimatedCoinImage)
    {
        yield return new WaitForSeconds(1f);
        this.count++;
        // Integer division loses the remainder: CoinToAdd 500 adds 62 per step, 496 in total. So
        // the eighth completion writes GameController.Coins directly.
        this.CoinValue += this.CoinToAdd / 8;
        coin_text.text = CoinValue.ToString("##,#", CultureInfo.InvariantCulture);
        if (this.count == 8)
        {
            // Only the eighth sprite turns on its first child and stays 1.5 s; the others are
            // destroyed after 0.5 s.
            AnimatedCoinImage.transform.GetChild(0).gameObject.SetActive(true);
            Destroy(AnimatedCoinImage.gameObject, 1.5f);
            coin_text.text = GameController.Coins.ToString("##,#", CultureInfo.InvariantCulture);
        }
        else
        {
            Destroy(AnimatedCoinImage.gameObject, 0.5f);
        }
        if (GameController.instance.isSoundEnabled &&
            InappType == "coin")
        {
            base.GetComponent<AudioSource>().PlayOneShot(this.coinCollect);
        }
        // Hides the sprite at once; the object itself is removed later by the pending Destroy.
        AnimatedCoinImage.GetComponent<SpriteRenderer>().enabled = false;
    }

    private void OnDisable()
    {
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.onShortTap);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.onShortTap);
        // Scale zero hides the animated figure until its animation sets the scale again.
        this.GirlAnimator.transform.localScale = Vector3.zero;
        // The flag is cleared before pushing the Rescue window, so each request opens it once.
        if (InAppoffersManager.instance.doOpenRescueScreen)
        {
            InAppoffersManager.instance.doOpenRescueScreen = false;
            GameObject prefab = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Rescue", false);
            GameController.instance.PushWindow(prefab);
        }
    }

    private void onShortTap(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Casts a 2D ray from the tap through the UI camera, up to 10 units; mask 512 limits hits
        // to layer index 9.
        RaycastHit2D hit2d = Physics2D.Raycast((Vector2)ray.origin, (Vector2)ray.direction, 10f, 512);
        if (hit2d.collider != null &&
            hit2d.transform.name == "btn-ok" &&
            GameController.instance.isTouchAvailable() &&
            AnimationDone)
        {

            this.OnButtonClick(hit2d.transform);
            // Touch is disabled at once by OnButtonClick, and the popup closes after the
            // controller's Invokedelay, leaving time for the button effect.
            base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
        }
    }

    private void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
        // Deactivating the animated figure lets it start again from its first state if the popup
        // is shown again.
        GirlAnimator.gameObject.SetActive(false);
    }

    private void OnButtonClick(Transform tapped_object)
    {
        GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object, true);
    }
}
