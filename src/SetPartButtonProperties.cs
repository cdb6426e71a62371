/*
 * Stores a part index through setPartIndex and passes it to the parts panel's goToGameScene on
 * demand.
 */
using UnityEngine;

public class SetPartButtonProperties : MonoBehaviour {

    private int partIndex;

    public EditSongsByPartsPanel songsByPartScript;

    public void setPartIndex(int index)
    {
        partIndex = index;
    }

    public void goToTheMainGameSceneThroughPartsPanel()
    {
        songsByPartScript.goToGameScene(partIndex);
    }
}
