/*
 * Keeps the speed preference as one of three integers and marks the matching label red, with the
 * other two white. Start re-applies the saved value, or medium when none is saved; a saved value
 * other than 5, 10 or 15 leaves all labels unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetSpeedInSettings : MonoBehaviour {

    /// <summary>
    /// The speed key stores these values themselves, not positions in a list.
    /// </summary>
    private const int SLOW = 5;
    private const int MEDIUM = 10;
    private const int FAST = 15;

    public Text slowText, mediumText, fastText;

    // Use this for initialization
    void Start () {

        if (PlayerPrefs.HasKey("speed"))
        {
            if (PlayerPrefs.GetInt("speed") == SLOW)
            {
                setSpeedToSlow();
            }
            else if (PlayerPrefs.GetInt("speed") == MEDIUM)
            {
                setSpeedToMedium();
            }
            else if (PlayerPrefs.GetInt("speed") == FAST)
            {
                setSpeedToFast();
            }
        }
        else
        {
            setSpeedToMedium();
        }
    }

    /// <summary>
    /// Each setter clears all three colours first, so only one label stays red.
    /// </summary>
    private void deselectSpeedTexts()
    {
        fastText.color = Color.white;
        mediumText.color = Color.white;
        slowText.color = Color.white;
    }

    public void setSpeedToSlow()
    {
        PlayerPrefs.SetInt("speed", SLOW);
        deselectSpeedTexts();
        slowText.color = Color.red;
    }

    public void setSpeedToMedium()
    {
        PlayerPrefs.SetInt("speed", MEDIUM);
        deselectSpeedTexts();

        mediumText.color = Color.red;
    }

    public void setSpeedToFast()
    {
        PlayerPrefs.SetInt("speed", FAST);
        deselectSpeedTexts();

        fastText.color = Color.red;
    }
}
