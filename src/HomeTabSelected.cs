/*
 * The home tab, which resets "tutorialMode" to 0 and selects itself on Start. While
 * Tutorial.isInTutorialMode is set, selection does nothing. The first selection starts background
 * audio with no click. Later ones play the click and restart background audio only if it has
 * stopped.
 */
using UnityEngine;

public class HomeTabSelected : TabSelected
{
    private bool firstAudioClick;

    private float timer;
    void Start()
    {
        timer = 0.0f;
        firstAudioClick = true;
        PlayerPrefs.SetInt("tutorialMode", 0); //Initialize it to the basic state...
        selectTab();
    }

    
    public override void selectTab()
    {
        if (!Tutorial.isInTutorialMode)
        {
            base.selectTab();
            if (!firstAudioClick)
            {
                buttonsScript.playClickAudio();
                if (!backgroundAudioScript.isPlaying())
                {
                    backgroundAudioScript.Play();
                }
            }
            else
            {
                firstAudioClick = false;
                backgroundAudioScript.Play();
            }
        }
    }
}
