/*
 * Builds the game scene in code: each object is made through Layout, given its components and
 * serialized fields, and then wired to the others by direct references and by slider and button
 * listeners. Nothing is looked up later. Every link the scripts need is a field set here, so an
 * object must exist before anything can be given a reference to it. For that reason the
 * back-references (mover to reader, samples to reader, reader to pause menu) are assigned only
 * after their targets are created. The reader is the hub: it takes the notes parent, the string
 * heights, the prefabs, the cursors, the sample player and several texts.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build index 1, the game, as its scene file lays it out: objects, tags, components, serialized
/// fields, placeholder prefabs, sprites and clips, and button and slider wiring.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Host.Start registers this builder second, so it runs when build index 1 is loaded; it
    /// returns nothing and leaves the scene reachable only through the references it wires.
    /// </summary>
    public static void Build()
    {
        GameObject clickObject = Layout.Object("ButtonsAudioSystem", null, "ButtonsAudioSystem");
        // Layout.Clip sizes the clip at 44100 samples per second, so 0.2 s gives 8820 mono
        // samples, and getAudioPlayTime reports 0.2.
        clickObject.AddComponent<AudioSource>().clip = Layout.Clip("click", 0.2f);
        ButtonsAudioManager buttonsAudio = clickObject.AddComponent<ButtonsAudioManager>();

        GameObject cameraObject = Layout.Object("MainCamera", null, "MainCamera");
        // At z -10 the camera sits in front of the sprites at z 0; setOffset later keeps this
        // distance from the player.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.AddComponent<Camera>();
        CompleteCameraController cameraController = cameraObject.AddComponent<CompleteCameraController>();

        GameObject notes = Layout.Object("Notes");
        // Notes is both the parent the reader puts notes under and the holder of the
        // MoveLeftSprite the mover drives.
        MoveLeftSprite notesMover = notes.AddComponent<MoveLeftSprite>();

        // The game panel and its texts.
        GameObject gamePanel = Layout.Object("GamePanel");
        Text score = Layout.Text("Score", gamePanel.transform, "0");
        Text centre = Layout.Text("CenterText", gamePanel.transform, string.Empty);
        // This one label is shared: the mover fades it in and out, and GameTutorial writes pause,
        // continue and start messages to it.
        centre.gameObject.AddComponent<Fade>();
        Text percentage = Layout.Text("Percentage", gamePanel.transform, "50%");
        Text touchPosition = Layout.Text("TouchPosition", gamePanel.transform, string.Empty);
        Text frequency = Layout.Text("Frequency", gamePanel.transform, string.Empty);
        GameObject tapPopUp = Layout.Object("TapPopUpPanel", gamePanel.transform);
        Slider tempo = Layout.Object("TempoSlider", gamePanel.transform).AddComponent<Slider>();
        // The range is set before the value so that 10 is not clamped against the slider's default
        // range.
        tempo.minValue = 10f;
        tempo.maxValue = 30f;
        // The starting value is set before the mover's listener is added, so it triggers no
        // SliderValueChanged call.
        tempo.value = 10f;
        GameObject tutorialPanel = Layout.Object("TutorialPanel", gamePanel.transform);
        Text tutorialText = Layout.Text("TutorialText", tutorialPanel.transform, string.Empty);

        // The player comes before the data reader, whose Awake starts it running.
        GameObject player = Layout.Object("Player", null, "Player");
        player.AddComponent<SpriteRenderer>().sprite = new Sprite(0.5f, 0.5f);
        MoveInTSeconds mover = player.AddComponent<MoveInTSeconds>();
        mover.touchPositionText = touchPosition;
        mover.fadeInAndOutTextInCenter = centre;
        mover.Instantiations = notes;
        mover.moveLeftScriptOfInstantiations = notesMover;
        mover.HandlePercentageText = percentage;
        mover.TapPopUpPanel = tapPopUp;
        // setOffset reads this player, so it must be assigned before that call.
        cameraController.player = player;
        tempo.onValueChanged.AddListener(mover.SliderValueChanged);

        // The hand with its five fingers.
        GameObject hand = Layout.Object("Hand", gamePanel.transform, "Hand");
        hand.AddComponent<HandController>();
        HighlightHand highlightHand = hand.AddComponent<HighlightHand>();
        // Fingers are numbered 1 to 5 and each can be highlighted on its own, under the hand's
        // HighlightHand.
        for (int i = 1; i <= 5; i++)
        {
            GameObject finger = Layout.Object("Finger" + i, hand.transform);
            finger.AddComponent<Image>();
            finger.AddComponent<HighlightHandPart>();
        }

        // The dombra panel: a cursor of 20 fret circles per string, the strings and fret numbers.
        GameObject dombraPanel = Layout.Object("UpperDombraPanel", gamePanel.transform);
        RectTransform[] cursors = new RectTransform[2];
        for (int s = 0; s < 2; s++)
        {
            // Creating the object with a RectTransform makes the cast safe; Layout.Object would
            // give a plain Transform.
            cursors[s] = (RectTransform)new GameObject(s == 0 ? "UpperCursor" : "LowerCursor", typeof(RectTransform)).transform;
            cursors[s].SetParent(dombraPanel.transform);
            for (int i = 0; i < 20; i++)
            {
                // The 20 circles are named 1 to 19 and then 0, so i = 0 gives Circle1, i = 18
                // gives Circle19 and i = 19 gives Circle0, last in child order.
                GameObject circle = Layout.Object("Circle" + (i == 19 ? 0 : i + 1), cursors[s]);
                circle.AddComponent<Image>();
                // Alpha 0 keeps each circle invisible until its LittleCircleController raises it.
                circle.AddComponent<CanvasGroup>().alpha = 0f;
                circle.AddComponent<LittleCircleController>();
            }
        }
        HighlightUIDombraString upperUIString = UIString("UpperDombraString", dombraPanel.transform);
        HighlightUIDombraString lowerUIString = UIString("LowerDombraString", dombraPanel.transform);
        HighlightChildNumber fretNumbers = Layout.Object("FretNumbers", dombraPanel.transform).AddComponent<HighlightChildNumber>();
        // The fret labels follow the same 1, 2, 0 order as the cursor circles.
        foreach (string number in new[] { "1", "2", "0" })
        {
            Layout.Text("FretNumber" + number, fretNumbers.transform, number);
        }
        GameObject dombraLine = Layout.Object("DombraLine", gamePanel.transform);
        GameObject audioLine = Layout.Object("AudioLine", gamePanel.transform);

        // The strings' heights and the strings drawn in the world.
        Transform upperY = Layout.Object("UpperStringY").transform;
        // The reader gets these two heights as the upper and lower string y-coordinates.
        upperY.position = new Vector3(0f, 1.5f, 0f);
        Transform lowerY = Layout.Object("LowerStringY").transform;
        lowerY.position = new Vector3(0f, -1.5f, 0f);
        HighlightChildString strings = Layout.Object("Strings").AddComponent<HighlightChildString>();
        foreach (string name in new[] { "UpperStringSprite", "LowerStringSprite" })
        {
            GameObject line = Layout.Object(name, strings.transform);
            line.AddComponent<SpriteRenderer>();
            line.AddComponent<HighlightString>();
        }

        // Placeholder prefabs: five note blocks from long to short, the bar marker and a point.
        float[] widths = { 4f, 3f, 2f, 1.5f, 1f };
        GameObject[] notePrefabs = new GameObject[widths.Length];
        for (int i = 0; i < widths.Length; i++)
        {
            notePrefabs[i] = Layout.Object("Note" + i);
            notePrefabs[i].AddComponent<SpriteRenderer>().sprite = new Sprite(widths[i], 1f);
            notePrefabs[i].AddComponent<MakePlayerJump>();
            // Fret is the block's first child, so it is the child 0 that holds the DisplayText
            // label.
            GameObject fret = Layout.Object("Fret", notePrefabs[i].transform);
            fret.AddComponent<TextMesh>();
            fret.AddComponent<DisplayText>();
            Engine.Prefab(notePrefabs[i]);
        }
        GameObject bar = Layout.Object("Bar");
        // The bar marker sits at y 3, above both strings at y 1.5 and -1.5.
        bar.transform.position = new Vector3(0f, 3f, 0f);
        bar.AddComponent<SpriteRenderer>().sprite = new Sprite(0.1f, 1f);
        Engine.Prefab(bar);
        GameObject point = Engine.Prefab(Layout.Object("Point"));

        // The note samples: 20 per string, stroke and type.
        TempoChanger samples = Layout.Object("TempoChanger").AddComponent<TempoChanger>();
        samples.lowerAudioSource = Layout.Object("LowerNoteAudio", samples.transform).AddComponent<AudioSource>();
        samples.upperAudioSource = Layout.Object("UpperNoteAudio", samples.transform).AddComponent<AudioSource>();
        // Each call makes 20 one-second clips named prefix, index and suffix, so this one holds
        // L0_up through L19_up, 44100 samples each.
        samples.lowerNotesUpHits = Layout.Clips("L", 20, "_up");
        samples.lowerNotesDownHits = Layout.Clips("L", 20, "_down");
        samples.upperNotesUpHits = Layout.Clips("U", 20, "_up");
        samples.upperNotesDownHits = Layout.Clips("U", 20, "_down");
        samples.legatoUpperNotes = Layout.Clips("U", 20, "_legato");
        samples.legatoLowerNotes = Layout.Clips("L", 20, "_legato");

        ReadDataFromFile reader = Layout.Object("DataReader", null, "DataReader").AddComponent<ReadDataFromFile>();
        reader.frequencyText = frequency;
        reader.parentOfInstantiatedObjects = notes.transform;
        reader.upperStringYCoordinate = upperY;
        reader.lowerStringYCoordinate = lowerY;
        // The song files and bpmsOfSongs line up by index: song 0 is song0.xml at 120 bpm and song
        // 1 is song1.xml at 90 bpm.
        reader.xmlRawFile = new[] { Song("song0.xml"), Song("song1.xml") };
        reader.bpmsOfSongs = new[] { 120, 90 };
        reader.noteObjects = notePrefabs;
        reader.pointObject = point.transform;
        reader.barObject = bar;
        reader.playerScript = mover;
        reader.scoreText = score;
        reader.noteCursors = cursors;
        // There are five colours, as many as the Finger objects built above.
        reader.fingerColors = new[] { Color.white, Color.red, Color.green, new Color(0f, 0f, 1f), new Color(1f, 0.92f, 0.016f) };
        reader.backgroundAudioScript = samples;
        reader.tutorialText = tutorialText;
        // These back-references can only be set now that the reader exists.
        mover.dataReaderScript = reader;
        samples.readerScript = reader;

        // The microphone stays off until GameTutorial turns it on.
        GameObject feedbackObject = Layout.Object("AudioFeedback", null, "Untagged", false);
        AudioFeedback feedback = feedbackObject.AddComponent<AudioFeedback>();
        feedback.fileReaderScript = reader;

        GameObject tutorialObject = Layout.Object("GameTutorial");
        tutorialObject.AddComponent<AudioSource>();
        GameTutorial gameTutorial = tutorialObject.AddComponent<GameTutorial>();
        gameTutorial.tutorialPanel = tutorialPanel;
        gameTutorial.AudioFeedback = feedbackObject;
        // Each language has 14 narration clips, numbered 0 to 13, so game_english_0 to
        // game_english_13.
        gameTutorial.audioClipsEnglish = Layout.Clips("game_english_", 14);
        gameTutorial.audioClipsRussian = Layout.Clips("game_russian_", 14);
        gameTutorial.audioClipsKazakh = Layout.Clips("game_kazakh_", 14);
        gameTutorial.StringsParentScript = strings;
        gameTutorial.NumbersParentPanelScript = fretNumbers;
        gameTutorial.upperDombraUIStringScript = upperUIString;
        gameTutorial.lowerDombraUIStringScript = lowerUIString;
        gameTutorial.highlightHandScript = highlightHand;
        gameTutorial.pauseContinueStartText = centre;

        // The loading panel starts hidden; only ScreenTapManager holds it.
        GameObject loadingPanel = Layout.Object("LoadingPanel", null, "Untagged", false);
        ScreenTapManager tapManager = Layout.Object("ScreenTapManager").AddComponent<ScreenTapManager>();
        tapManager.audioFeedbackScript = feedback;
        tapManager.buttonsAudioScript = buttonsAudio;
        tapManager.DombraLine = dombraLine;
        tapManager.AudioLine = audioLine;
        tapManager.loadingPanel = loadingPanel;
        tapManager.UpperDombraPanel = dombraPanel;
        tapManager.gameTutorialScript = gameTutorial;
        tapManager.dombraAudioScript = samples;
        // Layout.Button names the label child after the button plus "Label", so this one is
        // DombraPanelToggleLabel.
        Layout.Button("DombraPanelToggle", gamePanel.transform, "Dombra").onClick.AddListener(tapManager.toggleDombraPanel);
        Layout.Button("PlaybackToggle", gamePanel.transform, "Sound").onClick.AddListener(tapManager.toggleDombraPlaybackAudio);

        GameObject gameOverPanel = Layout.Object("GameOverPanel");
        Text finalScore = Layout.Text("GameOverScore", gameOverPanel.transform, string.Empty);
        PauseMenu pauseMenu = Layout.Object("PauseMenu").AddComponent<PauseMenu>();
        pauseMenu.gamePanel = gamePanel;
        pauseMenu.gameOverPanel = gameOverPanel;
        pauseMenu.scoreTextInGameOverPanel = finalScore;
        Layout.Button("NewGame", pauseMenu.transform, "New game").onClick.AddListener(pauseMenu.newGame);
        Layout.Button("Exit", pauseMenu.transform, "Exit").onClick.AddListener(pauseMenu.exitToMenuScene);
        // The pause menu is created last, so the reader's link to it is the final assignment.
        reader.pauseMenu = pauseMenu;
    }

    /// <summary>
    /// The Image is added before the highlighter, so the line is drawn on the same object that
    /// HighlightUIDombraString works on.
    /// </summary>
    private static HighlightUIDombraString UIString(string name, Transform parent)
    {
        GameObject line = Layout.Object(name, parent);
        line.AddComponent<Image>();
        return line.AddComponent<HighlightUIDombraString>();
    }

    private static TextAsset Song(string file)
    {
        // Songs are read from a Songs folder beside the program; a missing file throws from
        // File.ReadAllText and stops Build.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Songs", file)));
    }
}
