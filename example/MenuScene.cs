/*
 * Builds the menu scene in code: the audio managers, the tuner, six tab panels with their tab
 * buttons, sign-in and sign-out, the tutorials, the song and part buttons, and the settings.
 * Objects are wired by direct fields and click listeners, and no lookup happens later. Creation
 * order matters where one script uses another while it wakes or starts. The local Tab helper gives
 * every tab the same six shared references. The position of each song in SongNames is that song's
 * index, both for the play buttons and for the parts panel. The three language arrays and uiTexts
 * are parallel lists that must keep the same order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build index 0, the menu, as its scene file lays it out: objects, tags, components, serialized
/// fields and button wiring.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The order is the song index: the play button for entry i passes i, and EditSongsByPartsPanel
    /// finds the recorded name with Array.IndexOf, so the names must be distinct. The length sets
    /// how many pairs of song buttons are built.
    /// </summary>
    public static readonly string[] SongNames = { "Open strings", "Lower string" };

    /// <summary>
    /// Host.Start registers this builder first and loads index 0, so it runs at program start.
    /// </summary>
    public static void Build()
    {
        // The audio managers come first: other scripts play the click while they wake.
        GameObject clickObject = Layout.Object("ButtonsAudioSystem", null, "ButtonsAudioSystem");
        clickObject.AddComponent<AudioSource>().clip = Layout.Clip("click", 0.2f);
        ButtonsAudioManager buttonsAudio = clickObject.AddComponent<ButtonsAudioManager>();
        GameObject musicObject = Layout.Object("BackgroundAudio");
        AudioSource music = musicObject.AddComponent<AudioSource>();
        // A 120 s clip at 44100 Hz is 5,292,000 samples; looping lets it play until it is paused.
        music.clip = Layout.Clip("menu_music", 120f);
        music.loop = true;
        BackgroundAudioManager background = musicObject.AddComponent<BackgroundAudioManager>();

        Layout.Object("AdManager").AddComponent<AdManager>();

        // The tuner's microphone comes before the tabs, so that its Start runs at load.
        GameObject tunerMicrophone = Layout.Object("TunerMicrophone");
        AudioFeedbackTuner tunerFeedback = tunerMicrophone.AddComponent<AudioFeedbackTuner>();

        // The six tab panels share the Tab tag; LoginPanel is left untagged and LoadingPanel
        // starts inactive.
        GameObject homePanel = Layout.Object("HomePanel", null, "Tab");
        GameObject songsPanel = Layout.Object("SongsPanel", null, "Tab");
        GameObject settingsPanel = Layout.Object("SettingsPanel", null, "Tab");
        GameObject tutorialPanel = Layout.Object("TutorialPanel", null, "Tab");
        GameObject usernamePanel = Layout.Object("UsernamePanel", null, "Tab");
        GameObject tunerPanel = Layout.Object("TunerPanel", null, "Tab");
        GameObject loginPanel = Layout.Object("LoginPanel");
        GameObject loadingPanel = Layout.Object("LoadingPanel", null, "Untagged", false);

        // The tuner: marker, grid, outer circle, strings and the difference.
        GameObject tunerSystem = Layout.Object("TunerSystem");
        GameObject quadGrid = Layout.Object("QuadGrid", tunerSystem.transform);
        // Only the x axis is stretched, eight times.
        quadGrid.transform.localScale = new Vector3(8f, 1f, 1f);
        GameObject outerCircle = Layout.Object("OuterCircle", tunerSystem.transform);
        Image upperStringImage = Layout.Object("UpperStringImage", tunerSystem.transform).AddComponent<Image>();
        Image lowerStringImage = Layout.Object("LowerStringImage", tunerSystem.transform).AddComponent<Image>();
        Text difference = Layout.Text("Difference", tunerSystem.transform, string.Empty);
        MovePerFrequency ball = Layout.Object("TunerBall", tunerSystem.transform).AddComponent<MovePerFrequency>();
        Button upperString = Layout.Button("UpperString", tunerPanel.transform, "Upper string");
        Button lowerString = Layout.Button("LowerString", tunerPanel.transform, "Lower string");
        Button exitTutorial = Layout.Button("ExitTutorial", tunerPanel.transform, "Exit");
        // The exit button starts hidden; Tutorial receives it as exitTutorialButton.
        exitTutorial.gameObject.SetActive(false);
        ball.TunerAudio = tunerMicrophone;
        ball.QuadGrid = quadGrid;
        ball.OuterCircle = outerCircle;
        ball.frequencyText = difference;
        // Layout.Label reads the button's child 0, the label that Layout.Button created.
        ball.upperStringButtonText = Layout.Label(upperString);
        ball.lowerStringButtonText = Layout.Label(lowerString);
        ball.final_ball_scale = 1.5f;
        ball.upperString = upperStringImage;
        ball.lowerString = lowerStringImage;
        ball.tunerSceneButtons = new[] { upperString, lowerString };
        // Both lambdas pass true and capture the ball, so each click reconfigures the marker for
        // that string.
        upperString.onClick.AddListener(() => ball.configureUpperString(true));
        lowerString.onClick.AddListener(() => ball.configureLowerString(true));
        // AudioFeedbackTuner hands the pitches it detects to this marker through receivePitches.
        tunerFeedback.tunerBallScript = ball;

        // The tabs; their labels dim when another is chosen.
        GameObject topPanel = Layout.Object("TopPanel");
        // Each tab button's label is tagged ButtonText, and its click runs selectTab; the
        // TabSelected constraint is what lets every subtype take the same six fields.
        T Tab<T>(string name, GameObject panel) where T : TabSelected
        {
            Button button = Layout.Button(name, topPanel.transform, name, "ButtonText");
            T tab = button.gameObject.AddComponent<T>();
            tab.backgroundAudioScript = background;
            tab.currentPanelText = Layout.Label(button);
            tab.tunerAudio = tunerMicrophone;
            tab.nativePanel = panel;
            tab.TunerSystem = tunerSystem;
            tab.buttonsScript = buttonsAudio;
            button.onClick.AddListener(tab.selectTab);
            return tab;
        }
        // The creation order is the order of the buttons under TopPanel.
        HomeTabSelected homeTab = Tab<HomeTabSelected>("Home", homePanel);
        SongsTabSelected songsTab = Tab<SongsTabSelected>("Songs", songsPanel);
        SettingsTabSelected settingsTab = Tab<SettingsTabSelected>("Settings", settingsPanel);
        TutorialTabSelected tutorialTab = Tab<TutorialTabSelected>("Tutorial", tutorialPanel);
        UsernameTabSelected usernameTab = Tab<UsernameTabSelected>("Username", usernamePanel);
        TunerTabSelected tunerTab = Tab<TunerTabSelected>("Tuner", tunerPanel);
        // Only the tuner tab gets TunerAudioReceiver, on top of the tunerAudio that every tab has.
        tunerTab.TunerAudioReceiver = tunerMicrophone;

        // Sign in and sign out.
        InputField usernameField = Layout.Object("UsernameField", loginPanel.transform).AddComponent<InputField>();
        Text loginMessage = Layout.Text("LoginMessage", loginPanel.transform, string.Empty);
        Button signIn = Layout.Button("SignIn", loginPanel.transform, "Sign in");
        LoginButtonPressed login = signIn.gameObject.AddComponent<LoginButtonPressed>();
        // homePanel is given the Home tab's button object, which carries HomeTabSelected.
        login.homePanel = homeTab.gameObject;
        // usernameTab is the component on the Username button, so this is that button's label,
        // which sign-in can rewrite.
        login.usernameButtonText = Layout.Label(usernameTab);
        login.usernameInputField = usernameField;
        login.userSuccessText = loginMessage;
        login.nativePanel = loginPanel;
        signIn.onClick.AddListener(login.selectTab);
        Button signOut = Layout.Button("SignOut", usernamePanel.transform, "Sign out");
        // Sign-out holds the login panel and the top panel besides its own username panel.
        SignOutSelected signOutTab = signOut.gameObject.AddComponent<SignOutSelected>();
        signOutTab.loginPanel = loginPanel;
        signOutTab.topPanel = topPanel;
        signOutTab.nativePanel = usernamePanel;
        signOut.onClick.AddListener(signOutTab.selectTab);

        // The tutorials: 14 narration clips per language.
        GameObject tutorialObject = Layout.Object("Tutorial");
        tutorialObject.AddComponent<AudioSource>();
        Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
        tutorial.buttonsAudioScript = buttonsAudio;
        tutorial.tunerTabScript = tunerTab;
        tutorial.tutorialTabScript = tutorialTab;
        tutorial.tunerBallScript = ball;
        tutorial.exitTutorialButton = exitTutorial;
        // 14 clips per language, named tuner_english_0 to tuner_english_13 and so on.
        tutorial.tunerTutorialAudio = Layout.Clips("tuner_english_", 14);
        tutorial.tunerTutorialAudioRussian = Layout.Clips("tuner_russian_", 14);
        tutorial.tunerTutorialAudioKazakh = Layout.Clips("tuner_kazakh_", 14);
        ball.tutorialScript = tutorial;
        exitTutorial.onClick.AddListener(tutorial.exitTunerTutorialButton);
        Layout.Button("TunerTutorial", tutorialPanel.transform, "Tuner tutorial").onClick.AddListener(tutorial.startTunerTutorial);
        Layout.Button("GameTutorial", tutorialPanel.transform, "Game tutorial").onClick.AddListener(tutorial.startInteractiveGameTutorial);

        // EditSongsByPartsPanel reaches the loader through LoadMainScene.Instance, not through a
        // field.
        LoadMainScene loader = Layout.Object("LoadMainScene").AddComponent<LoadMainScene>();
        loader.audioFeedbackScript = tunerFeedback;
        loader.tutorialScript = tutorial;
        loader.buttonsAudioScript = buttonsAudio;
        loader.backgroundAudioScript = background;
        loader.loadingPanel = loadingPanel;

        // The songs: play a whole song, or choose one of its parts.
        EditSongsByPartsPanel parts = Layout.Object("PartsPanel", songsPanel.transform, "Untagged", false).AddComponent<EditSongsByPartsPanel>();
        parts.songNames = SongNames;
        // Part1 to Part3 get indices 0 to 2 in child order; with barsPerPart 4, Part3 covers bars
        // 8 to 11.
        for (int i = 0; i < 3; i++)
        {
            Button part = Layout.Button("Part" + (i + 1), parts.transform, "Part " + (i + 1));
            SetPartButtonProperties properties = part.gameObject.AddComponent<SetPartButtonProperties>();
            properties.songsByPartScript = parts;
            part.onClick.AddListener(properties.goToTheMainGameSceneThroughPartsPanel);
        }
        for (int i = 0; i < SongNames.Length; i++)
        {
            // The copy gives each lambda its own index; the loop variable is shared and would read
            // 2 once the loop ended.
            int song = i;
            Layout.Button("PlaySong" + i, songsPanel.transform, SongNames[i]).onClick.AddListener(() => songsTab.goToMainScene(song));
            Button choose = Layout.Button("PartsOfSong" + i, songsPanel.transform, SongNames[i]);
            // Listeners run in the order they are added, so the song name is recorded before the
            // parts panel appears.
            choose.onClick.AddListener(choose.gameObject.AddComponent<RecordSongName>().recordSongName);
            choose.onClick.AddListener(() => parts.gameObject.SetActive(true));
        }

        // Settings: language and speed.
        SetSpeedInSettings speed = Layout.Object("SetSpeed").AddComponent<SetSpeedInSettings>();
        Button slow = Layout.Button("Slow", settingsPanel.transform, "Slow");
        Button medium = Layout.Button("Medium", settingsPanel.transform, "Medium");
        Button fast = Layout.Button("Fast", settingsPanel.transform, "Fast");
        slow.onClick.AddListener(speed.setSpeedToSlow);
        medium.onClick.AddListener(speed.setSpeedToMedium);
        fast.onClick.AddListener(speed.setSpeedToFast);
        // The speed script keeps the three labels, and the language arrays below point to the same
        // Text objects.
        speed.slowText = Layout.Label(slow);
        speed.mediumText = Layout.Label(medium);
        speed.fastText = Layout.Label(fast);
        SelectUILanguage language = Layout.Object("SelectUILanguage").AddComponent<SelectUILanguage>();
        language.buttonsAudioScript = buttonsAudio;
        Layout.Button("English", settingsPanel.transform, "English").onClick.AddListener(language.setUILanguageToEnglish);
        Layout.Button("Russian", settingsPanel.transform, "Русский").onClick.AddListener(language.setUILanguageToRussian);
        Layout.Button("Kazakh", settingsPanel.transform, "Қазақша").onClick.AddListener(language.setUILanguageToKazakh);
        // Ten texts, matched by index to each language array: index 3, the Tutorial tab label,
        // becomes "Tutorial", "Обучение" or "Оқыту". Adding a text means adding a string at the
        // same index in all three arrays.
        language.uiTexts = new[]
        {
            homeTab.currentPanelText, songsTab.currentPanelText, settingsTab.currentPanelText, tutorialTab.currentPanelText,
            tunerTab.currentPanelText, Layout.Label(signIn), Layout.Label(signOut), speed.slowText, speed.mediumText, speed.fastText,
        };
        language.englishUI = new[] { "Home", "Songs", "Settings", "Tutorial", "Tuner", "Sign in", "Sign out", "Slow", "Medium", "Fast" };
        language.russianUI = new[] { "Главная", "Песни", "Настройки", "Обучение", "Тюнер", "Войти", "Выйти", "Медленно", "Средне", "Быстро" };
        language.kazakhUI = new[] { "Басты бет", "Әндер", "Баптаулар", "Оқыту", "Тюнер", "Кіру", "Шығу", "Баяу", "Орташа", "Жылдам" };
    }
}
