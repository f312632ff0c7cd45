/*
 * Switches three neighbouring episode containers on and off when this object's renderer enters or
 * leaves any camera's view, depending on ScrollEpisode.scrollDirection. Becoming visible with
 * direction -1 shows the upper and current containers and hides the lower one. Becoming invisible
 * with direction 1 does the reverse for upper and lower and keeps current shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class EpisodeHandling : MonoBehaviour 
{

	public EisodeObjects CurrentEpisode;
	public EisodeObjects UpperEpisode;
	public EisodeObjects LowerEpisode;

	void OnBecameVisible()
	{
		UpdateEpisodeVisible();
	}
	
	void OnBecameInvisible()
	{
		UpdateEpisodesInvisible();
	}

	void UpdateEpisodeVisible()
	{
		// Any other direction, such as the 0 set by AspectSetterEpisode.setEpisodeVisible, leaves
		// every container as it is. Null containers are skipped.
		if(ScrollEpisode.scrollDirection == -1f)
		{
			if(UpperEpisode.EpisodeContainer != null)
			{
				UpperEpisode.EpisodeContainer.SetActive(true);
			}

			if(LowerEpisode.EpisodeContainer != null)
			{
				LowerEpisode.EpisodeContainer.SetActive(false);
			}

			if(CurrentEpisode.EpisodeContainer != null)
			{
				CurrentEpisode.EpisodeContainer.SetActive(true);
			}
		}
	}

	void UpdateEpisodesInvisible()
	{
		if(ScrollEpisode.scrollDirection == 1f)
		{
			if(UpperEpisode.EpisodeContainer != null)
			{
				UpperEpisode.EpisodeContainer.SetActive(false);
			}
			
			if(LowerEpisode.EpisodeContainer != null)
			{
				LowerEpisode.EpisodeContainer.SetActive(true);
			}

			if(CurrentEpisode.EpisodeContainer != null)
			{
				CurrentEpisode.EpisodeContainer.SetActive(true);
			}
		}
	}
}
