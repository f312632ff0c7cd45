/*
 * Scales a background's local scale in Awake to cover a base resolution adjusted by
 * UIAspectManager. It creates the manager first if none exists. The world-space renderer bounds
 * are converted to pixel-like sizes, using 96 per unit in portrait and 64 in landscape. These
 * sizes are compared with BaseWidth by BaseHeight times the aspect multipliers, with the two base
 * values swapped in landscape. Square screens are left unchanged.
 */
using UnityEngine;

/// <summary>
/// This script needs to be applied for a Background gameobject in which 
/// a Renderer component is attached.
/// 
/// Script is applied to apply aspect ratio and adjust the object as per the aspect ratio.
/// 
/// </summary>
[RequireComponent(typeof(Renderer))]
public class UIBackgroundUpdator_FB : MonoBehaviour
{
    public bool FitToScreen        = false;
    public int  BaseHeight         = 960;
    public int  BaseWidth          = 640;
   
    void Awake()
    {
        if(UIAspectManager.instance == null) {
            UIAspectManager.CreateInstance();
        }
        SetBackgroundScale();
    }

    void SetBackgroundScale()
    {
       // Portrait example: bounds of 6 by 10 units give 576 by 960. With multipliers of 1 the
       // targets are 640 by 960, so ScaleX is 640/576, about 1.11, and ScaleY stays 1.
       if(Screen.width < Screen.height)
        {
            float currentHeight = (this.GetComponent<Renderer>().bounds.size.y * 96);
            float currentWidth  = (this.GetComponent<Renderer>().bounds.size.x * 96);

            float newHeight         = UIAspectManager.instance.AspectMultiplier_Y * BaseHeight;
            float newWidth          = UIAspectManager.instance.AspectMultiplier_X * BaseWidth;

            float ScaleX = 1f;
            float ScaleY = 1f;

            if(!FitToScreen)
            {
                // Without FitToScreen the object only grows, and an axis already at or above its
                // target keeps a factor of 1.
                ScaleX = (currentWidth < newWidth) ? (newWidth / currentWidth) : 1f;               
                ScaleY = (currentHeight < newHeight) ? (newHeight / currentHeight) : 1f;

            }
            else
            {
                // FitToScreen stretches or shrinks each axis to match the target exactly.
                ScaleX = newWidth / currentWidth;                
                ScaleY = newHeight / currentHeight;
            }
            
            Vector3 currentScale = this.transform.localScale;
            // Multiplies the current scale rather than setting it, so each run compounds. The z
            // scale is forced to 1.
            Vector3 newScale     = new Vector3(currentScale.x * ScaleX,currentScale.y * ScaleY,1f);            
            this.transform.localScale = newScale;

            return;
        }

        if(Screen.width > Screen.height)
        {
            float currentHeight = (this.GetComponent<Renderer>().bounds.size.y * 64);
            float currentWidth  = (this.GetComponent<Renderer>().bounds.size.x * 64);

            // Landscape pairs the Y multiplier with BaseWidth and the X multiplier with
            // BaseHeight.
            float newHeight     =  UIAspectManager.instance.AspectMultiplier_Y * BaseWidth;
            float newWidth      =  UIAspectManager.instance.AspectMultiplier_X * BaseHeight;

            float ScaleX = 1f;
            float ScaleY = 1f;

            // Landscape ignores FitToScreen and only ever grows the object.
            ScaleX = (currentWidth < newWidth) ? (newWidth / currentWidth) : 1f;               
            ScaleY = (currentHeight < newHeight) ? (newHeight / currentHeight) : 1f;

            Vector3 currentScale = this.transform.localScale;
            Vector3 newScale     = new Vector3(currentScale.x * ScaleX,currentScale.y * ScaleY,1f);            
            this.transform.localScale = newScale;

            return;
            
        }

        
    }

}
