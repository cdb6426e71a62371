/*
 * Moves this object through a transform list given by startRunning, toggling pause on space or a
 * single touch. Start colours three stars from the saved speed and leaves movement paused. Each
 * frame Update advances the timer, handles input, and calls walk, which lerps toward the current
 * target and moves on once it is reached exactly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WayPoints : MonoBehaviour {

	private Transform[] wayPointList;
	public Image[] stars;
	public int currentWayPoint=0;
	private Transform targetWayPoint;
	public Text fadeInAndOutTextInCenter;
	private bool startWay;
	private int speed;
	private bool isPaused;
	private float t;
	private float flightTime;
	private const float MOVEMENT_TIME = 0.5f;

	float lerpFraction; 

	private Color starColor = new Color(0.84375f,0.3125f,0.07421875f);

	// Use this for initialization
	void Start () {
		t = 0f;
		isPaused = true;
		speed = PlayerPrefs.GetInt ("speed");
		// Integer division: speed 12 gives 2, so stars 0 and 1 get starColor and star 2 turns
		// black.
		int starCount = speed / 5;
		for (int i = 0; i < 3; i++) {
			if (i < starCount) {
				stars[i].color = starColor;
			} else {
				stars[i].color = Color.black;
			}
		}
		startWay = false;

	}

	public void startRunning(Transform[] list){
		wayPointList = list;
		startWay = true;
	}

	// Update is called once per frame
	void Update () {

		t += Time.deltaTime;
		// Fraction uses the time since the last waypoint was reached, or since Start for the first;
		// past 0.5 s it reaches 1 and Lerp lands exactly on the target.
		lerpFraction = t / MOVEMENT_TIME; 
	
		if (Input.GetKeyDown (KeyCode.Space) || (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Began)) {	
           
			// Starts paused, so the first press resumes; pausing sets timeScale 0, which also
			// freezes deltaTime and t.
			if(!isPaused == true)
			{
				if(PlayerPrefs.HasKey("ui_language")) {
					if (PlayerPrefs.GetInt ("ui_language") == SelectUILanguage.ENGLISH) {
						fadeInAndOutTextInCenter.text = "Paused";
					} else if (PlayerPrefs.GetInt ("ui_language") == SelectUILanguage.RUSSIAN) {
						fadeInAndOutTextInCenter.text = "Приостановлено";
					} else if (PlayerPrefs.GetInt ("ui_language") == SelectUILanguage.KAZAKH) {
						fadeInAndOutTextInCenter.text = "Кідіртілді";
					}
				} else {
					fadeInAndOutTextInCenter.text = "Paused";
				}
				
				Time.timeScale = 0;

			} else {
				Time.timeScale = 1;
			}

			isPaused = !isPaused;
		}
		
		// startWay is checked first, so wayPointList is not read before startRunning; walking
		// stops once currentWayPoint reaches Length - 1.
		if (startWay == true && isPaused == false && currentWayPoint<wayPointList.Length -1) {

			if(targetWayPoint == null)
			{
				targetWayPoint= wayPointList[currentWayPoint];
			}
			
			walk();
			
		}
		
	}

	private void walk(){
		transform.position = Vector3.Lerp(transform.position, targetWayPoint.position, lerpFraction); 

		if (transform.position == targetWayPoint.position) {
			currentWayPoint++;
			if(currentWayPoint<wayPointList.Length -1){
				targetWayPoint= wayPointList[currentWayPoint];
				// Restarting t makes the fraction grow from zero toward the new target.
				t = 0f;
			}
			
    	}
	}

}
