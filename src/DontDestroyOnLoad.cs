/*
 * Attaches an empty Awake and has no other behaviour.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

    void Awake() {
    }
}
