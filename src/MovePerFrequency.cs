using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Moves the marker sideways by the gap between the detected pitch and the selected string's
/// target, and grows it toward final_ball_scale once the gap is zero.
/// </summary>
public class MovePerFrequency : MonoBehaviour {


	public GameObject TunerAudio;							// tuner audio
	public GameObject QuadGrid;
	public GameObject OuterCircle;							// the outer wall
	public Text frequencyText;
	private const int ERROR_MARGIN = 1;						// error caused by multiple interval noises
	private float timer;									// timer used to update the position of the ball
	private float pitchTimer;								// pitch timer
	private int currentFr;
	private int relativeFrequencyDifferenceFromCenter;
	private int lastplayedFr;
	private List<int> detectedPitches;
	
	private Vector3 rulerCenter;							// center of the ruler
	private  Vector3 target;								// target where the ball has to go to

	// scale the ball to the outer circle; outer circle relativity works when D is played
	private float quadGridWidth;
	private float width;

	private int FREQUENCY_RELATIVITY;						// make this value relative to the which one of the string has been clicked
	private const int QUAD_DIVISION_INTO_UNITS = 80;

	public Text upperStringButtonText;
	public Text lowerStringButtonText;
	private bool ballScaledToUpperCircle;
	private bool receivedFirstFrequency;
	private float initial_ball_scale;
	public float final_ball_scale;
	
	public Image upperString;
	public Image lowerString;

	private ButtonsAudioManager buttonsAudioScript;
	private bool isInTutorialMode;
	public Tutorial tutorialScript;
	public Button[] tunerSceneButtons;

	private float scaleDifference = 0.1f;
	
	// creating this value in necessary because of floating point precision issues happening in the scaling of the ball between the inner and outer circles
	private float FLOATING_POINT_PRECISION_ERROR = 0.01f;
	
	protected Color colorDeselected = new Color (1.0f, 1.0f, 1.0f, 0.3f);

	// the scene's own scale, read once: later calls find the marker grown
	void Awake () {
		initial_ball_scale = transform.localScale.x;
	}

	// use this for initialization
	void Start () {
		configureStartingValues ();
	}


	private void configureStartingValues() {
		buttonsAudioScript = GameObject.FindGameObjectWithTag ("ButtonsAudioSystem").GetComponent<ButtonsAudioManager>();
		isInTutorialMode = false;
		// set the properties of the ball
		setBallProperties ();
		// first frequency has not been received yet
		receivedFirstFrequency = false;
		detectedPitches = new List<int> ();
		currentFr = -1;
		lastplayedFr = -1;
		timer = 0.0f;
		pitchTimer = 0.0f;
		// start the tuner for egde string
		configureLowerString (false);
	}

	/// <summary>
	/// The ruler center is fixed here at the quad grid's position; every later target is an offset
	/// from it.
	/// </summary>
	private void setBallProperties() {
		// position the ball to the behind of the quad grid
		transform.position = QuadGrid.transform.position;
        OuterCircle.transform.position = transform.position;
        rulerCenter = transform.position;
		quadGridWidth = QuadGrid.transform.localScale.x;
	}
	

	/// <summary>
	/// Outside the tutorial, pitches are taken at most once per 0.1 s. Only pitches within 40 of
	/// the target count, and the last such pitch in the list wins. With target 196, 230 gives 34
	/// and 240 is ignored.
	/// </summary>
	public void receivePitches(List<int> pitches, bool isTutorial) {
		if (pitchTimer > 0.1f || isTutorial) {
			pitchTimer = 0.0f;
			for(int i = 0; i < pitches.Count; i++) {
				if (pitches[i] <= (FREQUENCY_RELATIVITY + 40) && pitches[i] >= (FREQUENCY_RELATIVITY - 40)) {
					receivedFirstFrequency = true;
					currentFr = pitches[i];
					relativeFrequencyDifferenceFromCenter = currentFr - FREQUENCY_RELATIVITY;
					// A difference of one either way counts as in tune.
					if (Math.Abs (relativeFrequencyDifferenceFromCenter) <= 1) {
						relativeFrequencyDifferenceFromCenter = 0;
					}
				}
			}
		}
	}

	public void configureUpperString(bool playAudioClick) {
		if (playAudioClick) {
			StartCoroutine (PlayClickTuneTheEnableTunerMicrophone ());
		}
		upperString.color = Color.green;
		lowerString.color = Color.white;

		gameObject.transform.localScale = new Vector3 (initial_ball_scale, initial_ball_scale, initial_ball_scale);
		receivedFirstFrequency = false;

		upperStringButtonText.color = Color.white;
		lowerStringButtonText.color = colorDeselected;

		ballScaledToUpperCircle = false;
		// The marker starts a quarter grid left of center, the same as a difference of -20 units,
		// since 80 units span the grid.
		FREQUENCY_RELATIVITY = 146;
		// move the ball to the center
		transform.position = new Vector3 (rulerCenter.x - (quadGridWidth / 4.0f), transform.position.y, transform.position.z);
	}

	private IEnumerator PlayClickTuneTheEnableTunerMicrophone() {
		// The tuner audio object stays inactive for the click's play time and is reactivated
		// afterwards.
		TunerAudio.SetActive (false);
		yield return new WaitForEndOfFrame ();
		buttonsAudioScript.playClickAudio();
		yield return new WaitForSeconds (buttonsAudioScript.getAudioPlayTime());
		TunerAudio.SetActive (true);
	}

	public void configureLowerString(bool playAudioClick) {
		if (playAudioClick) {
			StartCoroutine (PlayClickTuneTheEnableTunerMicrophone ());
		}
		upperString.color = Color.white;
		lowerString.color = Color.green;

		gameObject.transform.localScale = new Vector3 (initial_ball_scale, initial_ball_scale, initial_ball_scale);
		receivedFirstFrequency = false;

		upperStringButtonText.color = colorDeselected;
		lowerStringButtonText.color = Color.white;

		ballScaledToUpperCircle = false;
		// The marker starts a quarter grid right of center, as for a difference of +20 units.
		FREQUENCY_RELATIVITY = 196;
		// move the ball to the center
		transform.position = new Vector3 (rulerCenter.x	+ (quadGridWidth / 4.0f), transform.position.y, transform.position.z);
	}

	public void startTunerTutorial() {
		isInTutorialMode = true;
		// configureStartingValues clears isInTutorialMode and selects the lower string, so
		// runTutorial sets the flag again and the demo runs against 196.
		configureStartingValues ();
		StartCoroutine (runTutorial ());
	}

	// run the tutorial related play and visualization
	private IEnumerator runTutorial () {
		tutorialScript.setAudioArray ();
		isInTutorialMode = true;
		TunerAudio.SetActive (false);
		// to cease the button command during the execution of the tutorial script
		for (int i = 0; i < tunerSceneButtons.Length; i++) {
			tunerSceneButtons [i].interactable = false;
		}
		List<int> pitches = new List<int>();
		int audioIndex = 0;
		tutorialScript.playTunerTutorialAudio (audioIndex);
		yield return new WaitUntil(() => tutorialScript.isTunerTutorialAudioPlaying(audioIndex) == false);
		audioIndex++;
		yield return new WaitForSeconds (1.0f);
		tutorialScript.playTunerTutorialAudio (audioIndex);
		yield return new WaitUntil(() => tutorialScript.isTunerTutorialAudioPlaying(audioIndex) == false);
		audioIndex++;

		// Feeds differences from -2 down to -16, one every 0.5 s, moving to the next clip every
		// second step.
		for (int i = 1; i <= 8; i++) {
			// add the frequency values relative to the center
			pitches.Add(FREQUENCY_RELATIVITY - 2 * i);
			receivePitches(pitches, true);
			tutorialScript.playTunerTutorialAudio (audioIndex);
			if (i%2 == 0) {
				audioIndex++;
			}
			pitches.Clear ();
			yield return new WaitForSeconds (0.5f);
		}
		tutorialScript.playTunerTutorialAudio(audioIndex);
		yield return new WaitUntil(() => tutorialScript.isTunerTutorialAudioPlaying(audioIndex) == false);
		audioIndex++;

		for (int i = 1; i <= 8; i++) {
			// add the frequency values relative to the center
			pitches.Add(FREQUENCY_RELATIVITY + 2 * i);
			receivePitches(pitches, true);
			tutorialScript.playTunerTutorialAudio (audioIndex);
			if (i%2 == 0) {
				audioIndex++;
			}
			pitches.Clear ();
			yield return new WaitForSeconds (0.5f);
		}
		tutorialScript.playTunerTutorialAudio(audioIndex);
		yield return new WaitUntil(() => tutorialScript.isTunerTutorialAudioPlaying(audioIndex) == false);
		audioIndex++;
		// create the runnightness in the point READY
		for (int i = 0; i < 10; i++) {
			// Ten in-tune readings over 5 s; audioIndex advances only after this loop.
			pitches.Add (FREQUENCY_RELATIVITY);
			receivePitches (pitches, true);
			// The same clip restarts at steps 0, 3, 6 and 9.
			if (i%3 == 0) {
				tutorialScript.playTunerTutorialAudio (audioIndex);
			}
			pitches.Clear ();
			yield return new WaitForSeconds (0.5f);
		}
		audioIndex++;
		tutorialScript.playTunerTutorialAudio ( audioIndex);
		yield return new WaitUntil(() => tutorialScript.isTunerTutorialAudioPlaying(audioIndex) == false);
		// Scene buttons stay disabled here; only setExitState enables them again.
		TunerAudio.SetActive (true);
		configureUpperString (true);
		yield return 0;
	}

	public void setExitState() {
		isInTutorialMode = false;
		for (int i = 0; i < tunerSceneButtons.Length; i++) {
			tunerSceneButtons [i].interactable = true;
		}
	}

	// Update is called once per frame
	void Update () {
		pitchTimer += Time.deltaTime;
		timer += Time.deltaTime;
		// In the tutorial the marker updates every 2 s, not every 0.1 s, so only some of the 0.5 s
		// demo readings show.
		if (isInTutorialMode) {
			if (timer > 2.0f) {
				timer = 0.0f;
				StartCoroutine (moveTheBall (relativeFrequencyDifferenceFromCenter));
				lastplayedFr = currentFr;
			}
		} else {
			if (timer > 0.1f) {
				timer = 0.0f;
				StartCoroutine (moveTheBall (relativeFrequencyDifferenceFromCenter));
				lastplayedFr = currentFr;
			}
		}

		// Until an in-range pitch arrives after a string switch, the marker stays where the
		// configure call put it.
		if (receivedFirstFrequency) {
			// smooth translation
			transform.position = Vector3.MoveTowards (transform.position, target, 100.0f*Time.deltaTime);
		}
	}


	// scale the ball and make it stay on the center
	// move it to the outer circle
	// restore the position back to the center
	private IEnumerator moveTheBall(int relativeDistance) {
		// Per step: an in-tune marker first reaches the center, then grows by 0.1; an off-tune
		// marker shrinks back to its initial scale before it moves. Once full size is flagged,
		// nothing changes until a string is configured again.
		frequencyText.text = relativeFrequencyDifferenceFromCenter + "";
		if (!ballScaledToUpperCircle) {
			if (relativeFrequencyDifferenceFromCenter == 0) {
				if (Math.Abs (gameObject.transform.localScale.x - initial_ball_scale) < FLOATING_POINT_PRECISION_ERROR) {
					// Unity compares Vector3 values approximately, so arriving through MoveTowards
					// counts as being at the center.
					if (transform.position == new Vector3 (rulerCenter.x, rulerCenter.y, rulerCenter.z)) {
						gameObject.transform.localScale += new Vector3 (scaleDifference, scaleDifference, 0.0f);
					} else {
						//x = xOrigin + vt cos Θ
						float xNew = relativeDistance * (quadGridWidth / (float)QUAD_DIVISION_INTO_UNITS);

						// The difference is 0 here, so the target is the center itself.
						Vector3 newPosition = new Vector3 (rulerCenter.x + xNew, rulerCenter.y, rulerCenter.z);
						target = newPosition;
					}
				} else if (gameObject.transform.localScale.x < final_ball_scale + FLOATING_POINT_PRECISION_ERROR) {
					if (gameObject.transform.localScale.x > initial_ball_scale) {
						gameObject.transform.localScale += new Vector3 (scaleDifference, scaleDifference, 0.0f);
						// final_ball_scale must lie a whole number of 0.1 steps above the initial
						// scale, within 0.01, or this flag is never set.
						if (Math.Abs (gameObject.transform.localScale.x - final_ball_scale) < FLOATING_POINT_PRECISION_ERROR) {
							ballScaledToUpperCircle = true;
						}
					}
				}
			} else {
				if (gameObject.transform.localScale.x > initial_ball_scale) {
					gameObject.transform.localScale -= new Vector3 (scaleDifference, scaleDifference, 0.0f);
				} else {
					//x = xOrigin + vt cos Θ
					float xNew = relativeDistance * (quadGridWidth / (float)QUAD_DIVISION_INTO_UNITS);
					// Each unit is quadGridWidth/80. With a width of 8, a difference of 10 moves
					// the target 1 to the right, and the ±40 input limit keeps it within half the
					// grid of center.
					Vector3 newPosition = new Vector3 (rulerCenter.x + xNew, rulerCenter.y, rulerCenter.z);
					target = newPosition;
				}
			}
		}
		yield return null;
	}
}
