/*
 * Applies one of three string tables to a fixed list of UI Text objects and saves the choice under
 * the ui_language preference. Awake restores the saved language, or Russian when none is saved; a
 * stored value other than 0, 1 or 2 leaves the texts unchanged. The firstTime flag keeps that
 * first restoring call silent, while later button calls also play a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectUILanguage : MonoBehaviour {

    /// <summary>
    /// Tutorial.setAudioArray reads these same values to pick its voice-over set.
    /// </summary>
    public static int ENGLISH = 0;
    public static int RUSSIAN = 1;
    public static int KAZAKH = 2;

    public ButtonsAudioManager buttonsAudioScript;
    public Text[] uiTexts;
    public string[] englishUI, russianUI, kazakhUI; 
    private bool firstTime;


    private void Awake()
    {
        firstTime = true;

        if (PlayerPrefs.HasKey("ui_language"))
        {
            if (PlayerPrefs.GetInt("ui_language") == ENGLISH)
            {
                setUILanguageToEnglish();
            }
            else if (PlayerPrefs.GetInt("ui_language") == RUSSIAN)
            {
                setUILanguageToRussian();
            }
            else if (PlayerPrefs.GetInt("ui_language") == KAZAKH)
            {
                setUILanguageToKazakh();
            }
        }
        else
        {
            setUILanguageToRussian();
        }
    }

    public void setUILanguageToEnglish()
    {
        if (!firstTime)
        {
            buttonsAudioScript.playClickAudio();
        } else
        {
            firstTime = false;
        }

        PlayerPrefs.SetInt("ui_language", ENGLISH);
        // Each string array is indexed in step with uiTexts, so it needs at least uiTexts.Length
        // entries.
        for (int i = 0; i < uiTexts.Length; i++)
        {
            uiTexts[i].text = englishUI[i];
        }
    }

    public void setUILanguageToRussian()
    {
        if (!firstTime)
        {
            buttonsAudioScript.playClickAudio();
        } else
        {
            firstTime = false;
        }

        PlayerPrefs.SetInt("ui_language", RUSSIAN);
        for (int i = 0; i < uiTexts.Length; i++)
        {
            uiTexts[i].text = russianUI[i];
        }

    }

    public void setUILanguageToKazakh()
    {
        if (!firstTime)
        {
            buttonsAudioScript.playClickAudio();
        } else
        {
            firstTime = false;
        }

        PlayerPrefs.SetInt("ui_language", KAZAKH);
        for (int i = 0; i < uiTexts.Length; i++)
        {
            uiTexts[i].text = kazakhUI[i];
        }
    }
}
