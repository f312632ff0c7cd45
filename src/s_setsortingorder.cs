/*
 * Raises this object's TextMesh renderer to sorting order 1 once, at Start.
 */
using UnityEngine;

public class s_setsortingorder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = 1;
    }   
}
