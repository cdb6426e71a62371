/*
 * Shows the login panel, hides this tab's panel and sets signed_out to 1, skipping the base tab
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignOutSelected : TabSelected {
    public GameObject loginPanel;
    public GameObject topPanel;

    public override void selectTab()
    {
        loginPanel.gameObject.SetActive(true);
        nativePanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt("signed_out", 1);
    }

}
