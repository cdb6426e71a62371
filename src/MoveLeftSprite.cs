/*
 * Scrolls the object left at speed units per second in LateUpdate while unpaused, and setSpeed
 * lets another component set the pace. It starts paused; Update flips the flag on each Space press
 * and on every frame exactly one finger is down, so a held touch toggles repeatedly.
 */
using UnityEngine;

public class MoveLeftSprite : MonoBehaviour {

	public float dampingValue;
	public float speed;
	private float constant_y;
	private float constant_z;

	private bool isPaused;

	Vector3 end;
	Rigidbody2D r;

	// Use this for initialization
	void Start () {
		isPaused = true;
		QualitySettings.vSyncCount = 0;
		constant_y = transform.position.y;
		constant_z = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)  || Input.touchCount == 1) {
			isPaused = !isPaused;
		}
	}

	void LateUpdate() {
		if (!isPaused) {
			PositionChangeFunction();
		}
	}

	public void setSpeed(float s) {
		speed = s;
	}

	void FixedUpdateyyy() {
		if (!isPaused) {
			ChangePositionWithPhysics();
		}
	}

	/// <summary>
	/// Moves a damped fraction toward a point speed·dt to the left, with y and z pinned to their
	/// values at Start.
	/// </summary>
	private void LerpUpdateFunction() {
		end = new Vector3(transform.position.x - (Time.smoothDeltaTime * speed), constant_y, constant_z);
		transform.position = Vector3.Lerp(transform.position, end, dampingValue * Time.smoothDeltaTime);
	}

	private void PositionChangeFunction() {
		transform.position += Vector3.left * speed * Time.smoothDeltaTime;
	}

	private void ChangePositionWithPhysics() {
		transform.position += Vector3.left * speed * Time.deltaTime;
	}
}
