/*
 * Base tab switch: selectTab hides the tuner objects, dims every ButtonText-tagged label to 30
 * percent alpha, brightens this tab's label, hides every Tab-tagged panel and finally shows
 * nativePanel. Subclasses override it to add click sounds and background audio handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabSelected : MonoBehaviour {
    public static bool isOnMainPanel = false;

    public BackgroundAudioManager backgroundAudioScript;
    public Text currentPanelText;
    private Text[] panelTexts;

    public GameObject tunerAudio;

    protected Color color = Color.white;
    protected Color colorDeselected = new Color(1f, 1f, 1f, 0.30f);

    public GameObject nativePanel;

    public GameObject TunerSystem;
    public ButtonsAudioManager buttonsScript;

    private GameObject[] panels;

    public void setButtons()
    {
        // Searched again on each call; FindGameObjectsWithTag returns only active objects, so
        // inactive panels and labels are not collected.
        GameObject[] buttonTexts = GameObject.FindGameObjectsWithTag("ButtonText");
        int i = 0;

        panelTexts = new Text[buttonTexts.Length];
        foreach (GameObject ui in buttonTexts)
        {
            panelTexts[i++] = ui.GetComponent<Text>();
        }

        panels = GameObject.FindGameObjectsWithTag("Tab");
    }

    public virtual void selectTab()
    {
        tunerAudio.SetActive(false);
        TunerSystem.SetActive(false);

        setButtons();

        // set the color of all tabs to deselected color
        foreach (Text panel in panelTexts)
        {
            panel.color = colorDeselected;
        }


        currentPanelText.color = Color.white;

        foreach (GameObject panel in panels)
        {
            panel.gameObject.SetActive(false);
        }

        // Shown last, so it stays active even if it also carries the Tab tag.
        nativePanel.gameObject.SetActive(true);
    }
}
