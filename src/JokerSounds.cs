/*
 * Holds the audio clips for a clown-themed set of effects as inspector-assigned fields, and
 * exposes the first instance to wake through a static reference so other code can read the clips
 * through JokerSounds.instance.
 */
using UnityEngine;

public class JokerSounds : MonoBehaviour
{
		public static JokerSounds instance;
		public AudioClip clownApear;
		public AudioClip dizziness;
		public AudioClip entryCountdown;
		public AudioClip clownLaugh;
		public AudioClip clownHitSurface;
		public AudioClip clownFall;
		public AudioClip throwVoice;
		public  AudioClip throwShock;
		public AudioClip dartHitPunch;
		public AudioClip dartHitVoice;
		public AudioClip dartRelease;
		public AudioClip dartMove;
		public AudioClip fanBreakSmoke;
		public AudioClip fanBreak;
		public AudioClip FanLoop;
		public AudioClip handShake;
		public AudioClip hit1;
		public AudioClip hit2;
		public AudioClip hit3;
		public AudioClip hit4;
		public AudioClip hit5;
		public AudioClip hit6;
		public AudioClip clownBg;
		public AudioClip makeHurdle;
        public AudioClip plasticBagBreak;
        public AudioClip objPopUpEntry;
        public AudioClip objPopUpExit;
        public AudioClip dartCountDecrease;
        public AudioClip stickyObjectDestroy;
    void Awake ()
    {
        // Only the first instance is kept; any later JokerSounds keeps its own clips but cannot be
        // reached through instance.
        if (instance==null)
		{
			instance=this;
		}
    }    
}
