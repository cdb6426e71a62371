/*
 * Runs the tuner tutorial's voice-over and the start of the interactive game tutorial.
 * setAudioArray chooses the clip set and folder from the saved UI language, Russian when none is
 * saved, and loads each clip through ANAMusic, storing its ID under the clip's index. Play,
 * playing checks and release then address clips by that index. The static isInTutorialMode flag
 * and the tutorialMode preference tell the tab scripts and ScreenTapManager.LoadLevel that a
 * tutorial is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Nn.Ana.Extension;

public class Tutorial : MonoBehaviour {

    public static bool isInTutorialMode = false;
    public ButtonsAudioManager buttonsAudioScript;
    public TunerTabSelected tunerTabScript;
    public TutorialTabSelected tutorialTabScript;
    public MovePerFrequency tunerBallScript;
    public Button exitTutorialButton;
    public AudioClip[] tunerTutorialAudio;
    public AudioClip[] tunerTutorialAudioRussian, tunerTutorialAudioKazakh;

    private AudioClip[] chosenAudioArray;
    private AudioSource audioSource;
    private int[] audioIDs;

    private string audioPath = "Resources/Tutorial_Audio/";
    private string lowerNotesPath = "Resources/NotesAudio/Lower/";
    private string upperNotesPath = "Resources/NotesAudio/Upper/";

    // Use this for initialization
    void Start () {
        isInTutorialMode = false;
        // At most 14 IDs fit, so no chosen clip array may have more than 14 entries.
        audioIDs = new int[14];
        audioSource = GetComponent<AudioSource>();
    }

    public void setAudioArray()
    {

        // A stored value other than 0, 1 or 2 keeps the array and folder chosen by an earlier
        // call.
        if (PlayerPrefs.HasKey("ui_language"))
        {
            if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.ENGLISH)
            {
                chosenAudioArray = tunerTutorialAudio;
                audioPath = "Resources/Tutorial_Audio/English/";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.RUSSIAN)
            {
                chosenAudioArray = tunerTutorialAudioRussian;
                audioPath = "Resources/Tutorial_Audio/Russian/";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.KAZAKH)
            {
                chosenAudioArray = tunerTutorialAudioKazakh;
                audioPath = "Resources/Tutorial_Audio/Kazakh/";
            }
        }
        else
        {
            chosenAudioArray = tunerTutorialAudioRussian;
            audioPath = "Resources/Tutorial_Audio/Russian/";
        }

        loadTunerTutorialAudio();
    }

    public void startTunerTutorial()
    {
        isInTutorialMode = true;
        buttonsAudioScript.playClickAudio();
        PlayerPrefs.SetInt("tutorialMode", 1);
        exitTutorialButton.gameObject.SetActive(true);
        // isInTutorialMode is already true here, so the tuner tab skips its click and keeps its
        // audio receiver off.
        tunerTabScript.selectTab();
        tunerBallScript.startTunerTutorial();

    }

    public void unloadTunerTutorialAudio()
    {
        // Loops over the current array's length, so this must be the same array that setAudioArray
        // loaded.
        for (int i = 0, length = chosenAudioArray.Length; i < length; i++)
        {
            ANAMusic.release(audioIDs[i]);
        }
    }

    private void loadTunerTutorialAudio()
    {
        for (int i = 0, length = chosenAudioArray.Length; i < length; i++)
        {
            // Names starting with U or L are note samples from the shared note folders; all other
            // names come from the language folder. Every name must be non-empty, since its first
            // character is read.
            if (chosenAudioArray[i].name[0] == 'U')
            {
                audioIDs[i] = ANAMusic.load(upperNotesPath + chosenAudioArray[i].name + ".mp3", false, false, null, false);
            } else if (chosenAudioArray[i].name[0] == 'L')
            {
                audioIDs[i] = ANAMusic.load(lowerNotesPath + chosenAudioArray[i].name + ".mp3", false, false, null, false);
            } else
            {
                audioIDs[i] = ANAMusic.load(audioPath + chosenAudioArray[i].name + ".mp3", false, false, null, false);
            }
        }
    }

    public void playTunerTutorialAudio(int index)
    {
        ANAMusic.play(audioIDs[index], null);
    }

    public bool isTunerTutorialAudioPlaying(int index)
    {
        return ANAMusic.isPlaying(audioIDs[index]);
    }

    public void startInteractiveGameTutorial()
    {
        buttonsAudioScript.playClickAudio();
        // tutorialMode 1 makes ScreenTapManager.LoadLevel free tutorial audio rather than note
        // audio; song 0 with indices 0 to 11 limits play to that stretch.
        PlayerPrefs.SetInt("tutorialMode", 1);
        PlayerPrefs.SetInt("song", 0);
        PlayerPrefs.SetInt("startingIndex", 0);
        PlayerPrefs.SetInt("endingIndex", 11);
        LoadMainScene.Instance.LoadLevel(1);
    }

    public void exitTunerTutorialButton()
    {
        // Cleared before tutorialTabScript.selectTab, which does nothing while this flag is true.
        isInTutorialMode = false;

        buttonsAudioScript.playClickAudio();
        PlayerPrefs.SetInt("tutorialMode", 0);
        audioSource.Stop();
        tunerBallScript.setExitState();
        exitTutorialButton.gameObject.SetActive(false);
        unloadTunerTutorialAudio();
        tutorialTabScript.selectTab();
    }
}
