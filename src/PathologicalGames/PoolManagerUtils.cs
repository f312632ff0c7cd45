using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManagerUtils {

		// Some unity calls must be made during runtime and are unavailable in editor 
		// mode. We need to access them in a conditional manner. 
		// TIP: You can also test for Application.isPlaying
		#if UNITY_EDITOR
			internal static void SetActive(GameObject obj, bool state)
			{
				if (Application.isPlaying)
					obj.SetActive(state);
				else
					obj.SetActive(state);
			}
	
			internal static bool activeInHierarchy(GameObject obj)
			{
				if (Application.isPlaying)
					return obj.activeInHierarchy;
				else {
					return obj.activeInHierarchy;
				}
			}
		#else
			internal static void SetActive(GameObject obj, bool state)
			{
				obj.SetActive(state);
			}
	
			internal static bool activeInHierarchy(GameObject obj)
			{
				return obj.activeInHierarchy;
			}
		#endif
	}
}
