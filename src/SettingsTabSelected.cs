/*
 * Switches to its tab with a click and starts background audio if it is stopped, but only outside
 * the tuner tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsTabSelected : TabSelected {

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
}
