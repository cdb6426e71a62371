using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SongsTabSelected : TabSelected {

    public override void selectTab()
    {
        if (!Tutorial.isInTutorialMode)
        {
            base.selectTab();

            buttonsScript.playClickAudio();

            if (!backgroundAudioScript.isPlaying())
            {
                backgroundAudioScript.Play();
            }
        }
    }

    /// <summary>
    /// tutorialMode 0 makes ScreenTapManager.LoadLevel release the note audio rather than tutorial
    /// audio. The bar range is the whole song. Loads build index 1 synchronously.
    /// </summary>
    public void goToMainScene(int selectedSong)
    {
        PlayerPrefs.SetInt("song", selectedSong);
        PlayerPrefs.SetInt("startingIndex", 0);
        PlayerPrefs.SetInt("endingIndex", int.MaxValue);
        PlayerPrefs.SetInt("tutorialMode", 0);
        SceneManager.LoadScene(1);
    }
}
