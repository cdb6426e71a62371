/*
 * Plays dombra note sounds through the AndroidNativeAudio plugin. Start takes four presence lists
 * from the reader, one per note family, calls makePool(16) and loads an mp3 for each present note,
 * keeping the returned IDs in arrays indexed by note number. play looks up the IDs for an upper
 * and a lower note, where -1 skips that string. unloadAudio frees the same IDs and the pool, so
 * both methods depend on Start having run. The Play coroutine instead sends the AudioClip arrays
 * to two Unity AudioSources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Nn.Ana.Extension;
using UnityEngine.UI;

public class TempoChanger : MonoBehaviour
{

    public ReadDataFromFile readerScript;
    /// <summary>
    /// Every presence list and clip array is read at indices 0 to 19, so each needs at least 20
    /// entries.
    /// </summary>
    private const int NUMBER_OF_NOTES = 20;

    public AudioSource lowerAudioSource, upperAudioSource;

    public AudioClip[] lowerNotesUpHits;
    public AudioClip[] lowerNotesDownHits;
    public AudioClip[] upperNotesUpHits;
    public AudioClip[] upperNotesDownHits;
    public AudioClip[] legatoUpperNotes;
    public AudioClip[] legatoLowerNotes;

    /// <summary>
    /// A true entry at index i means that note's files are loaded; load and unload test the same
    /// flags, so they touch the same IDs.
    /// </summary>
    private List<bool> presentUpperNotes;
    private List<bool> presentLowerNotes;
    private List<bool> presentUpperLegatoNotes;
    private List<bool> presentLowerLegatoNotes;

    public Text justText;

    private int[] lowerNotesUpHitsIDs;
    private int[] lowerNotesDownHitsIDs;
    private int[] upperNotesUpHitsIDs;
    private int[] upperNotesDownHitsIDs;
    private int[] legatoUpperNotesIDs;
    private int[] legatoLowerNotesIDs;

    public float playTime;

    private int lower_0_id, lower_2_id, upper_0_id;

    /// <summary>
    /// Load paths are this folder, then the clip's asset name, then .mp3, so the file names must
    /// match the clip names.
    /// </summary>
    private string lowerNotesPath = "Resources/NotesAudio/Lower/";
    private string upperNotesPath = "Resources/NotesAudio/Upper/";
    private string legatoNotesPath = "Resources/NotesAudio/Legato/";


    // Use this for initialization
    void Start()
    {
        presentLowerNotes = readerScript.getBoolListOfPresentLowerNotes();
        presentUpperNotes = readerScript.getBoolListOfPresentUpperNotes();
        presentLowerLegatoNotes = readerScript.getBoolListOfPresentLegatoLowerNotes();
        presentUpperLegatoNotes = readerScript.getBoolListOfPresentLegatoUpperNotes();


        lowerNotesUpHitsIDs = new int[NUMBER_OF_NOTES];
        lowerNotesDownHitsIDs = new int[NUMBER_OF_NOTES];
        upperNotesUpHitsIDs = new int[NUMBER_OF_NOTES];
        upperNotesDownHitsIDs = new int[NUMBER_OF_NOTES];
        legatoUpperNotesIDs = new int[NUMBER_OF_NOTES];
        legatoLowerNotesIDs = new int[NUMBER_OF_NOTES];

        // The pool must exist before loadSoundsAndroidPlugin runs; unloadAudio releases it.
        AndroidNativeAudio.makePool(16);

        loadSoundsAndroidPlugin();
    }

    private void loadSoundsIOS()
    {
        int length = lowerNotesUpHits.Length;

        for (int i = 0; i < length; i++)
        {
            if (presentLowerNotes[i])
            {
                lowerNotesUpHits[i].LoadAudioData();
                lowerNotesDownHits[i].LoadAudioData();
            }

            if (presentUpperNotes[i])
            {
                upperNotesUpHits[i].LoadAudioData();
                upperNotesDownHits[i].LoadAudioData();
            }

            if (presentUpperLegatoNotes[i])
            {
                legatoUpperNotes[i].LoadAudioData();
            }

            if (presentLowerLegatoNotes[i])
            {
                legatoLowerNotes[i].LoadAudioData();
            }
        }
    }

    /// <summary>
    /// Reads the presence lists and IDs set in Start; ScreenTapManager.LoadLevel calls this before
    /// leaving the game scene.
    /// </summary>
    public void unloadAudio()
    {
        for (int i = 0; i < NUMBER_OF_NOTES; i++)
        {
            if (presentLowerNotes[i])
            {
                AndroidNativeAudio.unload(lowerNotesUpHitsIDs[i]);
                AndroidNativeAudio.unload(lowerNotesDownHitsIDs[i]);
            }

            if (presentUpperNotes[i])
            {
                AndroidNativeAudio.unload(upperNotesUpHitsIDs[i]);
                AndroidNativeAudio.unload(upperNotesDownHitsIDs[i]);
            }

            if (presentUpperLegatoNotes[i])
            {
                AndroidNativeAudio.unload(legatoUpperNotesIDs[i]);
            }

            if (presentLowerLegatoNotes[i])
            {
                AndroidNativeAudio.unload(legatoLowerNotesIDs[i]);
            }

        }

        // The pool is released last, after every sound loaded into it has been unloaded.
        AndroidNativeAudio.releasePool();
    }

    /// <summary>
    /// Up and down hits share one presence flag, so each present plain note loads two files and
    /// each legato note loads one.
    /// </summary>
    private void loadSoundsAndroidPlugin()
    {
        for (int i = 0; i < NUMBER_OF_NOTES; i++)
        {
            if (presentLowerNotes[i])
            {
                lowerNotesUpHitsIDs[i] = AndroidNativeAudio.load(lowerNotesPath + lowerNotesUpHits[i].name + ".mp3", false, null); 
                lowerNotesDownHitsIDs[i] = AndroidNativeAudio.load(lowerNotesPath + lowerNotesDownHits[i].name + ".mp3", false, null);
            }

            if (presentUpperNotes[i])
            {
                upperNotesUpHitsIDs[i] = AndroidNativeAudio.load(upperNotesPath + upperNotesUpHits[i].name + ".mp3", false, null);
                upperNotesDownHitsIDs[i] = AndroidNativeAudio.load(upperNotesPath + upperNotesDownHits[i].name + ".mp3", false, null);
            }

            if (presentUpperLegatoNotes[i])
            {
                legatoUpperNotesIDs[i] = AndroidNativeAudio.load(legatoNotesPath + legatoUpperNotes[i].name + ".mp3", false, null);
            }

            if (presentLowerLegatoNotes[i])
            {
                legatoLowerNotesIDs[i] = AndroidNativeAudio.load(legatoNotesPath + legatoLowerNotes[i].name + ".mp3", false, null);
            }
        }
    }

    /// <summary>
    /// Hit direction picks the up or down ID for each string. For example, upperNoteIndex 3,
    /// lowerNoteIndex -1, isHitUp true and isLegato false plays only upperNotesUpHitsIDs[3].
    /// </summary>
    public void play(int upperNoteIndex, int lowerNoteIndex, bool isHitUp, bool isLegato)
    {
        if (upperNoteIndex != -1)
        {
            int audioID;

            if (isHitUp)
            {
                audioID = upperNotesUpHitsIDs[upperNoteIndex];
            }
            else
            {
                audioID = upperNotesDownHitsIDs[upperNoteIndex];
            }

            // Legato overrides the direction choice above.
            if (isLegato)
            {
                audioID = legatoUpperNotesIDs[upperNoteIndex];
            }

            AndroidNativeAudio.play(audioID, 1f, -1f, 1, 0, 1f);
        }


        // Handled independently of the upper note, so one call can sound both strings.
        if (lowerNoteIndex != -1)
        {
            int audioID;

            if (isHitUp)
            {
                audioID = lowerNotesUpHitsIDs[lowerNoteIndex];
            }
            else
            {
                audioID = lowerNotesDownHitsIDs[lowerNoteIndex];
            }

            if (isLegato)
            {
                audioID = legatoLowerNotesIDs[lowerNoteIndex];
            }
            AndroidNativeAudio.play(audioID, 1f, -1f, 1, 0, 1f);
        }
    }

    /// <summary>
    /// Starts the AudioSource path, which has no legato option and ignores the plugin IDs.
    /// </summary>
    public void playCoroutine(int upperNoteIndex, int lowerNoteIndex, bool isHitUp)
    {
        StartCoroutine(Play(upperNoteIndex, lowerNoteIndex, isHitUp));
    }

    IEnumerator Play(int upperNoteIndex, int lowerNoteIndex, bool isHitUp)
    {
        if (upperNoteIndex != -1)
        {
            if (isHitUp)
            {
                upperAudioSource.clip = upperNotesUpHits[upperNoteIndex];
            }
            else
            {
                upperAudioSource.clip = upperNotesDownHits[upperNoteIndex];
            }
            // Setting a new clip and calling Play restarts the source, cutting off the note it was
            // playing.
            upperAudioSource.Play();
        }

        // Waits one frame, so the lower note starts a frame after the upper one.
        yield return 0;

        if (lowerNoteIndex != -1)
        {
            if (isHitUp)
            {
                lowerAudioSource.clip = lowerNotesUpHits[lowerNoteIndex];
            }
            else
            {
                lowerAudioSource.clip = lowerNotesDownHits[lowerNoteIndex];
            }
            lowerAudioSource.Play();
        }

        yield return 0;
    }
}
