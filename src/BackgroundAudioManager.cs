using UnityEngine;

/// <summary>
/// The menu's music. Its AudioSource holds the music clip and loops it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BackgroundAudioManager : MonoBehaviour {

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play()
    {
        audioSource.Play();
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public bool isPlaying()
    {
        return audioSource.isPlaying;
    }

    public void unloadAudioData()
    {
        audioSource.clip.UnloadAudioData();
    }
}
