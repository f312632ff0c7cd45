/*
 * Draws the editor's interface each GUI pass on a fixed 480 by 320 layout scaled to the screen.
 * When the editor is current, it handles a pending save, draws at most one tool panel picked by a
 * chain of flags, and scrolls the level root vertically with the wheel. Otherwise it shows only an
 * update prompt.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class GameEditor : MonoBehaviour {
	private void OnGUI()
	{
		GUI.skin = this.skn;
		// The zero-angle rotation leaves orientation unchanged, so the matrix only scales: on a
		// 960 by 640 screen both axes scale by 2, so a 480-wide rect fills the width.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(1f, 1f, 1f)), new Vector3((float)Screen.width / 480f, (float)Screen.height / 320f, 1f));
		if (this.isCreatorUpdated)
		{
			// With localPath set, the flag is cleared before saving so the save runs only once;
			// without it, the prompt below is drawn with the default skin.
			if (!this.saveDialog)
			{
				GUI.skin = this.guiSkin;
			}
			else if (GameEditor.localPath)
			{
				this.saveDialog = false;
				this.SaveThisLevel();
			}
			else
			{
				GUI.skin = null;
				GUI.Window(8, new Rect(80f, 100f, 320f, 140f), new GUI.WindowFunction(this.AskForContinue), "\n Save To Local");
			}
			// Flags are tested in this order, so if several are set only the first one's panel is
			// drawn, covering the whole 480 by 320 layout.
			if (this.blockScreen)
			{
				GUI.Window(1, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.BlockWindow), string.Empty);
			}
			else if (this.candyScreen)
			{
				GUI.Window(2, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.CandyWindow), string.Empty);
			}
			else if (this.moveCandyScreen)
			{
				GUI.Window(3, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.MoveCandyWindow), string.Empty);
			}
			else if (this.objectiveScreen)
			{
				GUI.Window(4, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.ObjectiveWindow), string.Empty);
			}
			else if (this.stickScreen)
			{
				GUI.Window(5, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.StickWindow), string.Empty);
			}
			else if (this.bugScreen)
			{
				GUI.Window(6, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.BugWindow), string.Empty);
			}
			else if (this.personScreen)
			{
				GUI.Window(7, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.personWindow), string.Empty);
			}
			else if (this.princessScreen)
			{
				GUI.Window(9, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.princessWindow), string.Empty);
			}
			else if (this.ringggScreen)
			{
				GUI.Window(10, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.ringggWindow), string.Empty);
			}
			else if (this.bossScreen)
			{
				GUI.Window(11, new Rect(0f, 0f, 480f, 320f), new GUI.WindowFunction(this.bossWindow), string.Empty);
			}
			if (Event.current.type == EventType.ScrollWheel)
			{
				// Inside 0..scrollLimit the wheel moves the root by delta times deltaTime times
				// 40; outside it, only a move back toward the range is applied.
				if (this.objectRoot.transform.position.y == Mathf.Clamp(this.objectRoot.transform.position.y, 0f, this.scrollLimit))
				{
					this.objectRoot.transform.position = this.objectRoot.transform.position + new Vector3(0f, Event.current.delta.y * (Time.deltaTime * 40f), 0f);
				}
				else
				{
					if (this.objectRoot.transform.position.y < 0f && Event.current.delta.y > 0f)
					{
						this.objectRoot.transform.position = this.objectRoot.transform.position + new Vector3(0f, Event.current.delta.y * (Time.deltaTime * 40f), 0f);
					}
					if (this.objectRoot.transform.position.y > 0f && Event.current.delta.y < 0f)
					{
						this.objectRoot.transform.position = this.objectRoot.transform.position + new Vector3(0f, Event.current.delta.y * (Time.deltaTime * 40f), 0f);
					}
				}
			}
		}
		else
		{
			// In this branch no panels, save handling or scrolling run.
			GUI.Window(8, new Rect(80f, 100f, 320f, 140f), new GUI.WindowFunction(this.UpdateCreator), "Old Level Editor Detected !  \n Please update level editor to latest version. :)");
		}
	}
}
