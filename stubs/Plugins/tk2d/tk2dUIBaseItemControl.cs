// Stands in for 2D Toolkit's tk2dUIBaseItemControl: the base of the tk2d UI controls.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
}
