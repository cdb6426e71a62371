/*
 * Runs an audio-guided tutorial when the saved "tutorialMode" preference is 1, and otherwise just
 * shows the AudioFeedback object. In tutorial mode, Start does four things in order: it picks a
 * clip set and language folder from the saved UI language, loads each clip through ANAMusic into
 * audioIDs, sets the localized banner text, and starts runGameTutorial. The coroutine plays the
 * loaded sounds one after another, waiting for each to stop before moving on. At fixed steps it
 * also fires highlights on strings, fret numbers and the hand, and lights the data reader's first
 * group. After the last clip it shows the start-game message, lets the data reader start the game
 * and turns AudioFeedback back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTutorial : MonoBehaviour
{

    /// <summary>
    /// Base folder of the tutorial sounds. setAudioArray adds the language folder, and
    /// loadTutorialAudio adds the clip name and ".mp3". For an English clip named "a", the path is
    /// "Resources/Tutorial_Audio/English/a.mp3".
    /// </summary>
    private string audioPath = "Resources/Tutorial_Audio/";
    public GameObject tutorialPanel;
    private AudioSource audioSource;
    public GameObject AudioFeedback;
    

    /// <summary>
    /// Only the names of these clips are used, to build file paths. Playback goes through ANAMusic
    /// handles, not through these AudioClip objects.
    /// </summary>
    public AudioClip[] audioClipsEnglish;
    public AudioClip[] audioClipsRussian;
    public AudioClip[] audioClipsKazakh;
    private AudioClip[] audioClips;

    private string messageAfterTutorialAudioHalts;

    public HighlightChildString StringsParentScript;
    public HighlightChildNumber NumbersParentPanelScript;
    public HighlightUIDombraString upperDombraUIStringScript;
    public HighlightUIDombraString lowerDombraUIStringScript;
    public HighlightHand highlightHandScript;

    /// <summary>
    /// ANAMusic handles, one for each clip at the same index. The 14 slots match the 14 steps of
    /// runGameTutorial, so the chosen clip array must hold exactly 14 clips: loadTutorialAudio
    /// writes one slot for each clip, and the coroutine plays indices 0 to 13.
    /// </summary>
    private int[] audioIDs;

    private ReadDataFromFile dataReaderScript;

    public Text pauseContinueStartText;

    void Start()
    {
        messageAfterTutorialAudioHalts = string.Empty;
        audioIDs = new int[14];
        // This lookup runs before the mode check, so an object tagged "DataReader" with
        // ReadDataFromFile is needed in both modes.
        dataReaderScript = GameObject.FindGameObjectWithTag("DataReader").GetComponent<ReadDataFromFile>();
        if (PlayerPrefs.GetInt("tutorialMode") == 1)
        {
            tutorialPanel.SetActive(true);
            audioSource = GetComponent<AudioSource>();
            // setAudioArray must run before loadTutorialAudio, because it sets audioClips and the
            // folder that loading reads.
            setAudioArray();
            loadTutorialAudio();
            changePauseStartTextInTutorialMode();
            // The coroutine is started by its name string, which lets stopGameTutorial stop it
            // with StopCoroutine using the same name.
            StartCoroutine("runGameTutorial");
        }
        else
        {
            AudioFeedback.SetActive(true);
            tutorialPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Releases each handle. It reads audioClips, which is only set on the tutorial-mode path of
    /// Start.
    /// </summary>
    public void unloadTutorialAudio()
    {
        var size = audioClips.Length;
        for (int i = 0; i < size; i++)
        {
            ANAMusic.release(audioIDs[i]);
        }
    }
    private void loadTutorialAudio()
    {
        var size = audioClips.Length;
        for (int i = 0; i < size; i++)
        {
            audioIDs[i] = ANAMusic.load(audioPath + audioClips[i].name + ".mp3", false, false, null, false);
        }
    }
    /// <summary>
    /// With no saved "ui_language" key, it falls back to Russian. A saved value matching none of
    /// the three languages leaves the banner as it is, and the after-tutorial message stays empty.
    /// </summary>
    public void changePauseStartTextInTutorialMode()
    {
        if (PlayerPrefs.HasKey("ui_language"))
        {
            if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.ENGLISH)
            {
                pauseContinueStartText.text = "We are in tutorial mode!";
                messageAfterTutorialAudioHalts = "Tap on the screen to start a new game!";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.RUSSIAN)
            {
                pauseContinueStartText.text = "Мы находимся в режиме обучения!";
                messageAfterTutorialAudioHalts = "Нажмите на экран, чтобы начать новую игру!";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.KAZAKH)
            {
                pauseContinueStartText.text = "Біз оқыту режиміндеміз!";
                messageAfterTutorialAudioHalts = "Жаңа ойын бастау үшін экранға басыңыз!";
            }
        }
        else
        {
            pauseContinueStartText.text = "Мы находимся в режиме обучения!";
            messageAfterTutorialAudioHalts = "Нажмите на экран, чтобы начать новую игру!";
        }
    }

    /// <summary>
    /// The fallback is the same as for the banner text. An unmatched saved value leaves audioClips
    /// unset. Because audioPath is appended to, each call adds another language folder.
    /// </summary>
    public void setAudioArray()
    {
        if (PlayerPrefs.HasKey("ui_language"))
        {
            if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.ENGLISH)
            {
                audioPath += "English/";
                audioClips = audioClipsEnglish;

            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.RUSSIAN)
            {
                audioClips = audioClipsRussian;
                audioPath += "Russian/";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.KAZAKH)
            {
                audioClips = audioClipsKazakh;
                audioPath += "Kazakh/";
            }
        }
        else
        {
            audioClips = audioClipsRussian;
            audioPath += "Russian/";
        }
    }


    private void playAudio(int index)
    {
        ANAMusic.play(audioIDs[index], null);
    }

    private bool isAudioPlaying(int index)
    {
        return ANAMusic.isPlaying(audioIDs[index]);
    }

    /// <summary>
    /// Only stops the sequence. A clip already playing, highlight effects already started and the
    /// hidden AudioFeedback are left as they are.
    /// </summary>
    public void stopGameTutorial()
    {
        StopCoroutine("runGameTutorial");
    }

    IEnumerator runGameTutorial()
    {

        int audioIndex = 0;
        
        // Hidden for the whole sequence and shown again after the last clip.
        AudioFeedback.SetActive(false);

        playAudio(audioIndex);
        // WaitUntil checks once per frame. The lambda captures audioIndex, which is only
        // incremented after the wait ends, so it always polls the clip just started.
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        // Index 0 is the upper string. The in-scene string and its UI counterpart flash together.
        StringsParentScript.highlightString(0);
        upperDombraUIStringScript.highlight();
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;


        // A one-second pause before the next clip starts.
        yield return new WaitForSeconds(1);
        playAudio(audioIndex);
        StringsParentScript.highlightString(1);
        lowerDombraUIStringScript.highlight();
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        yield return new WaitForSeconds(1);
        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;


        playAudio(audioIndex);
        // HighlightChildNumber maps 1 and 2 to its first and second labels, and 0 to its last
        // label.
        NumbersParentPanelScript.highlightNumber(1);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        NumbersParentPanelScript.highlightNumber(2);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        NumbersParentPanelScript.highlightNumber(0);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        highlightHandScript.highlight();
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;



        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;


        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        dataReaderScript.greenLightTheFirstGroup();
        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;


        playAudio(audioIndex);
        dataReaderScript.redLightTheFirstGroup();
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...
        audioIndex++;

        playAudio(audioIndex);
        yield return new WaitUntil(() => !isAudioPlaying(audioIndex)); //Wait until the audio is done...

        // Set by changePauseStartTextInTutorialMode in Start, in the chosen language.
        pauseContinueStartText.text = messageAfterTutorialAudioHalts;
        // Runs only after the fourteenth clip (index 13) has finished.
        dataReaderScript.startGameInTutorialMode();
        AudioFeedback.SetActive(true);
        yield return 0;
    }
    /// <summary>
    /// audioSource is only fetched on the tutorial-mode path of Start.
    /// </summary>
    private void exitGameTutorial()
    {
        audioSource.Stop();
        AudioFeedback.SetActive(true);
    }
}
