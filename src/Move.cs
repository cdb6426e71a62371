/*
 * Slides the object toward a point 100 units right of its start at one unit per second, since
 * MoveTowards caps each step at Time.deltaTime; both helpers translate right at 300 × 0.1 = 30
 * units per second.
 */
using UnityEngine;
using System.Collections;

public class Move : MonoBehaviour {
	Vector3 target;

	// Use this for initialization
	void Start () {
		target = new Vector3(100, 0, 0) + transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime);
	}

	private IEnumerator moveTheBall(int frequency) {

		GetComponent<Transform>().Translate(new Vector3(300, 0, 0) * 0.1f * Time.deltaTime);

		yield return null;
	}

	private void move(int frequency) {
		GetComponent<Transform>().Translate(new Vector3(300, 0, 0) * 0.1f * Time.deltaTime);
	}
}
