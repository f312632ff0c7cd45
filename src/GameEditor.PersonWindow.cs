/*
 * Draws a window with Unity's immediate-mode GUI: a column of toggles, each setting
 * Constants.currentUser to one folder key, plus Reset and Menu buttons. The toggle flags are
 * fields that persist between GUI passes; each pass draws every toggle from its flag and stores
 * the clicked state back. Turning an entry on clears every other flag, so the toggles act as a
 * radio group. Menu sets the editor's screen flags so only blockScreen is on and moves its
 * containers back to fixed positions.
 */
using UnityEngine;

public partial class GameEditor : MonoBehaviour {

    /// <summary>
    /// Its signature fits GUI.WindowFunction; windowID is never read. It runs on every GUI event,
    /// so all of its side effects repeat each pass while a flag stays on.
    /// </summary>
    private void personWindow(int windowID)
    {   GUI.Label( new Rect(5, 5, 100, 20), "Path Of Levels : ");
        // GUI.Toggle returns the new state, which is assigned to the field and then tested, so the
        // inner check always holds when reached. Turning a toggle off runs nothing, and
        // currentUser keeps its last value.
        if(ks = GUI.Toggle(new Rect(5,30,100,20),ks, "Alex Lead"))
        { 
            if(ks)
			{
				Constants.currentUser = "Alexlead";
				// If a toggle lower in the list is clicked while this one is on, this one is still
				// drawn on in this pass. The later branch then clears it, so it is drawn off from
				// the next pass on.
				ds = false;kvc = false;res = false;kv = false;mb = false;ar = false;hr = false;pr = false;o = false;localPath = false;
			}
         }
        if(ds = GUI.Toggle(new Rect(5,50,100,20),ds, "Blake Lead"))
        { 
            if(ds)
			{
				Constants.currentUser = "Blakelead";
				ks = false;kvc = false;res = false;kv = false;mb = false;ar = false;hr = false;pr = false;o = false;localPath = false;
			}
         }
        if(kvc = GUI.Toggle(new Rect(5,70,140,20),kvc, "Casey Moreno Hale"))
        { 
            if(kvc)
			{
				Constants.currentUser = "Casey";
				ks = false;ds = false;kv = false;res = false;mb = false;ar = false;hr = false;pr = false;o = false;localPath = false;
			}
        }
        if(kv = GUI.Toggle(new Rect(5,90,100,20),kv, "Casey Dunn"))
        { 
            if(kv)
			{
				Constants.currentUser ="Caseydunn";
				ks = false;ds = false;kvc = false;res = false;mb = false;ar = false;hr = false;pr = false;o = false;localPath = false;
			}
		}
        if(mb = GUI.Toggle(new Rect(5,110,100,20),mb, "Drew Palmer"))
        { 
            if(mb)
			{
				Constants.currentUser = "Drew";
				ks = false;ds = false;kvc = false;res = false;kv = false;ar = false;hr = false;pr = false;o = false;localPath = false;
			}
		}
        if(ar = GUI.Toggle(new Rect(5,130,100,20),ar, "Emery"))
        { 
            if(ar)
			{
				Constants.currentUser = "Emery";
				ks = false;ds = false;kvc = false;res = false;kv = false;mb = false;hr = false;pr = false;o = false;localPath = false;
			}

        }
        if(hr = GUI.Toggle(new Rect(5,150,100,20),hr, "Finley"))
        { 
            if(hr)
			{
				Constants.currentUser = "Finley";
				ks = false;ds = false;kvc = false;res = false;kv = false;mb = false;ar = false;pr = false;o = false;localPath = false;
			}

        }
        if(pr = GUI.Toggle(new Rect(5,170,100,20),pr, "Gray"))
        { 
            if(pr)
			{
				Constants.currentUser = "Gray";
				ks = false;ds = false;kvc = false;res = false;kv = false;mb = false;ar = false;hr = false;o = false;localPath = false;
			}
        }
	    if(o = GUI.Toggle(new Rect(5,190,100,20),o, "Other"))
	    { 
		   if(o)
		   {
				Constants.currentUser = "Other";
			   ks = false;ds = false;kvc = false;res = false;kv = false;mb = false;ar = false;hr = false;pr = false;localPath = false;
		   }
	    }

	    if(res = GUI.Toggle(new Rect(5,210,100,20),res, "Resource"))
	    { 
		   if(res)
		   {
				Constants.currentUser = "Res";
			   ks = false;ds = false;kvc = false;o = false;kv = false;mb = false;ar = false;hr = false;pr = false;localPath = false;
		   }
	    }

	    // This branch has no inner check. Reset sets localPath to true, so on the next pass this
	    // branch sets currentUser to "Local".
	    if(localPath = GUI.Toggle(new Rect(5,230,100,20),localPath, "Local"))
	    { 

			Constants.currentUser = "Local";
			ks = false;ds = false;kvc = false;res = false;kv = false;mb = false;ar = false;hr = false;pr = false;o = false;
	
	    }

        // Reset does not touch currentUser itself. It only takes effect through the Local branch
        // on the following pass.
        if (GUI.Button(new Rect(150, 285, 80, 20), "Reset"))
        {
            ks = false; ds = false; kvc = false; res = false; kv = false; mb = false; ar = false; hr = false; pr = false; o = false; localPath = true;
        }
	     // Clearing personScreen closes this panel. blockScreen becomes the only screen flag that
	     // is true.
	     if (GUI.Button (new Rect(250,285, 80,20), "Menu")) {
            BackToBlockScreen();
	     }
    }
}
