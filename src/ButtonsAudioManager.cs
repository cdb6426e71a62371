using UnityEngine;

/// <summary>
/// Plays the buttons' click. Sits on the object tagged ButtonsAudioSystem, and its AudioSource
/// holds the click clip.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ButtonsAudioManager : MonoBehaviour {

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void playClickAudio()
    {
        audioSource.Play();
    }

    /// <summary>
    /// The click's length in seconds; callers wait this long before they go on.
    /// </summary>
    public float getAudioPlayTime()
    {
        return audioSource.clip.length;
    }

    public void unloadAudioData()
    {
        audioSource.clip.UnloadAudioData();
    }
}
