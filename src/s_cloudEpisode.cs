/*
 * Relays cloud transition steps to the parent s_episodeScreen, passing Direction to
 * CallBGContainer. It plays its clip only while the parent is active, and shows the first two
 * children when the animation completes.
 */
using UnityEngine;

public class s_cloudEpisode : MonoBehaviour 
{
	public int Direction;
	public void CallEpisodeContainerReplace()
	{
		transform.parent.GetComponent<s_episodeScreen>().CallBGContainer(Direction);
	}
	public void PlayAudio ()
	{
		if(GameController.instance.isSoundEnabled && transform.parent != null && transform.parent.gameObject.activeSelf)
		{
			GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
		}
	}

	public void OnCloudAnimationComplete()
	{
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(true);
	}
}
