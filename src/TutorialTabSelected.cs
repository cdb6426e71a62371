/*
 * Switches to the tutorial tab with a click and starts background audio if it is stopped, but does
 * nothing while the tuner tutorial runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTabSelected : TabSelected {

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
