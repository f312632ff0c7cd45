/*
 * Extension methods that start a window's entry or exit animation by activating the window,
 * attaching a WindowInit or WindowRemove component and passing it a Hashtable of settings. The
 * float overloads build a default Hashtable with the given delay and forward it to the Hashtable
 * overloads.
 */
using System.Collections;
using UnityEngine;
 
public static class GameControllerExtentions
{
  public static void AddWindowInitTransition(this GameObject window, float delay)
  {
      // Default entry starts one screen width to the right and moves to the origin over 0.5
      // seconds.
      window.AddWindowInitTransition(new Hashtable() { { "oldposition", new Vector3(Screen.width, 0, 0) }, { "position", new Vector3(0, 0, 0) }, { "time", 0.5f }, { "easetype", iTween.EaseType.easeOutBack }, { "looktarget", new Vector3(Screen.width / 2, Screen.height / 2, 10) }, { "Ltype", LookType.Position }, { "delay", delay } });
  }
 
  public static void AddWindowInitTransition(this GameObject window, Hashtable hs)
  {
      if (!window.activeSelf) window.SetActive(true);
      window.AddComponent<WindowInit>();
      window.GetComponent<WindowInit>().init(hs);
  }
 
  public static void AddWindowRemoveTransition(this GameObject window, float delay)
  {
      // Default exit moves one screen width to the left.
      window.AddWindowRemoveTransition(new Hashtable() { { "position2", new Vector3(-Screen.width, 0, 0) }, { "time2", "0.5" }, { "easetype", iTween.EaseType.linear }, { "Ltype", LookType.Position }, { "delay", delay } });
  }
 
  public static void AddWindowRemoveTransition(this GameObject window, Hashtable hs)
  {
      if (!window.activeSelf) window.SetActive(true);
      window.AddComponent<WindowRemove>();
      window.GetComponent<WindowRemove>().init(hs);
  }
}
