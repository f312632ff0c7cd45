/*
 * Swaps the Animator's controller when the shared Constants flag asks for the alternate image.
 * Awake saves the original controller. Each enable loads a fallback from Resources if none is
 * assigned, then applies the alternate controller or falls back to the saved one.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class GirlChange_Animator : MonoBehaviour {

	[HideInInspector]
    public RuntimeAnimatorController mainAnimator;
    public RuntimeAnimatorController AnimatorToChange;
	
	void Awake(){
		mainAnimator = GetComponent<Animator>().runtimeAnimatorController;
	}
	
	void OnEnable(){
        if (AnimatorToChange == null)
        {
            AnimatorToChange = Resources.Load <RuntimeAnimatorController>("GIrlAnim_ind");
        }
	    ChangeAnimator();
	}
	
	void ChangeAnimator(){
		if(Constants.instance!=null && Constants.instance.doChangeGirlImage)
		{
			if(AnimatorToChange!=null){
			   GetComponent<Animator>().runtimeAnimatorController = AnimatorToChange;
			}
			else {
			   GetComponent<Animator>().runtimeAnimatorController = mainAnimator;
			}
		}
	}
}
