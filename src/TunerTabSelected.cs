/*
 * Opens the tuner tab: it pauses background audio, runs the base switch and turns the tuner system
 * back on. After the click sound's play time, it enables the audio receiver unless the tuner
 * tutorial is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TunerTabSelected : TabSelected {
    public GameObject TunerAudioReceiver;
    public static bool isInTutorialMode = false;

    public override void selectTab()
    {
        backgroundAudioScript.Pause();

        base.selectTab();

        if (!Tutorial.isInTutorialMode)
        {
            buttonsScript.playClickAudio();
        }

        TunerSystem.SetActive(true);

        StartCoroutine(activateSounds());

    }

    IEnumerator activateSounds()
    {
        yield return new WaitForSeconds(buttonsScript.getAudioPlayTime());
        TunerAudioReceiver.SetActive(!Tutorial.isInTutorialMode);
        yield return null;
    }
}
