using UnityEngine;

/// <summary>
/// Start, the input read and Update are empty virtuals, so movement happens only where a subclass
/// overrides them.
/// </summary>
public class PlayerController : MonoBehaviour {

    protected  Animator animator;
    public float speed;
    
    private float inputH;
    private float inputY;
    
    // Use this for initialization
    protected virtual void Start () {}

    // getting the input API value for the top-down 2D movement
    protected virtual void getHozixontalVerticalInputValues() {}

    protected virtual void Update () {}

    void OnCollisionTrigger2D(Collision2D col)
    {
        if (col.gameObject.tag == "Note")
        {
        }
    }
}
