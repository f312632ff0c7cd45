/*
 * Plays a clip through the attached AudioSource when the object is enabled, as a one-shot, a
 * delayed play, a plain play, or a one-shot repeated every AudioDelay seconds. All of this is
 * skipped when there is no AudioSource or sound is off in GameController. Disabling cancels the
 * repeat.
 */
using UnityEngine;
using System.Collections;

public class s_playAudio : MonoBehaviour
{
    public bool PlayAudio = true;
    public AudioClip audioClip;
    public bool loopingEnabled;
    public bool PlayOneShot;
    public float PlayDelay;
    public float AudioDelay;
    public float startDelay;
 
    int i;
    void OnEnable()
    {
        if (GetComponent<AudioSource>() != null && GameController.instance.isSoundEnabled)
        {
            GetComponent<AudioSource>().loop = loopingEnabled;
            if (PlayOneShot)
            {
                GetComponent<AudioSource>().PlayOneShot(audioClip);
            }
            else
            {
                GetComponent<AudioSource>().loop = loopingEnabled;
                // A non-zero PlayDelay takes priority over PlayAudio, so the clip still plays
                // after the delay even when PlayAudio is false.
                if (PlayDelay != 0)
                {
                    GetComponent<AudioSource>().clip    = audioClip;
                    GetComponent<AudioSource>().PlayDelayed(PlayDelay);
                }
                else if (PlayAudio)
                {
                    GetComponent<AudioSource>().clip = audioClip;

                    if (AudioDelay > 0)
                    {
                        // Looping is off because InvokeRepeating drives the repetition. The first
                        // wait is startDelay; AudioDelay only sets the repeat interval.
                        GetComponent<AudioSource>().loop = false;
                        StartCoroutine("OnStartDelay", startDelay);
                    }
                    else
                    {
                        GetComponent<AudioSource>().Play();
                    }
                }
            }
        }
    }

    IEnumerator OnStartDelay(float StartDelay)
    {
        yield return new WaitForSeconds(StartDelay);
        InvokeRepeating("PlayAudioWithDelay",0.1f, AudioDelay);
    }
    void OnDisable()
    {
        CancelInvoke("PlayAudioWithDelay");
    }

    void PlayAudioWithDelay()
    {
        if (GameController.instance.isSoundEnabled)
        {
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        }
    }
    public void PlayAudioTrempoline()
    {
        if (GameController.instance.isSoundEnabled)
        {
        }
    }
    public void PlayAudioFish()
    {
        if (GameController.instance.isSoundEnabled)
        {
            i++;
            // i counts every call made while sound is on, so calls 1, 3 and 5 are silent and calls
            // 2, 4 and 6 play.
            if(i%2==0)
            {
                GetComponent<AudioSource>().PlayOneShot(audioClip);
            }
        }
    }
}
