using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


/**

     This script is attached to the main menu canvas, which contains the panel with the UI flipping book images...



     */
public class LoadMainScene : MonoBehaviour
{

    public AudioFeedbackTuner audioFeedbackScript;          //Component With the Dombra-playing...
    public Tutorial tutorialScript;                         //For some reason, tutorial Script must be loaded here...
    public ButtonsAudioManager buttonsAudioScript;          //Buttons audio-manager...
    public BackgroundAudioManager backgroundAudioScript;    //Background (home-screen) audio-manager...

    public static LoadMainScene Instance;
    /**
     Attach the loading screen here...                  */
    public GameObject loadingPanel;



    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Every scene load resets timeScale to 1, so a pause at 0 does not carry into the new
        // scene.
        Time.timeScale = 1;
    }
    void Awake()
    {
        Instance = this; //Have a static reference to Load my AudioFeedBack...
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }



    IEnumerator LoadAsynchronouslyMenuScene(int buildIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Single);
        while (!operation.isDone)
        {
            // Unity reports async progress up to 0.9 before activation, so dividing by 0.9 maps it
            // onto 0..1.
            float progress = Mathf.Clamp01(operation.progress / .9f);

            yield return null;
        }

        yield return null;
    }

    public void LoadLevel(int buildIndex)
    {
        Time.timeScale = 1;
        // The microphone and menu audio are released before the scene is replaced.
        audioFeedbackScript.EndMicrophoneInput();
        loadingPanel.SetActive(true);
        backgroundAudioScript.unloadAudioData();
        buttonsAudioScript.unloadAudioData();
        SceneManager.LoadScene(buildIndex); 
    }


    IEnumerator LoadAsynchronously(int buildIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Single);
        // While activation is held, progress stops at 0.9 and isDone stays false, hence the 0.9
        // loop bound.
        operation.allowSceneActivation = false;
        while (operation.progress < 0.9f)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);
            yield return null;
        }
        // The scene is ready here; it is held 3 more seconds before activation.
        yield return new WaitForSeconds(3);
        operation.allowSceneActivation = true;
        yield return null;
    }

    void Update()
    {
        
    }
}
