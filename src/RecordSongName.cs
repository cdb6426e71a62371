/*
 * Stores the text of the first child's Text under the chosenSongName preference when
 * recordSongName is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordSongName : MonoBehaviour {

    private Text thisSongName;

    private void Start()
    {
        thisSongName = transform.GetChild(0).GetComponent<Text>();
    }

    public void recordSongName()
    {
        PlayerPrefs.SetString("chosenSongName", thisSongName.text);
    }
}
