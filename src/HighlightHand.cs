/*
 * Flashes the hand by calling highlight on the HighlightHandPart of each of the first five
 * children. Start gathers these into a six-slot array, of which five slots are filled.
 */
using UnityEngine;


/* Is attached to the HAND */

public class HighlightHand : MonoBehaviour
{

    HighlightHandPart[] scripts;

    void Start()
    {
        scripts = new HighlightHandPart[6];
        for (int i = 0; i < 5; i++)
        {
            scripts[i] = transform.GetChild(i).GetComponent<HighlightHandPart>();
        }
    }

    public void highlight()
    {
        for (int i = 0; i < 5; i++)
        {
            scripts[i].highlight();
        }
    }

}
