/*
 * Builds a playable level from an XML song chart and then tracks play through it. On wake it
 * parses the chosen song's bars into groups of one or more simultaneous notes. It places a sprite
 * per note, plus bar markers and gray rest sprites, from left to right, and labels each note with
 * its fret. It then builds paired lists of player landing points and durations and hands them to
 * the player script. During play, detected pitch names mark notes as found, Update copies that
 * onto each note sprite's impact status, and incrementCurrentGroupOfNotes scores the group and
 * advances, while only a sliding window of groups stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using UnityEngine.UI;
using System.Linq;

public class ReadDataFromFile : MonoBehaviour
{
    public Text frequencyText;
    public Transform parentOfInstantiatedObjects;
    public Transform upperStringYCoordinate, lowerStringYCoordinate;
    public TextAsset[] xmlRawFile;
    public int[] bpmsOfSongs;
	public Transform noteObject;
	public GameObject[] noteObjects;
	/// <summary>
	/// Offset added to the halving count in indexOfNoteFromTheObjectsListPerDuration. parseXmlFile
	/// sets it from the ratio of the largest to the smallest duration read. It stays at its default
	/// of 0 when that ratio is neither at most 8 nor exactly 16.
	/// </summary>
	private int noteObjectSelectionDelay;
	/// <summary>
	/// These start at 128 and 1, so any parsed duration below 128 lowers the minimum and any above
	/// 1 raises the maximum. parseXmlFile narrows them over every duration node in the selected
	/// bars, rests included.
	/// </summary>
	private int minDuration=128;
	private int maxDuration=1;

    /// <summary>
    /// One timed group from the chart: a duration, a direction string, a type ("note" or "legato",
    /// with a following rest merged in through hasRest and restDuration) and the notes sounding
    /// together. Each note is kept by position across parallel lists, so index i in every getter
    /// refers to the same note.
    /// </summary>
    public class DurationNotesFrets
    {
        public float duration;
        public string direction;
        public string noteType;

        public bool hasRest;
        /// <summary>
        /// Duration value of a rest that parseXmlFile folded into this group; it only means
        /// something when hasRest is true. placeNotesGeneral uses it to pick and size the gray rest
        /// sprite drawn after the group.
        /// </summary>
        public int restDuration;

        /// <summary>
        /// Parallel lists that addElement fills together: the string (1 or 2), fret and finger of
        /// each note, then its found flag, its derived name and its derived frequency.
        /// </summary>
        List<int> notes;
        List<int> frets;
        List<int> fingers;

        List<bool> isNoteFoundList;
        List<string> noteNamesList;
        List<int> noteFrequenciesList;

        /// <summary>
        /// Position of this group's first sprite in the owner's flat gameObjects list, set by
        /// assignFretsToNotes. Until that call it is 0, so pool lookups made earlier would all
        /// point at the first sprites.
        /// </summary>
        private int indexOfFirstNoteInTheGroup;
        public int currentGroup;

        /// <summary>
        /// Twenty-five names one semitone apart. fretToNoteNames indexes them by fret on string 1
        /// and by fret plus 5 on string 2, and the frequency table below uses the same indexing.
        /// </summary>
        public static string[] noteNames = new string[] {
                                                            "D3", // frets 0
                                                            "D#3",
                                                            "E3",
                                                            "F3",
                                                            "F#3",
                                                            "G3",
                                                            "G#3",
                                                            "A3",
                                                            "A#3",
                                                            "B3",
                                                            "C4",
                                                            "C#4",
                                                            "D4",
                                                            "D#4",
                                                            "E4",
                                                            "F4",
                                                            "F#4",
                                                            "G4",
                                                            "G#4",
                                                            "A4",
                                                            "A#4",
                                                            "B4",
                                                            "C5",
                                                            "C#5",
                                                            "D5"
                                                        };
        /// <summary>
        /// Whole-number pitches paired entry for entry with noteNames, so frequency[k] belongs to
        /// noteNames[k]. For example, string 2 at fret 3 reads index 8, which gives 233 alongside
        /// the name A#3.
        /// </summary>
        public static int[] frequency = new int[]{
                                                    146, // frets 0
                                                    156,
                                                    165,
			                                        175,
			                                        185,
                                                    196,
                                                    208,
                                                    220,
                                                    233,
                                                    247,

                                                    262,
			                                        277,
			                                        294,
			                                        311,
			                                        330,
                                                    349,
                                                    370,
                                                    392,
                                                    415,
                                                    440,

                                                    466,
			                                        494,
                			                        523,
			                                        554,
			                                        587
                                                    
                                                };

        /// <summary>
        /// Starts with empty lists and no rest. duration, direction and noteType are left for the
        /// parser to assign after construction.
        /// </summary>
        public DurationNotesFrets()
        {
            this.notes = new List<int>();
            this.frets = new List<int>();
            this.fingers = new List<int>();

            this.isNoteFoundList = new List<bool>();
            this.noteNamesList = new List<string>();
            this.noteFrequenciesList = new List<int>();

            this.hasRest = false;
        }
        /// <summary>
        /// Appends one note to all six lists at once, so they always have the same length. The
        /// found status starts false, and the name and frequency are computed from the string and
        /// fret at this moment.
        /// </summary>
        public void addElement(int note, int fret, int finger)
        {
            this.notes.Add(note);
            this.frets.Add(fret);
            this.fingers.Add(finger);

            this.isNoteFoundList.Add(false);

            this.noteNamesList.Add(fretToNoteNames(note, fret));
            this.noteFrequenciesList.Add(fretToNoteFrquency(note, fret));
        }
        public void setFirstNoteIndex(int index)
        {
            this.indexOfFirstNoteInTheGroup = index;
        }
        /// <summary>
        /// The index is the note's position inside this group, not its pool index; callers in this
        /// class pass 0 or 1. An index at or past getSize() throws from the list.
        /// </summary>
        public void setNoteFoundStatus(int index, bool b)
        {
            this.isNoteFoundList[index] = b;
        }
        public bool getNoteFoundStatus(int index)
        {
            return this.isNoteFoundList[index];
        }
        /// <summary>
        /// Turns a within-group index into a position in the owner's flat gameObjects list. For a
        /// group whose first index is 5, note 1 sits at 6.
        /// </summary>
        public int getNoteElementIndexInTheObjectsPool(int index)
        {
            return this.indexOfFirstNoteInTheGroup + index;
        }
        public string getNoteName(int index)
        {
            return this.noteNamesList[index];
        }
        public int getNoteFrequency(int index)
        {
            return this.noteFrequenciesList[index];
        }
        public int getFret(int index)
        {
            return this.frets[index];
        }
        public int getFinger(int index)
        {
            return this.fingers[index];
        }
        public int getNote(int index)
        {
            return this.notes[index];
        }
        /// <summary>
        /// Any direction other than exactly "up", including null, yields the down arrow.
        /// </summary>
        public string getSymbolicDirection()
        {
            if (this.direction == "up")
            {
                return "↑";
            }
            else
            {
                return "↓";
            }
        }
        public int getSize()
        {
            return this.notes.Count;
        }

        /// <summary>
        /// String 1 reads frequency at the fret, string 2 reads it at the fret plus 5, and any
        /// other string value gives -1. The fret is not range-checked, so string 1 accepts frets up
        /// to 24 and string 2 up to 19 before the array index throws.
        /// </summary>
        private int fretToNoteFrquency(int notes, int frets)
        {
            if (notes == 1)
            {
                return frequency[frets];
            }
            else if (notes == 2)
            {
                return frequency[frets + 5];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Spells out fret by fret the same mapping used for frequencies. String 1 at fret n gives
        /// noteNames[n] and string 2 at fret n gives noteNames[n + 5], both only for frets 0 to 19.
        /// Anything else, including an unknown string, gives "NaN". For example, string 2 at fret 0
        /// gives G3, the same name as string 1 at fret 5.
        /// </summary>
        private string fretToNoteNames(int notes, int frets)
        {
            if (notes == 1)
            {
                if (frets == 0)
                {
                    return noteNames[0];
                }
                else if (frets == 1)
                {
                    return noteNames[1];
                }
                else if (frets == 2)
                {
                    return noteNames[2];
                }
                else if (frets == 3)
                {
                    return noteNames[3];
                }
                else if (frets == 4)
                {
                    return noteNames[4];
                }
                else if (frets == 5)
                {
                    return noteNames[5];
                }
                else if (frets == 6)
                {
                    return noteNames[6];
                }
                else if (frets == 7)
                {
                    return noteNames[7];
                }
                else if (frets == 8)
                {
                    return noteNames[8];
                }
                else if (frets == 9)
                {
                    return noteNames[9];
                }
                else if (frets == 10)
                {
                    return noteNames[10];
                }
                else if (frets == 11)
                {
                    return noteNames[11];
                }
                else if (frets == 12)
                {
                    return noteNames[12];
                }
                else if (frets == 13)
                {
                    return noteNames[13];
                }
                else if (frets == 14)
                {
                    return noteNames[14];
                }
                else if (frets == 15)
                {
                    return noteNames[15];
                }
                else if (frets == 16)
                {
                    return noteNames[16];
                }
                else if (frets == 17)
                {
                    return noteNames[17];
                }
                else if (frets == 18)
                {
                    return noteNames[18];
                }
                else if (frets == 19)
                {
                    return noteNames[19];
                }
                else
                {
                    return "NaN";
                }
            }
            else if (notes == 2)
            {
                // Every branch here reads five entries further on than the matching string 1
                // branch, which matches the +5 used in fretToNoteFrquency.
                if (frets == 0)
                {
                    return noteNames[5];
                }
                else if (frets == 1)
                {
                    return noteNames[6];
                }
                else if (frets == 2)
                {
                    return noteNames[7];
                }
                else if (frets == 3)
                {
                    return noteNames[8];
                }
                else if (frets == 4)
                {
                    return noteNames[9];
                }
                else if (frets == 5)
                {
                    return noteNames[10];
                }
                else if (frets == 6)
                {
                    return noteNames[11];
                }
                else if (frets == 7)
                {
                    return noteNames[12];
                }
                else if (frets == 8)
                {
                    return noteNames[13];
                }
                else if (frets == 9)
                {
                    return noteNames[14];
                }
                else if (frets == 10)
                {
                    return noteNames[15];
                }
                else if (frets == 11)
                {
                    return noteNames[16];
                }
                else if (frets == 12)
                {
                    return noteNames[17];
                }
                else if (frets == 13)
                {
                    return noteNames[18];
                }
                else if (frets == 14)
                {
                    return noteNames[19];
                }
                else if (frets == 15)
                {
                    return noteNames[20];
                }
                else if (frets == 16)
                {
                    return noteNames[21];
                }
                else if (frets == 17)
                {
                    return noteNames[22];
                }
                else if (frets == 18)
                {
                    return noteNames[23];
                }
                else if (frets == 19)
                {
                    return noteNames[24];
                }
                else
                {
                    return "NaN";
                }
            }
            else
            {
                return "NaN";
            }
        }
        
    }


    /// <summary>
    /// Gate checked by colorTheBottom, pingPongNotesWhenHitByPlayer,
    /// fadeOutCurrentLitUpNoteCircleGroup and incrementCurrentGroupOfNotes. Awake sets it true, and
    /// after that it is only ever turned off.
    /// </summary>
    private bool playAudioOnNoteHits;
    private int currentScore;
    private int currentSongIndex;
    private Vector3 positionDifference;
    /// <summary>
    /// Groups in chart order, excluding rests, which are merged into the group before them. The
    /// group index is shared with topObjects and with the per-group middle part of jumpCoordinates
    /// and durations. gameObjects holds every note sprite, and each group finds its own sprites
    /// there through its first-note index.
    /// </summary>
    private List<DurationNotesFrets> durationsWithUnderlyingNotes;
    /// <summary>
    /// gameObjects holds every note sprite in group order, so groups of sizes 1, 2 and 1 occupy
    /// positions 0, 1–2 and 3. topObjects holds only the first sprite of each group and is indexed
    /// by group. Rest sprites and bar markers are in neither list.
    /// </summary>
    private List<Transform> gameObjects, topObjects, pathPoints;
    public MoveInTSeconds playerScript;
    public Transform pointObject;
    /// <summary>
    /// Index of the group the player is at. Only incrementCurrentGroupOfNotes advances it, and it
    /// never goes past the last group.
    /// </summary>
    private int currentGroupOfNotes;
    public Text scoreText, speedText;
    private float timer;
    private bool receivedFeedback;
    private Transform playerTransform;
    public Transform groupCollider;
    private float gameOverTimer;
    private bool isGameOver;
    public PauseMenu pauseMenu;
    /// <summary>
    /// Right edge x of the most recently placed note or rest sprite.
    /// getCenterCoordinatesFromStartingPosition writes it, and it is read for spacing and for the
    /// trailing path.
    /// </summary>
    private float generalX;
    private bool isGameStarted;
    /// <summary>
    /// Awake fills this in a fixed order: lead-in points, one landing point per group, then three
    /// trailing points. durations gets exactly one entry beside each point, so the two lists stay
    /// the same length and pair up by index.
    /// </summary>
    private List<Vector3> jumpCoordinates;
    /// <summary>
    /// Static and recreated in Awake. incrementCurrentGroupOfNotes empties it once per group.
    /// </summary>
    public static List<string> freqString;
    /// <summary>
    /// Twenty flags in each list, one per fret from 0 to 19. parseXmlFile sets a flag when any note
    /// or legato group in the selected bars uses that fret on that string, and the four getters
    /// below hand the lists out.
    /// </summary>
    public List<bool> upperStringPresentNotes, lowerStringPresentNotes;
    public List<bool> legatoUpperStringPresentNotes, legatoLowerStringPresentNotes;
    private float frequencyDisplayTimer;
    /// <summary>
    /// Size of the window of groups kept active. Awake leaves groups 0 to 24 enabled, and each time
    /// the oldest active group falls behind the camera, the group 25 places ahead of it is enabled.
    /// </summary>
    private int numberOfActiveNoteGroups;
    /// <summary>
    /// Oldest group still active; it moves forward by at most one per call to
    /// incrementCurrentGroupOfNotes.
    /// </summary>
    private int visibilityIndex;
    private Plane[] planes;
    private List<float> durations;
    /// <summary>
    /// World-space width of the orthographic main camera view. The camera must be more than this
    /// distance past a group before that group is disabled.
    /// </summary>
    private float cameraWidth;
    /// <summary>
    /// Next group that placeNotesNotingTheErrorMargin will shift; each call increments it.
    /// </summary>
    private int errorMarginSetterIndex;
    public RectTransform[] noteCursors;
    /// <summary>
    /// For each kept bar, the number of groups already stored when that bar began, which is the
    /// index of its first group. placeNotesGeneral puts a bar marker before that group.
    /// </summary>
    private List<int> startingIndicesOfBars;
    public GameObject barObject;
    public Color[] fingerColors;
    private HandController handControllerScript;
    public TempoChanger backgroundAudioScript;
    private bool isInTutorialMode;
    public Text tutorialText;

    /// <summary>
    /// The setup calls depend on their order. Parsing must come before placement.
    /// assignFretsToNotes sets each group's first pool index, which
    /// disableButTheFirstNumberOfActiveGroupsObjects then relies on. addPathAfterTheLastNote must
    /// follow both per-group passes so that coordinates and durations stay paired. Only then is the
    /// player started with the finished lists.
    /// </summary>
    private void Awake()
    {
        this.playAudioOnNoteHits = true;

        // A missing tutorialMode key reads as 0, so normal mode is the default. In tutorial mode
        // canStartGame reports false until startGameInTutorialMode is called.
        this.isInTutorialMode = PlayerPrefs.GetInt("tutorialMode")==1;
        this.isGameStarted = !this.isInTutorialMode;
        freqString = new List<string>();

        this.handControllerScript = GameObject.FindGameObjectWithTag("Hand").GetComponent<HandController>();

        // For example, an orthographic size of 5 at a 16:9 aspect gives a height of 10 and a width
        // of about 17.8 world units.
        float height = 2.0f * Camera.main.orthographicSize;
        this.cameraWidth = height * Camera.main.aspect;
        this.errorMarginSetterIndex = 0;
        this.planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);

        this.durations = new List<float>();
        this.startingIndicesOfBars = new List<int>();

        this.visibilityIndex = 0;
        this.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        this.receivedFeedback = false;
        this.frequencyDisplayTimer = 0f;
        this.timer = 0f;
        this.numberOfActiveNoteGroups = 25;
        this.currentScore = 0;
        this.isGameOver = false;
        this.gameOverTimer = 0f;
        this.positionDifference = new Vector3(4f, 0f, 0f);
        this.durationsWithUnderlyingNotes = new List<DurationNotesFrets>();
        this.currentGroupOfNotes = 0;
        this.gameObjects = new List<Transform>();
        this.jumpCoordinates = new List<Vector3>();
        this.topObjects = new List<Transform>();
        this.pathPoints = new List<Transform>();
        // This index picks the XML asset here and the BPM in getBPMOfTheCurrentSong, so xmlRawFile
        // and bpmsOfSongs must be ordered alike. A missing key selects song 0.
        this.currentSongIndex = PlayerPrefs.GetInt("song");

        string originalString = this.xmlRawFile[this.currentSongIndex].text;
        this.parseXmlFile(originalString);

        this.addPathBeforeTheFirstNote();
        this.placeNotesGeneral();
        this.assignFretsToNotes();
        this.generateLandingCoordinatesForThePlayer();
        this.disableButTheFirstNumberOfActiveGroupsObjects();
		this.getDurationsInAList();
        this.addPathAfterTheLastNote();
        this.adjustSceneToBeInTutorialMode();
        string testString = string.Empty;
        foreach(Vector3 v in this.jumpCoordinates)
        {
            testString += v.x + ", ";
        }
        // The third argument equals the number of lead-in points that addPathBeforeTheFirstNote
        // added: 1 in tutorial mode, 3 otherwise.
        this.playerScript.startRunning(
            this.jumpCoordinates, 
            this.durations, 
            this.isInTutorialMode ? 1: 3,
            this.isInTutorialMode
        );
        // Requests the interstitial up front; endingTheGame is what shows it.
        AdManager.Instance.RequestInterstitial();
    }
    /// <summary>
    /// In tutorial mode this turns off the dombraPlaybackOn flag, which gates sound playback in
    /// pingPongNotesWhenHitByPlayer.
    /// </summary>
    private void Start()
    {
        if (this.isInTutorialMode)
        {
            ScreenTapManager.Instance.dombraPlaybackOn = false;
        }
    }
    public int getBPMOfTheCurrentSong()
    {
        return this.bpmsOfSongs[this.currentSongIndex];
    }
    /// <summary>
    /// Colors the sprites of group 0 whatever the current group is. A group of any size other than
    /// 2 colors only its first sprite.
    /// </summary>
    public void greenLightTheFirstGroup()
    {
        if (this.durationsWithUnderlyingNotes[0].getSize() == 2)
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorNoteGreen();
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(1)].GetComponent<MakePlayerJump>().colorNoteGreen();
        }
        else
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorNoteGreen();
        }
    }
    /// <summary>
    /// Red counterpart of greenLightTheFirstGroup, with the same rule: both sprites for size 2,
    /// otherwise only the first.
    /// </summary>
    public void redLightTheFirstGroup()
    {
        if (this.durationsWithUnderlyingNotes[0].getSize() == 2)
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorNoteRed();
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(1)].GetComponent<MakePlayerJump>().colorNoteRed();
        }
        else
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[0].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorNoteRed();
        }
    }
    /// <summary>
    /// Writes the hint for the current group (group 0 when Awake calls this) into tutorialText,
    /// even outside tutorial mode. Labels come from ui_language as English, Russian or Kazakh, with
    /// Russian used when the key is missing or holds any other value. For one note on string 1 at
    /// fret 3 going up, the English text reads: Frets: 3(Upper String)   Direction: "↑".
    /// </summary>
    private void adjustSceneToBeInTutorialMode()
    {
        string fretsInString = string.Empty;
        string dir = "up";
        
		string[] texts_kz = new string[] {"Жоғарғы Ішек", "Астыңғы Ішек", "Пернелер", "Бағыт"};
		string[] texts_ru = new string[] {"Верхняя Струна", "Нижняя Струна", "Лады", "Направление"};
		string[] texts_en = new string[] {"Upper String", "Lower String", "Frets", "Direction"};
		string[] texts = texts_ru;
		
		if (PlayerPrefs.HasKey("ui_language"))
		{
			if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.ENGLISH)
			{
				texts = texts_en;
			}
			else if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.RUSSIAN)
			{
				texts = texts_ru;
			}
			else if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.KAZAKH)
			{
				texts = texts_kz;
			}
		}
		else
		{
			texts = texts_ru;
		}

        // Each note adds its fret, then its string label in parentheses, then a space, in group
        // order.
        for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
        {
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNote(i) == 1) // upper string
            {
                fretsInString += this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i) + "("+texts[0]+") ";
            }
            else // lower string
            {
                fretsInString += this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i) + "("+texts[1]+") ";
            }
        }
        // Only "up" gets the up arrow, the same rule as getSymbolicDirection.
        if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].direction == "up")
        {
            this.tutorialText.text = texts[2]+": " + fretsInString + "  "+texts[3]+": \"↑\"";
        }
        else
        {
            this.tutorialText.text = texts[2]+": " + fretsInString + "  "+texts[3]+": \"↓\"";
        }
    }
    /// <summary>
    /// Adds one duration per group, in group order, after the lead-in durations. A group with a
    /// merged rest contributes its shortened combined duration.
    /// </summary>
    private void getDurationsInAList()
    {
        for (int i = 0; i < this.topObjects.Count; i++)
        {
            this.durations.Add(this.durationsWithUnderlyingNotes[i].duration);
        }
    }
	/// <summary>
	/// Counts how many times duration / minDuration can be halved before it reaches 1, which is the
	/// floor of its base-2 logarithm, and adds noteObjectSelectionDelay. With minDuration 4 and
	/// delay 1, a duration of 16 gives 4, which halves twice, so the index is 3; a duration of 4
	/// gives index 1. Because of integer division, a value below minDuration gives 0 halvings.
	/// </summary>
	private int indexOfNoteFromTheObjectsListPerDuration(int duration)
	{
		int i = duration/this.minDuration;
		int index=0;
		while (i>1)
		{
			i/=2;
			index++;
		}
		
		return index+this.noteObjectSelectionDelay;
	}

    /// <summary>
    /// Maps the twelve names from C4 through B4 one octave down, so a pitch read an octave high can
    /// still match a stored name. Any other name, including octave 3 and octave 5 names, yields an
    /// empty string.
    /// </summary>
    public string returnHarmonicEquivalent(string s)
    {
        if (s == "D4")
        {
            return "D3";
        }
        else if (s == "D#4")
        {
            return "D#3";
        }
        else if (s == "E4")
        {
            return "E3";
        }
        else if (s == "F4")
        {
            return "F3";
        }
        else if (s == "F#4")
        {
            return "F#3";
        }
        else if (s == "G4")
        {
            return "G3";
        }
        else if (s == "G#4")
        {
            return "G#3";
        }
        else if (s == "A4")
        {
            return "A3";
        }
        else if (s == "A#4")
        {
            return "A#3";
        }
        else if (s == "B4")
        {
            return "B3";
        }
        else if (s == "C4")
        {
            return "C3";
        }
        else if (s == "C#4")
        {
            return "C#3";
        }
        else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// All four getters return the live lists rather than copies, so a caller's changes are seen
    /// here.
    /// </summary>
    public List<bool> getBoolListOfPresentLegatoUpperNotes()
    {
        return this.legatoUpperStringPresentNotes;
    }
    public List<bool> getBoolListOfPresentLegatoLowerNotes()
    {
        return this.legatoLowerStringPresentNotes;
    }
    public List<bool> getBoolListOfPresentUpperNotes()
    {
        return this.upperStringPresentNotes;
    }
    public List<bool> getBoolListOfPresentLowerNotes()
    {
        return this.lowerStringPresentNotes;
    }
    /// <summary>
    /// Returns the note blocks outside [x_start, x_end] to the pool by deactivating them.
    /// </summary>
    public void poolGameObjectsWhenOffScreen(float x_start, float x_end)
    {
        // This only deactivates sprites. Within this class, enableParticularGroupOfNotes is the
        // only place that sets them active again. Rest sprites and bar markers are never touched
        // here.
        foreach (Transform note in this.gameObjects)
        {
            if (note.position.x < x_start || note.position.x > x_end)
            {
                note.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Marks notes of the current group as found when a received name equals the note's name, or
    /// matches it after returnHarmonicEquivalent maps the received name an octave down. Only
    /// within-group indices 0 and 1 are tested, each note's scan stops at its first new match, and
    /// found flags are never cleared here. For a group of G3 and A3 receiving [A4, G3], note 0
    /// matches G3 at j = 1 and note 1 matches A4, read as A3, at j = 0.
    /// </summary>
    public void receivePitchNoteNames(List<string> names)
    {
        int numberOfNotesThatMatter = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize();

        for (int i = 0; i < numberOfNotesThatMatter; i++)
        {
            for (int j = 0; j < names.Count; j++)
            {
                if (i == 0)
                {
                    if ((this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == names[j] ||
                    this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == returnHarmonicEquivalent(names[j])) && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(i) == false)
                    {
                        this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].setNoteFoundStatus(i, true); // note is concurrently found
                        break;
                    }
                }
                else if (i == 1)
                {
                    if ((this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == names[j] ||
                    this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == returnHarmonicEquivalent(names[j])) && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(i) == false)
                    {
                        this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].setNoteFoundStatus(i, true); // note is concurrently found
                        break;
                    }
                    else if ((this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == names[j] || this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteName(i) == returnHarmonicEquivalent(names[j])) && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(i) == true)
                    {
                        // An already found second note stops its scan early. The first note has no
                        // such branch, so it scans on without any effect.
                        break;
                    }
                }
            }
        }
    }
    public int getCurrentGroupOfNotes()
    {
        return this.currentGroupOfNotes;
    }
    /// <summary>
    /// Passes the current group index to colorTheNote on each of that group's sprites; this is
    /// skipped once playAudioOnNoteHits is off.
    /// </summary>
    public void colorTheBottom()
    {
        int ptr = this.currentGroupOfNotes;
        if (this.playAudioOnNoteHits == true)
        {
            if (this.durationsWithUnderlyingNotes[ptr].getSize() == 2)
            {
                this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorTheNote(this.currentGroupOfNotes);
                this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(1)].GetComponent<MakePlayerJump>().colorTheNote(this.currentGroupOfNotes);
            }
            else
            {
                this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().colorTheNote(this.currentGroupOfNotes);
            }
        }
    }
    /// <summary>
    /// Bounces each sprite of the current group and, when dombraPlaybackOn is set, asks
    /// backgroundAudioScript to play each note. The fret goes in the first slot for string 1 and in
    /// the second slot for string 2, with -1 in the other slot. Direction "up" and type "legato"
    /// are passed as flags, and a two-note group makes two play calls.
    /// </summary>
    public void pingPongNotesWhenHitByPlayer()
    {
        if (this.playAudioOnNoteHits)
        {
            DurationNotesFrets currentDurationOfNotes = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes];
            bool isThisNoteGroupUp = (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].direction == "up");

            int ptr = this.currentGroupOfNotes;
            if (this.durationsWithUnderlyingNotes[ptr].getSize() == 2)
            {
                StartCoroutine(this.moveNoteUpAndDown(this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].transform, 0.1f, 0.1f));
                if (ScreenTapManager.Instance.dombraPlaybackOn)
                {
                    if (currentDurationOfNotes.getNote(0) == 1)
                    {
                        this.backgroundAudioScript.play(currentDurationOfNotes.getFret(0), -1, isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                    else
                    {
                        this.backgroundAudioScript.play(-1, currentDurationOfNotes.getFret(0), isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                }
                
                StartCoroutine(this.moveNoteUpAndDown(this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(1)].transform, 0.1f, 0.1f));
                if (ScreenTapManager.Instance.dombraPlaybackOn)
                {
                    if (currentDurationOfNotes.getNote(1) == 1)
                    {
                        this.backgroundAudioScript.play(currentDurationOfNotes.getFret(1), -1, isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                    else
                    {
                        this.backgroundAudioScript.play(-1, currentDurationOfNotes.getFret(1), isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                }
            }
            else
            {
                StartCoroutine(this.moveNoteUpAndDown(this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].transform, 0.1f, 0.1f));
                if (ScreenTapManager.Instance.dombraPlaybackOn)
                {
                    if (currentDurationOfNotes.getNote(0) == 1)
                    {
                        this.backgroundAudioScript.play(currentDurationOfNotes.getFret(0), -1, isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                    else
                    {
                        this.backgroundAudioScript.play(-1, currentDurationOfNotes.getFret(0), isThisNoteGroupUp, currentDurationOfNotes.noteType == "legato");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Coroutine with two legs of timeToTravel seconds each, yielding once per frame. It lerps
    /// localPosition from where it is now down by pingPongDistance, then swaps the ends and lerps
    /// back. With the 0.1 and 0.1 used here, the sprite dips 0.1 units over 0.1 s and returns over
    /// the next 0.1 s.
    /// </summary>
    private IEnumerator moveNoteUpAndDown(Transform t, float pingPongDistance, float timeToTravel)
    {
        Vector3 startPosition = t.localPosition;
        Vector3 endPosition = t.localPosition + Vector3.down * pingPongDistance;

        float timeStamp = Time.time;
        while (Time.time < timeStamp + timeToTravel)
        {
            Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            t.localPosition = currentPos;
            yield return null;
        }

        // exchange the start and end
        Vector3 temp = startPosition;
        startPosition = endPosition;
        endPosition = temp;

        timeStamp = Time.time;
        while (Time.time < timeStamp + timeToTravel)
        {
            Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            t.localPosition = currentPos;
            yield return null;
        }
    }
    /// <summary>
    /// Called once per passed group. Scores one point per found note of the current group, then
    /// moves to the next group. On the last group it stays put and turns off playAudioOnNoteHits,
    /// which stops later scoring (the hops past it call again), coloring, bouncing and fading.
    /// </summary>
    public void incrementCurrentGroupOfNotes(bool isFirstGroup)
    {
        if (!this.playAudioOnNoteHits)
        {
            return;
        }
        // Scores only within-group indices 0 and 1, which are the ones receivePitchNoteNames can
        // mark. A size-2 group can add 2 points; any other size adds at most 1.
        if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize() == 2)
        {
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == true)
            {
                this.currentScore += 1;
            }
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(1) == true)
            {
                this.currentScore += 1;
            }
        }
        else
        {
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == true)
            {
                this.currentScore += 1;
            }
        }
        this.scoreText.text = this.currentScore + string.Empty;

        string s = "Waiting: \n";
        for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
        {
            s += this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFrequency(i) + " ";
        }
        s += "\nNotes We Got\n";
        for (int i = 0; i < freqString.Count; i++)
        {
            s += freqString[i];
        }
        // Emptied once per group so that entries gathered for one group don't carry over into the
        // next.
        freqString.Clear();

        // On the last group the index stays where it is, so the tutorial text below repeats that
        // group's hint.
        if (this.currentGroupOfNotes < this.durationsWithUnderlyingNotes.Count - 1)
        {
            this.currentGroupOfNotes += 1;
        }
        else
        {
            this.playAudioOnNoteHits = false;
        }


        // Builds the same text as adjustSceneToBeInTutorialMode, but for the group just advanced
        // to, and only in tutorial mode.
        if (this.isInTutorialMode)
        {
            string fretsInString = string.Empty;
            string dir = "up";
        
            string[] texts_kz = new string[] {"Жоғарғы Ішек", "Астыңғы Ішек", "Пернелер", "Бағыт"};
            string[] texts_ru = new string[] {"Верхняя Струна", "Нижняя Струна", "Лады", "Направление"};
            string[] texts_en = new string[] {"Upper String", "Lower String", "Frets", "Direction"};
            string[] texts = texts_ru;
            
            if (PlayerPrefs.HasKey("ui_language"))
            {
                if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.ENGLISH)
                {
                    texts = texts_en;
                }
                else if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.RUSSIAN)
                {
                    texts = texts_ru;
                }
                else if (PlayerPrefs.GetInt("ui_language")==SelectUILanguage.KAZAKH)
                {
                    texts = texts_kz;
                }
            }
            else
            {
                texts = texts_ru;
            }


            for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
            {
                if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNote(i) == 1) // upper string
                {
                    fretsInString += this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i) + "("+texts[0]+") ";
                }
                else // lower string
                {
                    fretsInString += this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i) + "("+texts[1]+") ";
                }
            }
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].direction == "up")
            {
                this.tutorialText.text = texts[2]+": " + fretsInString + "  "+texts[3]+": \"↑\"";
            }
            else
            {
                this.tutorialText.text = texts[2]+": " + fretsInString + "  "+texts[3]+": \"↓\"";
            }
        }

        // Slides the active window by at most one group per call. Once the oldest active group is
        // more than a camera width behind, it is disabled and the group numberOfActiveNoteGroups
        // ahead is enabled if one exists. Past the last group isGameObjectVisible returns true, so
        // the window stops there.
        if (!isGameObjectVisible(this.visibilityIndex))
        {
            this.disableParticularGroupOfNotes(this.visibilityIndex);
            this.enableParticularGroupOfNotes(this.numberOfActiveNoteGroups + this.visibilityIndex);
            this.visibilityIndex++;
        }

    }
    /// <summary>
    /// Turns green the cursor child at each note's fret. The cursor row is chosen by the note's
    /// position in the current group, and the child directly by fret number.
    /// </summary>
    private void placeNotesOnTheInstrumentPriorToBeingHit()
    {
        int numberOfNotesThatMatterInTheGroup = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize();
        float distanceBetweenCircles;
        int fret;
        for (int i = 0; i < numberOfNotesThatMatterInTheGroup; i++)
        {
            fret = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i);
            distanceBetweenCircles = Screen.width - fret * Screen.width / 18f;
            this.noteCursors[i].GetChild(fret).GetComponent<Image>().color = Color.green;
        }
    }
    private void fadeCirclesOnTheInstrumentInAndOut()
    {
        int currentIndex = this.currentGroupOfNotes;
        int nextIndex = this.currentGroupOfNotes + 1;
    }
    /// <summary>
    /// Fades out the instrument circle of each note in the current group. Each cursor row is picked
    /// by string, so string 1 uses row 0 and string 2 uses row 1. The row holds one child per fret
    /// with the open string last: fret 0 maps to child 19 and fret n to child n - 1, so fret 1 is
    /// child 0.
    /// </summary>
    public void fadeOutCurrentLitUpNoteCircleGroup(float time)
    {
        int fret;
        if (this.playAudioOnNoteHits)
        {
            int numberOfNotesThatMatter = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize();
            for (int i = 0; i < numberOfNotesThatMatter; i++)
            {
                fret = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getFret(i);
                if (fret == 0)
                {
                    fret = 19;
                }
                else
                {
                    fret -= 1;
                }
                this.noteCursors[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNote(i) - 1].
                GetChild(fret).GetComponent<LittleCircleController>().FadeMeOut(time);
            }
        }
    }
    /// <summary>
    /// Each note sprite's second child must carry an ArrowFader. Every sprite in the given group
    /// has that ArrowFader scale over the given time.
    /// </summary>
    private void scaleArrowUpAndDown(int groupNumber, float time)
    {
        int n = this.durationsWithUnderlyingNotes[groupNumber].getSize();
        for (int i = 0; i < n; i++)
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[groupNumber].getNoteElementIndexInTheObjectsPool(i)].GetChild(1).GetComponent<ArrowFader>().scaleArrowUpAndDown(time, 1);
        }
    }
    /// <summary>
    /// Lights the circles for the next group, or for group 0 when isFirstNote is set, but only
    /// while the current group is not the last. Each note's finger value picks its color directly
    /// from fingerColors, while the hand controller lerps finger index finger - 1 toward that
    /// color, so finger 1 drives hand finger 0. The circle child index uses the same
    /// open-string-last mapping as fadeOutCurrentLitUpNoteCircleGroup.
    /// </summary>
    public void fadeInNextToLitNoteCircleGroup(float time, bool isFirstNote)
    {
        if (this.currentGroupOfNotes < this.durationsWithUnderlyingNotes.Count - 1)
        {
            int nextGroup = this.currentGroupOfNotes + 1;

            if (isFirstNote == true)
            {
                nextGroup = 0;
            }

            int fret;
            int numberOfNotesThatMatter = this.durationsWithUnderlyingNotes[nextGroup].getSize();
            for (int i = 0; i < numberOfNotesThatMatter; i++)
            {
                fret = this.durationsWithUnderlyingNotes[nextGroup].getFret(i);

                int fingerToPlay = this.durationsWithUnderlyingNotes[nextGroup].getFinger(i);
				
                Color colorToChaseFor = fingerColors[fingerToPlay];

                if (fret == 0)
                {
                    fret = 19;
                }
                else
                {
                    fret -= 1;
                }
                
                this.handControllerScript.LerpFingerColors(fingerToPlay - 1, colorToChaseFor, time);
                
                this.noteCursors[this.durationsWithUnderlyingNotes[nextGroup].getNote(i) - 1].
                GetChild(fret).GetComponent<LittleCircleController>().FadeMeIn(
                    colorToChaseFor,
                    time
                );
            }
        }
    }
    /// <summary>
    /// Deactivates every group from index numberOfActiveNoteGroups onward, leaving groups 0 to 24
    /// active; with 25 or fewer groups nothing changes. This must follow assignFretsToNotes, which
    /// sets the pool indices used here.
    /// </summary>
    private void disableButTheFirstNumberOfActiveGroupsObjects()
    {
        for (int i = this.numberOfActiveNoteGroups; i < this.topObjects.Count; i++)
        {
            this.disableParticularGroupOfNotes(i);
        }
    }
    /// <summary>
    /// Unlike enableParticularGroupOfNotes, this does no range check. Its callers pass only
    /// existing groups: the setup loop stops at topObjects.Count, and isGameObjectVisible reports
    /// false only for indices below it.
    /// </summary>
    private void disableParticularGroupOfNotes(int index)
    {
        if (this.durationsWithUnderlyingNotes[index].getSize() == 2)
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(0)].gameObject.SetActive(false);
            this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(1)].gameObject.SetActive(false);
        }
        else
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(0)].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Indices past the last group are ignored. That happens near the end of a song, when the
    /// window's leading edge runs past the list.
    /// </summary>
    private void enableParticularGroupOfNotes(int index)
    {
        if (index < this.durationsWithUnderlyingNotes.Count)
        {
            if (this.durationsWithUnderlyingNotes[index].getSize() == 2)
            {
                this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(0)].gameObject.SetActive(true);
                this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(1)].gameObject.SetActive(true);
            }
            else
            {
                this.gameObjects[this.durationsWithUnderlyingNotes[index].getNoteElementIndexInTheObjectsPool(0)].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shifts the next group's sprites, in call order, by the player script's parent error margin
    /// plus the group's distance ahead of the player times its average margin per distance. For a
    /// margin of 0.2, a group at x 30, the player at x 10 and 0.01 per unit, the shift is 0.2 + 20
    /// × 0.01 = 0.4 to the right in local space. Each call consumes one group, so calls must not
    /// outnumber the groups.
    /// </summary>
    public void placeNotesNotingTheErrorMargin()
    {
        int currentIndexInObjects = this.errorMarginSetterIndex++;

        float parentErrorMargin = this.playerScript.getErrorMarginOfNotesParentPosition();
        float distanceToTravel = (this.topObjects[currentIndexInObjects].position.x - this.playerTransform.position.x) * this.playerScript.getAverageErrorMarginOfNotesPerDistance();

        parentErrorMargin += distanceToTravel;

        if (this.durationsWithUnderlyingNotes[currentIndexInObjects].getSize() == 2)
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[currentIndexInObjects].getNoteElementIndexInTheObjectsPool(0)].gameObject.transform.localPosition += Vector3.right * parentErrorMargin;
            this.gameObjects[this.durationsWithUnderlyingNotes[currentIndexInObjects].getNoteElementIndexInTheObjectsPool(1)].gameObject.transform.localPosition += Vector3.right * parentErrorMargin;
        }
        else
        {
            this.gameObjects[this.durationsWithUnderlyingNotes[currentIndexInObjects].getNoteElementIndexInTheObjectsPool(0)].gameObject.transform.localPosition += Vector3.right * parentErrorMargin;
        }
    }
    /// <summary>
    /// A group counts as visible unless the camera center is more than a camera width to its right.
    /// With the camera at x 20 and a width of 10, a group at x 9 (11 behind) is not visible, while
    /// one at x 12 is. Only horizontal distance is checked, and indices past the last group count
    /// as visible.
    /// </summary>
    private bool isGameObjectVisible(int index)
    {
        if (index >= this.topObjects.Count)
        {
            return true;
        }

        Vector3 pos = this.topObjects[index].transform.position;

        if ((Camera.main.transform.position.x - pos.x) > this.cameraWidth)
        {
            return false;
        }

        return true;
    }
    public bool isGameInTutorialMode()
    {
        return this.isInTutorialMode;
    }
    /// <summary>
    /// False only in tutorial mode, and only until startGameInTutorialMode is called.
    /// </summary>
    public bool canStartGame()
    {
        return this.isGameStarted;
    }
    public void startGameInTutorialMode()
    {
        this.isGameStarted = true;
    }
    /// <summary>
    /// Shows the interstitial at once and sets isGameOver; Update then waits 0.75 s before opening
    /// the game-over panel.
    /// </summary>
    public void endingTheGame()
    {
        AdManager.Instance.ShowInterstitial();
        this.isGameOver = true;
    }
    public bool gameHasEnded()
    {
        return this.isGameOver;
    }
    /// <summary>
    /// True only when every sprite of the current group has impact status true, as Update last set
    /// it; an empty group returns true.
    /// </summary>
    public bool notesPlayedRightInCurrentDuration()
    {
        for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
        {
            int j = this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(i);
            if (this.gameObjects[j].GetComponent<MakePlayerJump>().getImpactStatus() == false)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Once the game is over, Update counts time and, from 0.75 s on, calls activateGameOverPanel
    /// with the score on every later frame, skipping the rest. Otherwise, whenever the player is
    /// near the current group, it copies each note's found flag onto its sprite's impact status.
    /// That is what notesPlayedRightInCurrentDuration later reads.
    /// </summary>
    private void Update()
    {
        this.frequencyDisplayTimer += Time.deltaTime;

        // Check for Game Over Condition
        if (this.isGameOver)
        {
            this.gameOverTimer += Time.deltaTime;

            if (this.gameOverTimer > 0.75f)
            {
                this.pauseMenu.activateGameOverPanel(this.currentScore);
            }
            
            return;
        }

        this.timer += Time.deltaTime;

        if (this.playerScript.isPlayerInVicinity(this.currentGroupOfNotes))
        {
            this.timer = 0f;
            // Groups of size 1 take the single-note path. Every other size takes the two-note
            // path, which reads only indices 0 and 1.
            if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize() == 1) // single note
            {
                if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == true)
                {
                    // The loop runs once for a single note and always addresses sprite 0.
                    for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
                    {
                        this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().setImpactStatus(true);
                    }
                }
                else
                {
                    for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
                    {
                        this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().setImpactStatus(false);
                    }
                }
            }
            else // two notes
            {
                // The four branches cover every combination of the two found flags, and each flag
                // is written to its own sprite.
                if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == false && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(1) == false)
                {
                    for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
                    {
                        this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(i)].GetComponent<MakePlayerJump>().setImpactStatus(false);
                    }
                }
                else if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == true && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(1) == true)
                {
                    for (int i = 0; i < this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getSize(); i++)
                    {
                        this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(i)].GetComponent<MakePlayerJump>().setImpactStatus(true);
                    }
                }
                else if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == true && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(1) == false)
                {
                    this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().setImpactStatus(true);
                    this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(1)].GetComponent<MakePlayerJump>().setImpactStatus(false);
                }
                else if (this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(0) == false && this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteFoundStatus(1) == true)
                {
                    this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(0)].GetComponent<MakePlayerJump>().setImpactStatus(false);
                    this.gameObjects[this.durationsWithUnderlyingNotes[this.currentGroupOfNotes].getNoteElementIndexInTheObjectsPool(1)].GetComponent<MakePlayerJump>().setImpactStatus(true);
                }
            }
        }
    }
    /// <summary>
    /// Adds three landing points on the upper string line at generalX, generalX + 5 and generalX +
    /// 10, starting at the right edge of the last sprite placed, each with duration 4.
    /// </summary>
    private void addPathAfterTheLastNote()
    {
        float currentPositionX = this.generalX;
        for (int i = 0; i < 3; i++)
        {
            this.jumpCoordinates.Add(new Vector3(currentPositionX + i * 5, this.upperStringYCoordinate.position.y, 0f));
        }
        for (int i = 0; i < 3; i++)
        {
            this.durations.Add(4f);
        }
    }
    /// <summary>
    /// Starts the path at x 0 on the lower string line with duration 8. Outside tutorial mode two
    /// more points follow at x 4 and x 8, giving a run-up before notes that start at x 12, or at x
    /// 4 in tutorial mode.
    /// </summary>
    private void addPathBeforeTheFirstNote()
    {
        this.jumpCoordinates.Add(new Vector3(0f, this.lowerStringYCoordinate.position.y, 0f));
        this.durations.Add(8f);
        
        if (!this.isInTutorialMode)
        {
            this.jumpCoordinates.Add(new Vector3(4f, this.lowerStringYCoordinate.position.y, 0f));
            this.jumpCoordinates.Add(new Vector3(8f, this.lowerStringYCoordinate.position.y, 0f));
            this.durations.Add(8f);
            this.durations.Add(8f);
        }
    }
    /// <summary>
    /// Upper half of a circle of radius 2 centered on the origin; x outside -2 to 2 gives NaN. At x
    /// = 1.9 it gives about 0.62.
    /// </summary>
    private double getYCoordinateOfThePathFunctionDouble(double x)
    {
        return Math.Sqrt(4 - x * x);
    }
    private float getYCoordinateOfThePathFunction(float x)
    {
        return Mathf.Sqrt(4f - x * x);
    }
    /// <summary>
    /// Same shape with radius √2; at x = 1.3 it gives the square root of 0.31, about 0.56.
    /// </summary>
    private float getYCoordinateOfThePathFunctionAdai(float x)
    {
        return Mathf.Sqrt(2f - x * x);
    }
    /// <summary>
    /// Returns the sprite's bounds min and max corners offset by this component's own position,
    /// without rotation or scale, as a two-element array.
    /// </summary>
    private Vector3[] SpriteLocalToWorld(Sprite sp)
    {
        Vector3 pos = this.transform.position;
        Vector3[] rect = new Vector3[2];
        rect[0] = pos + sp.bounds.min;
        rect[1] = pos + sp.bounds.max;
        return rect;
    }
    /// <summary>
    /// Adds one landing point per group: the top-left corner of the group's first sprite, taken
    /// from its position plus the sprite's own bounds extents, so transform scale is not applied. A
    /// sprite at (10, 2) with extents (1, 0.5) gives (9, 2.5).
    /// </summary>
    private void generateLandingCoordinatesForThePlayer()
    {
        float xpos;
        float ypos;
        for (int i = 0; i < this.topObjects.Count; i++)
        {
            ypos = this.topObjects[i].position.y + (this.topObjects[i]).gameObject.GetComponent<SpriteRenderer>().sprite.bounds.extents.y;
            xpos = this.topObjects[i].position.x - (this.topObjects[i]).gameObject.GetComponent<SpriteRenderer>().sprite.bounds.extents.x;
            this.jumpCoordinates.Add(new Vector3(xpos, ypos, 0f));
        }
    }
    /// <summary>
    /// Returns the starting position moved right by half the sprite's width, which is where the
    /// sprite must sit for its left edge to be at the start, and records the right edge in
    /// generalX. A start at x 12 with a half width of 1 gives a center of 13 and generalX 14.
    /// </summary>
    private Vector3 getCenterCoordinatesFromStartingPosition(ref GameObject gameObject, Vector3 startingPosition, float duration)
    {
        float halfWidthOfTheNote = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.extents.x;
        Vector3 midX = startingPosition + Vector3.right * halfWidthOfTheNote;

        this.generalX = midX.x + halfWidthOfTheNote;

        return midX;
    }
    /// <summary>
    /// Instantiates point markers along a radius-2 arch over each group, from about x + 0.1 to x +
    /// 3.9 relative to the group's first sprite, in 0.1 steps. When a string 2 group is followed by
    /// a string 1 group, the arch stops at about x + 3.5. Both string 1 branches draw the same
    /// arch, and the points are kept in pathPoints.
    /// </summary>
    private void drawTrajectory()
    {
        float x_pos;
        float y_pos;
        for (int i = 0; i < this.topObjects.Count; i++)
        {
            if (this.durationsWithUnderlyingNotes[i].getNote(0) == 1) // First note is on upper string
            {
                if (i < this.topObjects.Count - 1 && this.durationsWithUnderlyingNotes[i + 1].getNote(0) == 2) // Next note is on lower string
                {
                    for (float jj = -1.9f; jj <= 1.9f; jj += 0.1f)
                    {
                        y_pos = getYCoordinateOfThePathFunction(jj) + this.topObjects[i].position.y;
                        x_pos = this.topObjects[i].position.x + jj + 2f;
                        var tempPoint = Instantiate(this.pointObject, new Vector3(x_pos, y_pos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(tempPoint);
                    }
                }
                else // either it is the last note or the third; in any case, it should not bother
                {
                    for (float jj = -1.9f; jj <= 1.9f; jj += 0.1f)
                    {
                        y_pos = getYCoordinateOfThePathFunction(jj) + this.topObjects[i].position.y;
                        x_pos = this.topObjects[i].position.x + jj + 2f;
                        var tempPoint = Instantiate(this.pointObject, new Vector3(x_pos, y_pos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(tempPoint);
                    }
                }
            }
            else // Lower string note now
            {
                if (i < this.topObjects.Count - 1 && this.durationsWithUnderlyingNotes[i + 1].getNote(0) == 1) // Next one is on the upper string
                {
                    for (float jj = -1.9f; jj <= 1.5f; jj += 0.1f)
                    {
                        y_pos = getYCoordinateOfThePathFunction(jj) + this.topObjects[i].position.y;
                        x_pos = this.topObjects[i].position.x + jj + 2f;
                        var tempPoint = Instantiate(this.pointObject, new Vector3(x_pos, y_pos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(tempPoint);
                    }
                }
                else // either it is the last note or the third; in any case, it should not bother
                {
                    for (float jj = -1.9f; jj <= 1.9f; jj += 0.1f)
                    {
                        y_pos = getYCoordinateOfThePathFunction(jj) + this.topObjects[i].position.y;
                        x_pos = this.topObjects[i].position.x + jj + 2f;
                        var tempPoint = Instantiate(this.pointObject, new Vector3(x_pos, y_pos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(tempPoint);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Walks the groups in the same order placeNotesGeneral added their sprites, recording each
    /// group's first index in gameObjects. It labels each sprite's first child with its fret and
    /// either the direction arrow or "L " for legato. For group sizes 1, 2 and 1 the first indices
    /// become 0, 1 and 3. Only note and legato groups advance the index.
    /// </summary>
    private void assignFretsToNotes()
    {
        int index = 0;
        int size;

        foreach (DurationNotesFrets dnf in this.durationsWithUnderlyingNotes)
        {
            dnf.setFirstNoteIndex(index);
            if (dnf.noteType == "note")
            {
                size = dnf.getSize();
                for (int i = 0; i < size; i++)
                {
                    this.gameObjects[index++].GetChild(0).GetComponent<DisplayText>().setFret(dnf.getFret(i), dnf.getSymbolicDirection());
                }
            }
            else if (dnf.noteType == "legato")  // legato
            {
                size = dnf.getSize();
                for (int i = 0; i < size; i++)
                {
                    this.gameObjects[index++].GetChild(0).GetComponent<DisplayText>().setFret(
                        dnf.getFret(i),
                        "L "
                    );
                }
            }
        }
    }
    /// <summary>
    /// Lays groups out left to right, starting at x 12, or x 4 in tutorial mode. Every note of a
    /// group is placed at the same x with its left edge at the running start, on the upper line for
    /// string 1 and the lower line otherwise, and tinted by its finger color. The next group starts
    /// 0.5 past the right edge, and a group that begins a bar first gets a bar marker and a further
    /// 0.5 shift. For example, a sprite of half width 1 starting at 12 is centered at 13, so the
    /// next start is 14.5.
    /// </summary>
    private void placeNotesGeneral()
    {
        int barNumberIndex = 0;
        int noteObjectFromTheGameObjects;
        Vector3 staringPosition = new Vector3(12, 0f, 0f);
        
        bool firstNote = true;
        
        if (this.isInTutorialMode)
        {
            staringPosition = new Vector3(4f, 0f, 0f);
        }
        
        GameObject instantatedGameObject;
        for (int i = 0; i < this.durationsWithUnderlyingNotes.Count; i++)
        {
            if (barNumberIndex < startingIndicesOfBars.Count && i == startingIndicesOfBars[barNumberIndex])
            {
                GameObject barNumber = Instantiate(this.barObject, staringPosition + this.barObject.transform.position.y * Vector3.up, this.transform.rotation);
                barNumberIndex += 1;
                
                staringPosition += Vector3.right * 0.5f;
            }
            
            DurationNotesFrets dnf = this.durationsWithUnderlyingNotes[i];
            for (int j = 0; j < dnf.getSize(); j++)
            {
				// All notes in a group share one duration, so they use the same prefab and width.
				// After the inner loop, generalX is therefore the right edge of all of them.
				noteObjectFromTheGameObjects = indexOfNoteFromTheObjectsListPerDuration((int)dnf.duration);
				instantatedGameObject = Instantiate(this.noteObjects[noteObjectFromTheGameObjects], 
                                                staringPosition, 
                                                this.transform.rotation);
                
                instantatedGameObject.GetComponent<SpriteRenderer>().color = this.fingerColors[dnf.getFinger(j)];
                
                Vector3 middleX = this.getCenterCoordinatesFromStartingPosition(ref instantatedGameObject, staringPosition, dnf.duration);
                if (dnf.getNote(j) == 1)
                {
                    instantatedGameObject.transform.position = middleX + Vector3.up * this.upperStringYCoordinate.position.y;
                }
                else
                {
                    instantatedGameObject.transform.position = middleX + Vector3.up * this.lowerStringYCoordinate.position.y;
                }
                this.gameObjects.Add(instantatedGameObject.transform);
                if (j == 0) // only top one would really matter for this
                {
                    this.topObjects.Add(instantatedGameObject.transform);
                }

                instantatedGameObject.transform.SetParent(this.parentOfInstantiatedObjects);
            }
            
            // This is needed before the rest check so that the rest is placed relative to this
            // group's right edge.
            staringPosition = new Vector3(this.generalX + 0.5f, staringPosition.y, staringPosition.z);

            // A merged rest gets its own gray sprite starting one unit past the group's right edge
            // (0.5 from above plus 0.5 here). It is centered between the two string lines and
            // labelled R. It is added to neither gameObjects nor topObjects, so pooling and
            // visibility never touch it.
            if (dnf.hasRest)
            {
                staringPosition += Vector3.right * 0.5f;
                int restNoteObjectIndex = this.indexOfNoteFromTheObjectsListPerDuration(dnf.restDuration);
                GameObject rest = Instantiate(noteObjects[restNoteObjectIndex], staringPosition, this.transform.rotation);
                rest.GetComponent<SpriteRenderer>().color = Color.gray;
                
                Vector3 middleX = getCenterCoordinatesFromStartingPosition(ref rest, staringPosition, dnf.restDuration);
                rest.transform.position = middleX + Vector3.up * (this.upperStringYCoordinate.position.y + this.lowerStringYCoordinate.position.y)/2f;
                
                rest.transform.SetParent(this.parentOfInstantiatedObjects);
                rest.transform.GetChild(0).GetComponent<DisplayText>().setFret(0, "R");
            }
            
            // After a rest, generalX is the rest's right edge, so the next group starts 0.5 past
            // it; without a rest this repeats the value set above.
            staringPosition = new Vector3(this.generalX + 0.5f, staringPosition.y, staringPosition.z);
        }
    }
    /// <summary>
    /// Draws points for string 1 groups only. When a group's duration is exactly 16 it draws a
    /// radius-√2 arch from about x + 0.1 to x + 2.7; otherwise it draws the radius-2 arch of
    /// drawTrajectory. String 2 groups get no points.
    /// </summary>
    private void drawTrajectoryAdai()
    {
        float xpos;
        float ypos;
        for (int i = 0; i < this.topObjects.Count; i++)
        {
            if (this.durationsWithUnderlyingNotes[i].getNote(0) == 1) // First note is on the upper string
            {
                if (this.durationsWithUnderlyingNotes[i].duration == 16f) // short duration note
                {
                    for (float jj = -1.3f; jj <= 1.3f; jj += 0.1f)
                    {
                        ypos = getYCoordinateOfThePathFunctionAdai(jj) + this.topObjects[i].position.y;
                        xpos = this.topObjects[i].position.x + jj + 1.4f;

                        var point = Instantiate(this.pointObject, new Vector3(xpos, ypos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(point);
                    }
                }
                else // long duration note
                {
                    for (float jj = -1.9f; jj <= 1.9f; jj += 0.1f)
                    {
                        ypos = getYCoordinateOfThePathFunction(jj) + this.topObjects[i].position.y;
                        xpos = this.topObjects[i].position.x + jj + 2f;
                        var point = Instantiate(this.pointObject, new Vector3(xpos, ypos, 0f), this.pointObject.transform.rotation);
                        this.pathPoints.Add(point);
                    }
                }
            }
            else // Lower string note now
            {
    
            }
        }
    }
    /// <summary>
    /// Selects bars under song elements with XPath and keeps those whose first attribute, read as a
    /// number, lies in the inclusive range from PlayerPrefs startingIndex to endingIndex (both 0
    /// when unset). Children are read by attribute position, not by name. A duration node gives
    /// duration, direction and type; a note node gives string, fret and finger. Note and legato
    /// nodes become groups, a rest is merged into the group before it, and at the end the smallest
    /// and largest durations set noteObjectSelectionDelay.
    /// </summary>
    private void parseXmlFile(string xmlData)
    {
        this.upperStringPresentNotes = new List<bool>();
        this.lowerStringPresentNotes = new List<bool>();
        this.legatoLowerStringPresentNotes = new List<bool>();
        this.legatoUpperStringPresentNotes = new List<bool>();

        // Twenty flags per list cover frets 0 to 19; a higher fret in a note or legato group
        // throws when it is indexed below.
        for (int i = 0; i < 20; i++)
        {
            this.upperStringPresentNotes.Add(false);
            this.lowerStringPresentNotes.Add(false);
            this.legatoLowerStringPresentNotes.Add(false);
            this.legatoUpperStringPresentNotes.Add(false);
        }

        string s = string.Empty;

        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver means external resources such as DTDs are not fetched while the document
        // loads.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new StringReader(xmlData));

        string xpath = "//song/bar";
        XmlNodeList nodes = xmlDoc.SelectNodes(xpath);

        foreach (XmlNode node in nodes)
        {
            // int.Parse throws on a non-numeric attribute, so a malformed bar number stops the
            // whole load.
            int number = int.Parse(node.Attributes[0].Value);
            int _start = PlayerPrefs.GetInt("startingIndex");
            int _end = PlayerPrefs.GetInt("endingIndex");

            if (number >= _start && number <= _end)
            {
                XmlNode durationNode = node.FirstChild;
                bool continueReadingDurationNodes = true;
                
                // Records how many groups had been kept when this bar began; rests fold into them.
                this.startingIndicesOfBars.Add(this.durationsWithUnderlyingNotes.Count);
                
                while (continueReadingDurationNodes)
				{				
                    if (durationNode != null)
                    {
                        {
                            DurationNotesFrets newDurationNote = new DurationNotesFrets();
                            newDurationNote.duration = int.Parse(durationNode.Attributes[0].Value);
							// Rests are included here, so a short rest can lower minDuration even
							// though it never becomes a group.
							if (newDurationNote.duration < this.minDuration)
							{
								this.minDuration = (int)newDurationNote.duration;
							}
							if (newDurationNote.duration > this.maxDuration)
							{
								this.maxDuration = (int)newDurationNote.duration;
							}						
							
                            newDurationNote.direction = durationNode.Attributes[1].Value;
                            newDurationNote.noteType = durationNode.Attributes[2].Value;

                            XmlNode noteNode = durationNode.FirstChild;
                            bool continueReadingNoteNodes = true;
                            while (continueReadingNoteNodes)
                            {
                                if (noteNode != null)
                                {
                                    int bottomOrTop = int.Parse(noteNode.Attributes[0].Value);
                                    int fret = int.Parse(noteNode.Attributes[1].Value);
                                    int finger = int.Parse(noteNode.Attributes[2].Value);

                                    // A string value of 1 is treated as the upper string, and any
                                    // other value as the lower.
                                    if (bottomOrTop == 1) // top
                                    {
                                        if (newDurationNote.noteType == "note")
                                        {
                                            this.upperStringPresentNotes[fret] = true;
                                        }
                                        else if (newDurationNote.noteType == "legato")
                                        {
                                            this.legatoUpperStringPresentNotes[fret] = true;
                                        }
                                        else if (newDurationNote.noteType == "rest")
                                        {
                                        }
                                    }
                                    else // bottom
                                    {
                                        if (newDurationNote.noteType == "note")
                                        {
                                            this.lowerStringPresentNotes[fret] = true;
                                        }
                                        else if (newDurationNote.noteType == "legato")
                                        {
                                            this.legatoLowerStringPresentNotes[fret] = true;
                                        }
                                        else if (newDurationNote.noteType == "rest")
                                        {
                                        }
                                    }

                                    newDurationNote.addElement(bottomOrTop, fret, finger);

                                    noteNode = noteNode.NextSibling;
                                }
                                else
                                {
                                    continueReadingNoteNodes = false;
                                }
                            }
                            
                            // A rest's note children, if any, are read in the loop above but
                            // dropped along with the rest.
                            if (newDurationNote.noteType != "rest") // only note and legato
                            {
                                this.durationsWithUnderlyingNotes.Add(newDurationNote);
                            }
                            else
                            {
                                // Merges the rest into the last kept group by adding reciprocals:
                                // a group of 8 followed by a rest of 8 becomes 1 / (1/8 + 1/8) =
                                // 4. The rest's own value is kept for its sprite. The selected
                                // bars must therefore contain a kept group before their first
                                // rest.
                                int lastIndex = this.durationsWithUnderlyingNotes.Count-1;
                                this.durationsWithUnderlyingNotes[lastIndex].duration = 1f/(1f/this.durationsWithUnderlyingNotes[lastIndex].duration + 1f/newDurationNote.duration);
                                this.durationsWithUnderlyingNotes[lastIndex].hasRest = true;
                                this.durationsWithUnderlyingNotes[lastIndex].restDuration = (int)newDurationNote.duration;
                            }
                        }
                        durationNode = durationNode.NextSibling;
                    }
                    else
                    {
                        continueReadingDurationNodes = false;
                    }
				}
            }
        }
		
		// set the delay to use correct select note object in this.indexOfNoteFromTheObjectsListPerDuration()
		if (this.maxDuration/this.minDuration<=8)
		{
			// These ratios use integer division. A minimum of 4 and a maximum of 16 give a ratio
			// of 4, so the delay is 1; a minimum of 2 and a maximum of 32 give 16, so the delay is
			// 0; a ratio of 32 matches neither and leaves the earlier value.
			this.noteObjectSelectionDelay = 1;
		}
		else if (this.maxDuration/this.minDuration==16)
		{
			this.noteObjectSelectionDelay = 0;
		}
		else
		{}
    }

}
