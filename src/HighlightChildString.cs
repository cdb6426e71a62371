/*
 * Passes a highlight request to the HighlightString on one of the first two children. Index 0
 * selects the first child, and any other value selects the second.
 */
using UnityEngine;

public class HighlightChildString : MonoBehaviour
{

    HighlightString upperStringScript;
    HighlightString lowerStringScript;



    void Start()
    {
        upperStringScript = transform.GetChild(0).GetComponent<HighlightString>();
        lowerStringScript = transform.GetChild(1).GetComponent<HighlightString>();
    }

    public void highlightString(int index) {
        if(index == 0)
        {
            upperStringScript.highlight();
        }
        else
        {
            lowerStringScript.highlight();
        }
    }
}
