/*
 * Settings asset UtilityPackData (Resources/UtilityPackData): which store this build is for
 * (index into Constants' platform list) and the notification and +1 settings UtilityPack reads.
 */
using UnityEngine;

[System.Serializable]
public class UtilityPackData:ScriptableObject{


	public int currentPlatformIndex;
	public string className;
	public int annotation;
	public int size;
	public string plusOneLink;


}
