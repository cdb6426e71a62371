using UnityEngine;

/// <summary>
/// Follows the player at the offset taken by setOffset, once the player has moved in the frame.
/// </summary>
public class CompleteCameraController : MonoBehaviour {

    public GameObject player;

    private Vector3 offset;

    public void setOffset()
    {
        offset = transform.position - player.transform.position;
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }
}
