/*
 * Decides on each enable whether to show a bouncing arrow, the first child, for special mode.
 * Awake stores the child's starting local position, so each showing restarts the bounce from there
 * rather than from wherever the last tween left it.
 */
using UnityEngine;

public class eventArrow : MonoBehaviour
{
	
	
	#region Monobehaviour Functions
	Vector3 pos;

		void Awake ()
		{
			pos=transform.GetChild(0).localPosition;
		}

	
	
		void OnEnable ()
	{
		
		if(Constants.IsSpecialModeEnabled)
		{
			#region Special Mode
			// First case: a new day with level 20 or later unlocked while not all special levels
			// are unlocked. TotalSpecialLevelCount is a string, so it is parsed on each check.
			if(s_Energy.DayChanged && GameController.LastUnlockedLevel>=20 && GameController.SpecialModeLastUnlockedLevel < int.Parse(Constants.TotalSpecialLevelCount))
			{
				s_Energy.DayChanged=false;
				
				transform.GetChild(0).localPosition=pos;
	    		transform.GetChild(0).gameObject.SetActive(true);
				// Moves 0.12 local units along x and back every 0.9 seconds, looping.
				iTween.MoveBy(transform.GetChild(0).gameObject, iTween.Hash("isLocal", true, "x", 0.12f, "time", 0.9f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.                pingPong));	
				return;
			}
			else if(GameController.SpecialModeLastUnlockedLevel == int.Parse(Constants.TotalSpecialLevelCount) && PlayerPrefs.GetInt(""+GameDataManager.instance.DefaultSpecialModecategory+  "_Reward_show", 0)==0)
			{
				//show arrow in specialmission climax rang btn
				s_Energy.DayChanged=false;
				transform.GetChild(0).localPosition=pos;
	    		transform.GetChild(0).gameObject.SetActive(true);
				iTween.MoveBy(transform.GetChild(0).gameObject, iTween.Hash("isLocal", true, "x", 0.12f, "time", 0.9f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));	
			}
			else
			{
				// Every path through special mode clears DayChanged, so a day change is used up by
				// the first enable that sees it.
				s_Energy.DayChanged=false;
				transform.GetChild(0).gameObject.SetActive(false);
				
			}
			#endregion
		}
		else
		{
				// With special mode off, the arrow is hidden and DayChanged is left unchanged.
				transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	#endregion
    
    #region Public Fields

    #endregion
    
    #region Private Fields

    #endregion
}
