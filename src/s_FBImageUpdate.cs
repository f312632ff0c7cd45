/*
 * Puts a friend's photo on this object once FacebookHelper reports that the image has loaded, then
 * removes itself. While enabled it listens to OnUserInviteImages. In Start, a logged-in user
 * outside the episode screen gets a spinning loading icon, and the component removes itself after
 * 10 seconds if no image arrives. A logged-out user gets no icon and the component removes itself
 * at once. When the event's uid matches id, it assigns a sprite or texture from the friend list
 * entry.
 */
using UnityEngine;

public class s_FBImageUpdate : MonoBehaviour
{
    /// <summary>
    /// Friend uid to wait for; it must be set before the event fires, which AddComponent callers do
    /// right after adding the component.
    /// </summary>
    public string id = "";
    public bool isSprite = false;
    private GameObject LoadingBar;
    public bool isEpisodeScreen = false;

    private void OnEnable()
    {
        FacebookHelper.OnUserInviteImages += OnUserInviteImages;
    }

    void Start()
    {
        if (FacebookHelper.instance.isUserLoggedIn())
        {
            if (!isEpisodeScreen)
            {
                LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/PhotoLoading", true);
                LoadingBar.transform.parent = transform.parent;
                // Places the spinner at the sibling FBLevelFRImg's position, pushed slightly
                // forward to z −0.05.
                LoadingBar.transform.localPosition = new Vector3(transform.parent.FindChild("FBLevelFRImg").localPosition.x, transform.parent.FindChild("FBLevelFRImg").localPosition.y, -0.05f);
                LoadingBar.transform.localScale = Vector3.one;
                LoadingBar.transform.localEulerAngles = Vector3.zero;
                // Spins two full turns (−720°) every 2.5 seconds, looping at a constant rate.
                iTween.RotateTo(LoadingBar, iTween.Hash("islocal", true, "z", -720, "time", 2.5f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
                Invoke("DestoryPhoto", 10f);
            }
        }
        else
        {
            DestoryPhoto();
        }
    }

    private void OnDisable()
    {
        FacebookHelper.OnUserInviteImages -= OnUserInviteImages;
    }

    public void DestoryPhoto()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
        }
        // Removes only this component, not the game object; OnDisable then unsubscribes the
        // handler.
        Destroy(this);
    }

    private void OnUserInviteImages(string uid)
    {
        if (id == uid)
        {
            int index = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == id);
            if (index > -1)
            {
                if (isSprite)
                {
                    GetComponent<UnityEngine.UI.Image>().sprite = FacebookHelper.instance.lstServerFriendData[index].SpritePhoto;
                }
                else
                {
                    GetComponent<Renderer>().material.mainTexture = FacebookHelper.instance.lstServerFriendData[index].photoTexture;
                }
                Destroy(LoadingBar);

                if (isEpisodeScreen)
                {
                    // On the episode screen the sibling "loggedout" overlay is hidden once a real
                    // photo is set.
                    transform.parent.FindChild("loggedout").gameObject.SetActive(false);
                    isEpisodeScreen = false;
                }
                Destroy(this);
            }
        }
    }
}
