/*
 * Other scripts reach these sounds through instance, which is set in Awake. Awake also fetches the
 * object's one AudioSource, which carries the music started in Start and the one-shot clips. Each
 * play call checks Constants.isSoundOn when it runs.
 */
using UnityEngine;

/// <summary>
/// Background music and the shared button and punch sounds; nothing plays with sound off.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController instance;
    public AudioClip buttonClick, punchSound;
    AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        if (Constants.isSoundOn())
        {
            audioSource.Play();
        }
    }

    public void PlayButtonClick()
    {
        if (Constants.isSoundOn())
        {
            // PlayOneShot plays the clip over the music on the same source without replacing it.
            audioSource.PlayOneShot(buttonClick);
        }
    }

    public void PlayPunchSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(punchSound);
        }
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }
}
