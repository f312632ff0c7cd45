/*
 * Loops a linear ten-second rotation about z to -720 degrees whenever enabled.
 */
using UnityEngine;

public class Leaderboard_Loading : MonoBehaviour 
{
		void OnEnable()
		{
				iTween.RotateTo (this.gameObject, iTween.Hash ("z", -720f, "time", 10f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		}
}
