using UnityEngine;

public class SetBounds : MonoBehaviour
{

    public GameObject positionSetter;

    // Use this for initialization
    void Start()
    {
        // Moves positionSetter to the sprite's left edge. Extents are half the unscaled sprite
        // width, so a width of 4 moves it 2 units left.
        positionSetter.transform.position = transform.position + Vector3.left * gameObject.GetComponent<SpriteRenderer>().sprite.bounds.extents.x;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
