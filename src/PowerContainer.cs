/*
 * Places four power-up buttons, the container's children at indexes 1 to 4, in a vertical column
 * for LandscapeLeft or a horizontal row for Portrait. The layout is applied once when the
 * container is enabled and again on every orientation event while it stays enabled. Only x and y
 * are set; each button keeps its own z.
 */
using UnityEngine;

public class PowerContainer : MonoBehaviour
{
	void OnEnable()
	{
		// Child 0 is never moved, and the container needs at least five children or GetChild
		// throws.
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			Transform dynamitepowerupButton = transform.GetChild(1);
			Transform starpowerupButton = transform.GetChild(2);
			Transform fireallbutton = transform.GetChild(3);
			Transform buybuttonpowerup = transform.GetChild(4);
		
			// Landscape column at x 1.15: dynamite at y 1.45, star at 2.6, fire-all at 3.75, each
			// 1.15 apart.
			dynamitepowerupButton.localPosition = new Vector3(1.15f,1.45f,dynamitepowerupButton.localPosition.z);
			starpowerupButton.localPosition = new Vector3(1.15f,2.6f,starpowerupButton.localPosition.z);
			fireallbutton.localPosition = new Vector3(1.15f,3.75f,fireallbutton.localPosition.z);
			
			// The buy button shares the star slot (y 2.6) while fire-all is active, and takes the
			// fire-all slot (y 3.75) when it is inactive.
			if(fireallbutton.gameObject.activeSelf)
			{
				buybuttonpowerup.localPosition = new Vector3(1.15f,2.6f,buybuttonpowerup.localPosition.z);
			}
			else
			{
				buybuttonpowerup.localPosition = new Vector3(1.15f,3.75f,buybuttonpowerup.localPosition.z);
			}
		}
		else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
		{
			
			Transform dynamitepowerupButton = transform.GetChild(1);
			Transform starpowerupButton = transform.GetChild(2);
			Transform fireallbutton = transform.GetChild(3);
			Transform buybuttonpowerup = transform.GetChild(4);
			
			// Portrait row at y 0.317: dynamite at x 0.2, star at -0.75, fire-all at -1.7, each
			// 0.95 apart; the buy button follows the same rule as in landscape.
			dynamitepowerupButton.localPosition = new Vector3(0.2f,0.317f,dynamitepowerupButton.localPosition.z);
			starpowerupButton.localPosition = new Vector3(-0.75f,0.317f,starpowerupButton.localPosition.z);
			fireallbutton.localPosition = new Vector3(-1.7f,0.317f,fireallbutton.localPosition.z);
			
			if(fireallbutton.gameObject.activeSelf)
			{
				buybuttonpowerup.localPosition = new Vector3(-0.75f,0.317f,buybuttonpowerup.localPosition.z);
			}
			else
			{
				buybuttonpowerup.localPosition = new Vector3(-1.7f,0.317f,buybuttonpowerup.localPosition.z);
			}
			
		}
		
		// Subscribing after the first layout means events missed while disabled are covered by the
		// placement above.
		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
	}
	
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}
	
	/// <summary>
	/// Same placement as in OnEnable; orientations other than LandscapeLeft and Portrait leave the
	/// buttons where they are.
	/// </summary>
	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		if (currentOrientation == ScreenOrientation.LandscapeLeft) {
			Transform dynamitepowerupButton = transform.GetChild(1);
			Transform starpowerupButton = transform.GetChild(2);
			Transform fireallbutton = transform.GetChild(3);
			Transform buybuttonpowerup = transform.GetChild(4);
		
			dynamitepowerupButton.localPosition = new Vector3(1.15f,1.45f,dynamitepowerupButton.localPosition.z);
			starpowerupButton.localPosition = new Vector3(1.15f,2.6f,starpowerupButton.localPosition.z);
			fireallbutton.localPosition = new Vector3(1.15f,3.75f,fireallbutton.localPosition.z);
			
			if(fireallbutton.gameObject.activeSelf)
			{
				buybuttonpowerup.localPosition = new Vector3(1.15f,2.6f,buybuttonpowerup.localPosition.z);
			}
			else
			{
				buybuttonpowerup.localPosition = new Vector3(1.15f,3.75f,buybuttonpowerup.localPosition.z);
			}
		}
		else if(currentOrientation == ScreenOrientation.Portrait)
		{
			
			Transform dynamitepowerupButton = transform.GetChild(1);
			Transform starpowerupButton = transform.GetChild(2);
			Transform fireallbutton = transform.GetChild(3);
			Transform buybuttonpowerup = transform.GetChild(4);
			
			dynamitepowerupButton.localPosition = new Vector3(0.2f,0.317f,dynamitepowerupButton.localPosition.z);
			starpowerupButton.localPosition = new Vector3(-0.75f,0.317f,starpowerupButton.localPosition.z);
			fireallbutton.localPosition = new Vector3(-1.7f,0.317f,fireallbutton.localPosition.z);
			
			if(fireallbutton.gameObject.activeSelf)
			{
				buybuttonpowerup.localPosition = new Vector3(-0.75f,0.317f,buybuttonpowerup.localPosition.z);
			}
			else
			{
				buybuttonpowerup.localPosition = new Vector3(-1.7f,0.317f,buybuttonpowerup.localPosition.z);
			}
			
		}
	}
}
