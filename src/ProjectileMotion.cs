using UnityEngine;

public class ProjectileMotion : MonoBehaviour {

	// property to capture the time
	private float t;
	private const float MOVEMENT_TIME = 5.0f;
	// constant accelerated by gravity 
	private float originX;
	private float originY;
	private float g = 6.0f;
	private float angle;
	private float velocity;
	private float flightTime;

	// Use this for initialization
	void Start () {
		originX = transform.position.x;
		originY  = transform.position.y;
		t = 0.0f;
		flightTime = 2.0f;
		float rangeX = 4.0f;
		angle = 60;
		Debug.Log ("angle: " + angle);
		velocity = CalculateVelocityGPerspective (flightTime, rangeX, angle);
		Debug.Log ("velocity: " + velocity);
		Debug.Log ("velocity from range: " + CalculateVelocity (flightTime, rangeX, angle));

	}
	
	/// <summary>
	/// From range R = v·cosθ·T. The same inputs give 4/(2·0.5) = 4, but only the gravity-based
	/// value drives the motion.
	/// </summary>
	float CalculateVelocity(float flTime, float range, float angle) {
		return range/(flTime*Mathf.Cos (angle*Mathf.PI/180.0f));
	}

	/// <summary>
	/// From flight time T = 2v·sinθ/g. With T = 2, g = 6 and θ = 60 this gives v = 12/(2·0.866) ≈
	/// 6.93.
	/// </summary>
	float CalculateVelocityGPerspective (float flTime, float range, float angle) {
		return flTime*g/(2.0f*Mathf.Sin (angle*Mathf.PI/180.0f));
	}

	/// <summary>
	/// For a symmetric arc, tanθ = 4H/R.
	/// </summary>
	float CalculateAngle(float maxHeight, float range) {
		return Mathf.Atan(4.0f*maxHeight/range)*Mathf.Rad2Deg;
	}


	void Old___Update () {
		t += Time.deltaTime;
		//gets coordinates
		float xv = GetXv();
		float yv = GetYv();
		transform.position = new Vector3(xv, yv, 0.0f);
	}

	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// Logs only on frames whose t falls within 0.01 s of flightTime. By then the object is
		// back at originY, about 6.93 to the right.
		if (Mathf.Abs (t - flightTime) < 0.01) {
			Debug.Log ("time up, position x: " + transform.position);
		}
		// gracefull for the movement
		float flt = t / MOVEMENT_TIME;
		// gets coordinates
		float xv = GetXv ();
		float yv = GetYv ();
		transform.position = new Vector3 (xv, yv, 0.0f);
	}

	// y = v sin Θ – 0.5 (g t^2) + yOrigin.
	float GetYv() {
		return velocity * t * Mathf.Sin (angle*Mathf.PI/180.0f) - 0.5f * (g * (t * t)) + originY;
	}
	// x = x + vt cos Θ  
	float GetXv() {
		return velocity * t * Mathf.Cos(angle*Mathf.PI/180.0f) + originX;
	}
}
