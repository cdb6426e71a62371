/*
 * Flies the player ball along a list of landing points, one arc per segment, and sets the note
 * scroller's speed to match. Each segment lasts wholeNoteLengthInSeconds / durations[i], and the
 * song's BPM scaled by tempoPercentage sets the whole-note length. A tap in Update toggles pause
 * and Time.timeScale. Each LateUpdate then calls UpdateMove, which advances the ball and sets or
 * clears the per-group flags read through isPlayerInVicinity. startRunning must supply the path
 * first, and landing on the last point ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MoveInTSeconds : MonoBehaviour {

	public Text touchPositionText;

	public GameObject TrajectoryPointPrefeb;

	private Vector3 startPosition;
	private Vector3 endPosition;

	private float timeToTravel;

	private float dotTimer;

	public float dotPointInstantiationTimeDifference;

	public ReadDataFromFile dataReaderScript;

	public Text fadeInAndOutTextInCenter;

	private bool startWay;

	private int speed;

	private bool isPaused;

	private float t;

	private float flightTime;
	private float lerpFraction;
	private List<Vector3> landingPositions;
	/// <summary>
	/// Divisors of the whole-note length, parallel to landingPositions: entry i sets how long the
	/// segment leaving point i lasts.
	/// </summary>
	private List<float> durations;
	private float timer;
	private int listIndex;

	public GameObject PathSaver;

	/// <summary>
	/// The sine term adds 1.5 × sin(π·fraction), so at mid-segment the ball sits 1.5 units above
	/// the straight line and is back on it at both ends.
	/// </summary>
	private Vector3 bending = new Vector3(0f, 1.5f, 0f);

	private float moveTimer;

	public GameObject Instantiations;

	private Vector3 supposedPositionOfTheNotes;

	private float notesPositionErrorMargin;

	//we need bpm so we know what 16th is ...
	public int bpm;
	public MoveLeftSprite moveLeftScriptOfInstantiations;

	private float wholeNoteLengthInSeconds;
	public int tempoPercentage = 50;

	public Text HandlePercentageText;

	private float universalTime;

	private float averageMarginErrorPerDistance;

	private Vector3 ballCoordinates;
	private Vector3 s;
	private Vector3 e;
	private Vector3 InstantiationsCoordinates;

	private float instantiationsTimer;
	private float notesTravelTime;

	private float notesTravelDistance;

	/// <summary>
	/// One flag per point from firstGroupStartIndexAfterTheInitialPath onward; entry k is true
	/// while the ball is near group k's landing point.
	/// </summary>
	private List<bool> groupVicinitiesRelativeToThePlayer;

	private int currentListeningNoteGroup;

	/// <summary>
	/// Points before this index form a lead-in with no note group; group k lands on
	/// landingPositions[this + k].
	/// </summary>
	private int firstGroupStartIndexAfterTheInitialPath;

	private int startLightingNotesIndex;

	private int lastGroupIndex;

	private Color starColor = new Color(216f / 256, 80f / 256, 19f / 256);

	private bool isInTutorialMode;

	private bool rightNotesPlayed;

	private bool stopJumping;

	public GameObject TapPopUpPanel;

	private bool touchingTheScreen;


	/// <summary>
	/// Starts paused with the tap pop-up hidden, so nothing moves until the first qualifying tap;
	/// speed reads 0 if its PlayerPrefs key is absent.
	/// </summary>
	void Awake() {

		stopJumping = false;

		isInTutorialMode = false;

		rightNotesPlayed = false;

		touchingTheScreen = false;

		TapPopUpPanel.SetActive(false);


		bpm = 120;

		lastGroupIndex = -1;

		currentListeningNoteGroup = 0;

		QualitySettings.vSyncCount = 0;

		groupVicinitiesRelativeToThePlayer = new List<bool>();

		instantiationsTimer = 0;
		notesPositionErrorMargin = 0;

		averageMarginErrorPerDistance = 0;

		supposedPositionOfTheNotes = Instantiations.transform.position;

		moveTimer = 0;
		dotTimer = 0;
		landingPositions = new List<Vector3>();
		listIndex = 0;
		timer = 0;
		t = 0;
		timeToTravel = 0f;
		isPaused = true;

		speed = PlayerPrefs.GetInt("speed");
		int speedDivider = speed/5;

		startWay = false;
	}

	/// <summary>
	/// Returns false while no path is loaded or while paused; otherwise groupIndex must lie within
	/// the flag list.
	/// </summary>
	public bool isPlayerInVicinity(int groupIndex) {
		if (lastGroupIndex != groupIndex) {
			lastGroupIndex = groupIndex;
		}
		if (groupVicinitiesRelativeToThePlayer.Count == 0) {
			return false;
		}
		return groupVicinitiesRelativeToThePlayer[groupIndex] && !isPaused;
	}

	/// <summary>
	/// Slider steps are 5 %, so a value of 20 gives 100 %. The scroller speed needs the path and
	/// durations from startRunning.
	/// </summary>
	public void SliderValueChanged(float value) {

		tempoPercentage = 5 * (int) value;

		wholeNoteLengthInSeconds = calculateWholeNoteLengthInSecondsTimeUnderPercentageOfBPM();
		universalTime = wholeNoteLengthInSeconds / 8;

		moveLeftScriptOfInstantiations.setSpeed((landingPositions[1].x - landingPositions[0].x) / (wholeNoteLengthInSeconds / durations[0]));


		HandlePercentageText.text = tempoPercentage + "%";
	}

	/// <summary>
	/// Four beats at the scaled tempo: at 120 BPM and 50 %, 120 × 0.5 = 60, 60 / 60 = 1, and × 4
	/// gives 4 seconds. The bpm field is overwritten from the song on each call.
	/// </summary>
	private float calculateWholeNoteLengthInSecondsTimeUnderPercentageOfBPM() {
		bpm = dataReaderScript.getBPMOfTheCurrentSong();
		return 4 * (60 / (bpm * (tempoPercentage / 100f)));
	}


	/// <summary>
	/// Places the ball on the first point, stores the path, adds one vicinity flag per point from
	/// index onward and sets the scroller speed. The first segment runs from point 0 to point 1
	/// over wholeNoteLengthInSeconds / durations[0], and listIndex ends at 1.
	/// </summary>
	public void startRunning(List<Vector3> listOfPositions, List<float> durationsList, int index, bool tutorial) {

		isInTutorialMode = tutorial;

		transform.position = listOfPositions[0]; 
		Camera.main.GetComponent<CompleteCameraController>().setOffset();
		landingPositions = listOfPositions;

		durations = durationsList;

		firstGroupStartIndexAfterTheInitialPath = index;

		startLightingNotesIndex = index + 1;

		wholeNoteLengthInSeconds = calculateWholeNoteLengthInSecondsTimeUnderPercentageOfBPM();
		universalTime = wholeNoteLengthInSeconds / 8;


		for (int i = 0; i < listOfPositions.Count; i++) {
			// Reads durations[i] for every position, including the last, so durationsList must be
			// at least as long as the position list.
			notesTravelTime += wholeNoteLengthInSeconds / durations[i];

			if (i >= firstGroupStartIndexAfterTheInitialPath) {
				groupVicinitiesRelativeToThePlayer.Add(false);
			}
		}

		timeToTravel = wholeNoteLengthInSeconds/durations[listIndex];
		notesTravelDistance = landingPositions[(landingPositions.Count - 1)].x - landingPositions[0].x;

		s = Instantiations.transform.position;
		e = s + Vector3.left * notesTravelDistance;
		// Example: a first gap of 3 units and a first segment of 1 s give a scroll speed of 3
		// units per second.
		moveLeftScriptOfInstantiations.setSpeed((landingPositions[1].x - landingPositions[0].x) / (wholeNoteLengthInSeconds / durations[0]));

		startWay = true;

		startPosition = landingPositions[listIndex++];
		endPosition = landingPositions[listIndex];
	}

	/// <summary>
	/// Only the first touch counts. touchingTheScreen latches on its Began phase until the Ended
	/// phase, so one touch toggles pause once.
	/// </summary>
	void Update() {
		if (dataReaderScript.canStartGame() && !dataReaderScript.gameHasEnded()) {

			dotTimer += Time.smoothDeltaTime;

			if (Input.touchCount >= 1) {

				touchPositionText.text = "(" + Input.GetTouch(0).position.x + ", " + Input.GetTouch(0).position.y + ")";

				if (Input.GetTouch(0).phase == TouchPhase.Began && !touchingTheScreen) {

					// Taps above 0.90909094 of the screen height or in the left eighth of the
					// width do not toggle pause.
					if (Input.GetTouch(0).position.y < Screen.height * 0.90909094f) {

						//and the screen touch and not the UI panel's
						if ((Input.GetTouch(0).position.x > Screen.width / 8f)) {

							touchingTheScreen = true;

							if (!isPaused) {
								// With no saved language the text is English; an unrecognised
								// language value leaves the text as it was.
								if (PlayerPrefs.HasKey("ui_language")) {
									if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.ENGLISH) {
										fadeInAndOutTextInCenter.text = "Paused";
									} else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.RUSSIAN) {
										fadeInAndOutTextInCenter.text = "Приостановлено";
									} else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.KAZAKH) {
										fadeInAndOutTextInCenter.text = "Кідіртілді";
									}
								} else {
									fadeInAndOutTextInCenter.text = "Paused";
								}
								fadeInAndOutTextInCenter.GetComponent<Fade>().FadeInTextOnPause();
								Time.timeScale = 0f;

								if (!dataReaderScript.isGameInTutorialMode()) {
									TapPopUpPanel.SetActive(true);
								}
							} else {

								Time.timeScale = 1f;

								if (!dataReaderScript.isGameInTutorialMode()) {
									TapPopUpPanel.SetActive(false);
								}


								fadeInAndOutTextInCenter.GetComponent<Fade>().FadeOutTextOnUnPause();
							}

							isPaused = !isPaused;

						}
					}
				}

				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					touchingTheScreen = false;
				}
			}
		}
	}

	/// <summary>
	/// Spawns dots along a sample arc from the origin to (4, 0, 0) in steps of 0.1; at t = 0.5 the
	/// dot sits at (2, 1.5, 0).
	/// </summary>
	private void calculateTheCurveCoordinates(float range) {


		float t = 0;
		float T = 1;

		Vector3 a = Vector3.zero;
		Vector3 target = new Vector3(4, 0, 0);

		for (; t <= T; t += 0.1f) {
			Vector3 result = Vector3.Lerp(a, target, t/T);
			result.x +=  bending.x * Mathf.Sin(Mathf.Clamp01(t/T) * Mathf.PI);
			result.y += bending.y * Mathf.Sin(Mathf.Clamp01(t/T) * Mathf.PI);
			result.z += bending.z * Mathf.Sin(Mathf.Clamp01(t/T) * Mathf.PI);

			GameObject trajectoryPoint = Instantiate(TrajectoryPointPrefeb);
			trajectoryPoint.transform.position = result;

			trajectoryPoint.transform.parent = PathSaver.transform;
		}
	}

	public float getErrorMarginOfNotesParentPosition() {
		return notesPositionErrorMargin;
	}

	public float getAverageErrorMarginOfNotesPerDistance() {
		return averageMarginErrorPerDistance;
	}

	private IEnumerator Move() {
		yield return new WaitUntil (() => isPaused == false);

		float insantiationsY = Instantiations.transform.position.y;



		while (listIndex < landingPositions.Count - 1) {
			timeToTravel = wholeNoteLengthInSeconds/durations[listIndex];
			startPosition = landingPositions[listIndex++];
			endPosition = landingPositions[listIndex];

			float timeStamp = Time.time;
			float x = 0;

			while (Time.time < timeStamp + timeToTravel) {
				Vector3 currentPos = Vector3.Lerp (startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
				currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
				currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
				transform.position = currentPos;
				yield return null;
			}
			yield return new WaitForEndOfFrame();
			}
	}

	/// <summary>
	/// Moves the ball forward and the Instantiations object back by the same segment width at the
	/// same fraction. moveTimer rises a fixed 0.01 per frame, and a dot drops each time dotTimer
	/// reaches dotPointInstantiationTimeDifference.
	/// </summary>
	private IEnumerator MoveNew() {
		yield return new WaitUntil (() => isPaused == false);

		float insantiationsY = Instantiations.transform.position.y;

		while (listIndex < landingPositions.Count - 1) {
			startPosition = landingPositions[listIndex++];
			endPosition = landingPositions[listIndex];

			float timeStamp = Time.time;
			float x = 0;

			Vector3 s = Instantiations.transform.position;
			Vector3 e = s + Vector3.left * (endPosition.x - startPosition.x);

			while (moveTimer <= timeToTravel) {

				Vector3 currentPos = Vector3.Lerp (startPosition, endPosition, moveTimer/ timeToTravel);
				Vector3 notesPos = Vector3.Lerp (s, e, moveTimer / timeToTravel);//notes
				notesPos.x += bending.x * Mathf.Sin(Mathf.Clamp01(moveTimer / timeToTravel) * Mathf.PI);

				currentPos.x -= bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
				currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01(moveTimer / timeToTravel) * Mathf.PI);



				Vector3 ballCoordinates = currentPos;

				Vector3 InstantiationsCoordinates = notesPos;

				InstantiationsCoordinates.y = Instantiations.transform.position.y;
				Instantiations.transform.position = InstantiationsCoordinates;

				if (dotTimer >= dotPointInstantiationTimeDifference) {
					GameObject trajectoryPoint = Instantiate(TrajectoryPointPrefeb);
					trajectoryPoint.transform.position = currentPos;
					dotTimer = 0;
				}

				transform.position = ballCoordinates;
				moveTimer += 0.01f;
				yield return null;
			}

			moveTimer = 0;
		}
	}

	/// <summary>
	/// Let g = listIndex − firstGroupStartIndexAfterTheInitialPath. Group g−1's flag clears a fifth
	/// of the way into the segment leaving its point, and group g's flag sets at three fifths of
	/// the segment arriving at it. Example: with first index 2 and the ball flying from point 2 to
	/// point 3, g = 1, so flag 0 clears at 20 % and flag 1 sets at 60 %.
	/// </summary>
	private void UpdateMove() {
		if (!isPaused) {

			rightNotesPlayed = dataReaderScript.notesPlayedRightInCurrentDuration();

			bool buttonNotPushed = false;

			if ((listIndex - firstGroupStartIndexAfterTheInitialPath) < groupVicinitiesRelativeToThePlayer.Count
				&& ((listIndex - 1) >= firstGroupStartIndexAfterTheInitialPath && 
				    moveTimer >= timeToTravel / 5f
				    && groupVicinitiesRelativeToThePlayer[listIndex - firstGroupStartIndexAfterTheInitialPath - 1])) {

				// In tutorial mode the flag clears only once the data reader reports the right
				// notes; otherwise buttonNotPushed holds the ball in place below, and
				// colorTheBottom repeats each frame.
				if (!isInTutorialMode || (isInTutorialMode && rightNotesPlayed)) {
					groupVicinitiesRelativeToThePlayer[listIndex - firstGroupStartIndexAfterTheInitialPath - 1] = false;
				} else {
					buttonNotPushed = true;
				}

				dataReaderScript.colorTheBottom();
			}
			if (listIndex - firstGroupStartIndexAfterTheInitialPath < groupVicinitiesRelativeToThePlayer.Count && listIndex >= firstGroupStartIndexAfterTheInitialPath &&
			    moveTimer >= 3f * timeToTravel / 5f
			    && !groupVicinitiesRelativeToThePlayer[listIndex - firstGroupStartIndexAfterTheInitialPath]) {

				groupVicinitiesRelativeToThePlayer[listIndex - firstGroupStartIndexAfterTheInitialPath] = true;

				if ((listIndex - firstGroupStartIndexAfterTheInitialPath) != 0) {
					// Group 0 is skipped, so the argument here evaluates to false.
					dataReaderScript.incrementCurrentGroupOfNotes((listIndex - firstGroupStartIndexAfterTheInitialPath) == 0);
				}
			}

			// Outside tutorial mode or on the lead-in the ball keeps moving; in tutorial mode it
			// waits while the departed group's notes are unplayed.
			if (!isInTutorialMode || (isInTutorialMode && (!buttonNotPushed || rightNotesPlayed) || listIndex <= firstGroupStartIndexAfterTheInitialPath)) {

				if (moveTimer < timeToTravel) {
					Vector3 nextCoor = Vector3.Lerp(startPosition, endPosition, moveTimer / timeToTravel);
					nextCoor.y += bending.y * Mathf.Sin(Mathf.Clamp01(moveTimer / timeToTravel) * Mathf.PI);
					transform.position = nextCoor;
					moveTimer += Time.smoothDeltaTime;
				} else {

					if (listIndex > 0) {
						// Lerp clamps the fraction to 1 and sin(π) is about zero, so this snaps
						// the ball onto endPosition.
						Vector3 nextCoor = Vector3.Lerp(startPosition, endPosition, moveTimer / timeToTravel);
						nextCoor.y += bending.y * Mathf.Sin(Mathf.Clamp01(moveTimer / timeToTravel) * Mathf.PI);
						transform.position = nextCoor;
					}

					// Landing on the last point ends the game; stopJumping stops all further
					// UpdateMove calls.
					if (listIndex >= landingPositions.Count - 1) {
						stopJumping = true;
						dataReaderScript.endingTheGame();
						return;
					}

					// The next segment's time comes from the point just landed on; time past
					// timeToTravel is dropped because moveTimer restarts at 0.
					timeToTravel = (wholeNoteLengthInSeconds/durations[listIndex]);

					// With the dombra panel active, the lit group fades out over a twentieth of
					// the next segment while the next group fades in. One point before the first
					// group, only the fade-in runs.
					if (listIndex >= firstGroupStartIndexAfterTheInitialPath) {
						dataReaderScript.pingPongNotesWhenHitByPlayer();
						if (ScreenTapManager.Instance.dombraPanelActive) {
							dataReaderScript.fadeOutCurrentLitUpNoteCircleGroup(timeToTravel / 20f);
							dataReaderScript.fadeInNextToLitNoteCircleGroup(timeToTravel, false);
						}
					} else if (listIndex == firstGroupStartIndexAfterTheInitialPath - 1 && ScreenTapManager.Instance.dombraPanelActive) {
						dataReaderScript.fadeInNextToLitNoteCircleGroup(timeToTravel, true);
					}

					startPosition = landingPositions[listIndex++];
					endPosition = landingPositions[listIndex];

					moveTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Runs after every Update, so a pause toggled by a tap takes effect in the same frame; it
	/// stops once stopJumping is set.
	/// </summary>
	void LateUpdate() {
		if (!stopJumping) {
			UpdateMove();
		}
	}

	private IEnumerator PhysicsMoveEnumarator() {
		yield return new WaitUntil (() => isPaused == false);

		PhysicsMove();

		yield return 0;
		
	}

	private void PhysicsMove() {
		while (moveTimer <= timeToTravel) {
			Vector3 nextCoor2 = Vector3.Lerp(startPosition, endPosition, moveTimer / timeToTravel);

			Vector3 notHorizontal = nextCoor2;
			notHorizontal.x = transform.position.x;
			transform.position = notHorizontal;
		}
		moveTimer = 0;
	}
}
