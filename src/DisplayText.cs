using UnityEngine;

/// <summary>
/// The label of a note block, on its child 0: the fret to press and how to play it.
/// </summary>
public class DisplayText : MonoBehaviour {

    /// <summary>
    /// symbol is the stroke ("↑" or "↓"), "L " for a legato or "R" for a rest.
    /// </summary>
    public void setFret(int fret, string symbol)
    {
        GetComponent<TextMesh>().text = symbol + fret;
    }
}
