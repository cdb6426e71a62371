using UnityEngine;

/// <summary>
/// The panel that starts a part of the chosen song. songNames are the song buttons' names in song
/// order, so the name RecordSongName saved gives the song's index.
/// </summary>
public class EditSongsByPartsPanel : MonoBehaviour {

    public string[] songNames;
    public int barsPerPart = 4;

    void Start()
    {
        // The i-th part button starts part i.
        SetPartButtonProperties[] partButtons = GetComponentsInChildren<SetPartButtonProperties>();
        for (int i = 0; i < partButtons.Length; i++)
        {
            partButtons[i].setPartIndex(i);
        }
    }

    /// <summary>
    /// Part 0 is bars 0 to barsPerPart - 1, part 1 the next barsPerPart bars, and so on.
    /// </summary>
    public void goToGameScene(int partIndex)
    {
        PlayerPrefs.SetInt("song", System.Array.IndexOf(songNames, PlayerPrefs.GetString("chosenSongName")));
        PlayerPrefs.SetInt("startingIndex", partIndex * barsPerPart);
        PlayerPrefs.SetInt("endingIndex", (partIndex + 1) * barsPerPart - 1);
        PlayerPrefs.SetInt("tutorialMode", 0);
        LoadMainScene.Instance.LoadLevel(1);
    }
}
