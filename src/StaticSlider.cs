/*
 * The first instance to wake becomes Instance; any later one destroys its whole GameObject, so a
 * single slider remains.
 */
using UnityEngine;

public class StaticSlider : MonoBehaviour {

    public static StaticSlider Instance;

    // Use this for initialization
    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
    }
}
