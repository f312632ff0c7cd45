/*
 * One episode of the level map as EpisodeHandling sees it: EpisodeContainer is the episode's
 * object, switched on and off as the map scrolls.
 */
using UnityEngine;

[System.Serializable]
public class EisodeObjects
{
	public GameObject EpisodeContainer;
}
