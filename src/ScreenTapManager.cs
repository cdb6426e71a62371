/*
 * Runs the game scene's panel toggles and its exit. Awake publishes this object as Instance,
 * starts both flags true with DombraLine and AudioLine hidden, and subscribes to sceneLoaded so
 * every later scene load sets Time.timeScale back to 1. LoadLevel frees either the tutorial audio
 * or the microphone and note audio, depending on the tutorialMode preference. It then shows the
 * loading panel and loads the requested scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Nn.Ana.Extension;

public class ScreenTapManager : MonoBehaviour {

    public AudioFeedback audioFeedbackScript;
    public ButtonsAudioManager buttonsAudioScript;
    public GameObject DombraLine, AudioLine;
    public static ScreenTapManager Instance;
    public GameObject loadingPanel, UpperDombraPanel;
    public bool dombraPlaybackOn, dombraPanelActive;
    public GameTutorial gameTutorialScript;
    public TempoChanger dombraAudioScript;

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Time.timeScale = 1f;
    }

    private void Awake()
    {
        Instance = this;
        dombraPlaybackOn = true;
        DombraLine.SetActive(false);
        dombraPanelActive = true;
        AudioLine.SetActive(false);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void toggleDombraPanel()
    {
        // The flag holds the state before this call: true shows DombraLine and hides the upper
        // panel, and the flip at the end reverses this on the next call.
        if (dombraPanelActive)
        {
            DombraLine.SetActive(true);
            UpperDombraPanel.SetActive(false);
        } else
        {
            DombraLine.SetActive(false);
            UpperDombraPanel.SetActive(true);
        }

        buttonsAudioScript.playClickAudio();
        dombraPanelActive = !dombraPanelActive;
    }

    public void toggleDombraPlaybackAudio()
    {
 
        // After the flip below, AudioLine is visible exactly when dombraPlaybackOn is false.
        if (dombraPlaybackOn)
        {
            AudioLine.SetActive(true);
        } else
        {
            AudioLine.SetActive(false);
        }


        buttonsAudioScript.playClickAudio();
        dombraPlaybackOn = !dombraPlaybackOn;
    }

    public void LoadLevel(int buildIndex)
    {
        buttonsAudioScript.playClickAudio();

        // A value of 1 means GameTutorial owns the loaded sounds; otherwise microphone input ends
        // and TempoChanger's plugin sounds and pool are released.
        if (PlayerPrefs.GetInt("tutorialMode") == 1)
        {
            gameTutorialScript.stopGameTutorial();
            gameTutorialScript.unloadTutorialAudio();
        } else
        {
            audioFeedbackScript.EndMicrophoneInput();
            dombraAudioScript.unloadAudio();
        }

        Time.timeScale = 1f;
        loadingPanel.SetActive(true);
        StartCoroutine(LoadAsynchronouslyMenuScene(buildIndex));
    }

    IEnumerator LoadLevelPlain(int buildIndex)
    {
        yield return new WaitForSeconds(buttonsAudioScript.getAudioPlayTime());
        SceneManager.LoadScene(buildIndex);
    }

    IEnumerator LoadAsynchronouslyMenuScene(int buildIndex)
    {
        // Activation is left allowed, so the scene switches as soon as loading completes; the loop
        // only yields frames until isDone.
        AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex);

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);

            yield return null;
        }

        yield return null;
    }

    IEnumerator LoadAsynchronously(int buildIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex);
        operation.allowSceneActivation = false;

        while (operation.progress < 0.9f)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);

            yield return null;
        }

        yield return new WaitForSeconds(3f);
        operation.allowSceneActivation = true;

        yield return null;
    }
}
