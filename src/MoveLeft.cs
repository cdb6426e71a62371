/*
 * Scrolls the object left at speed units per second in LateUpdate, starting as soon as Start runs.
 * stopMoving halts it and shifts it 4 units right, and startMoving resumes without undoing that
 * shift.
 */
using UnityEngine;

public class MoveLeft : MonoBehaviour {
	public bool isPaused;

	private float speed;

	// Use this for initialization
	void Start () {
		isPaused = false;
	}

	void LateUpdate() {
		if (!isPaused) {
			PositionChangeFunction();
		}
	}

	public void startMoving() {
		isPaused = false;
	}

	public void setSpeed(float s) {
		speed = s;
	}

	public void stopMoving() {
		isPaused = true;
		RepositionPoints(4f);
	}

	private void RepositionPoints(float range) {
		transform.position += Vector3.right * range;
	}

	private void PositionChangeFunction() {
		transform.position += Vector3.left * speed * Time.smoothDeltaTime;
	}
}
