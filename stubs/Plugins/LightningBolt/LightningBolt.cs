// Stands in for the LightningBolt effect script: keeps the bolt's target and target position (nothing is drawn).
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
	public Transform target;
	public Vector3 targetPosition;
}
