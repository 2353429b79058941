/*
 * Plays one clip without looping on a spawned object, then destroys that object once the clip's
 * length has passed.
 */
using UnityEngine;

public class SoundBuble : MonoBehaviour
{
    public AudioSource Sorce;

    private void Start()
    {
        
    }

    public void SetupSound(AudioClip soundClip, float Volume = 1f)
    {
        Sorce.clip = soundClip;
        Sorce.Play();
        Sorce.loop = false;
        Sorce.volume = Volume;
        Destroy(gameObject, Sorce.clip.length);
    }
}
