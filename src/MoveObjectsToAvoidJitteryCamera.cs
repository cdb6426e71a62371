using UnityEngine;

public class MoveObjectsToAvoidJitteryCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A constant 20 units per second to the left, scaled by deltaTime.
		transform.position += new Vector3(-1, 0, 0) * 20 * Time.deltaTime;
	}
}
