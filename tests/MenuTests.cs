/*
 * Drives the menu through the text commands that Session hands to the host (clicking named
 * buttons, typing into fields, supplying microphone WAV files and waiting), then reads panels,
 * labels, audio sources and the tuner marker by object name. Restart starts the program again with
 * the same preferences file, so several tests check which choices, such as sign-in, language and
 * speed, survive a new start. The tuner tests synthesise tones with Wav and compare the shown
 * difference and the marker with the tone's pitch. The song tests compare the number of loaded
 * note blocks with the note count read from the song's XML.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 9: the menu.</summary>
public class MenuTests : Session
{
    /// <summary>
    /// These are all the panels the tab test checks; after clicking Songs, SongsPanel must be the
    /// only active one.
    /// </summary>
    private static readonly string[] Panels = { "HomePanel", "SongsPanel", "SettingsPanel", "TutorialPanel", "UsernamePanel", "TunerPanel" };

    [Fact]
    public void SignInRefusesAnEmptyNameThenOpensHomeAndIsRememberedAtTheNextStart()
    {
        // Signing in with an empty name field shows the default-language error in red and keeps
        // the login panel up.
        Do("click SignIn");
        Assert.Equal("Попробуй еще раз! Неверное имя пользователя или пароль.", Text("LoginMessage").text);
        Assert.Equal(Color.red, Text("LoginMessage").color);
        Assert.True(Object("LoginPanel").activeSelf);

        SignIn();
        Assert.False(Object("LoginPanel").activeSelf);
        Assert.True(Object("HomePanel").activeSelf);
        Assert.Equal("Aigerim", Text("UsernameLabel").text);

        // Restart reuses this test's preferences file, so the saved name signs the user in again
        // without typing.
        Restart();
        Assert.False(Object("LoginPanel").activeSelf);
        Assert.Equal("Aigerim", Text("UsernameLabel").text);
    }

    [Fact]
    public void SignOutBringsBackTheLoginPanelAndTheNextStartStaysSignedOut()
    {
        SignIn();
        Do("click Username", "click SignOut");
        Assert.True(Object("LoginPanel").activeSelf);
        Assert.False(Object("UsernamePanel").activeSelf);

        // After signing out, the next start must show the login panel again.
        Restart();
        Assert.True(Object("LoginPanel").activeSelf);
    }

    [Fact]
    public void ATabShowsItsPanelAloneWithTheClickAndTheMusicWhichTheTunerPauses()
    {
        SignIn();
        Do("click Songs");
        foreach (string panel in Panels)
        {
            Assert.Equal(panel == "SongsPanel", Object(panel).activeSelf);
        }
        // The active tab's label is fully opaque, while the other labels drop to an alpha of 0.3.
        Assert.Equal(1f, Text("SongsLabel").color.a);
        Assert.Equal(0.3f, Text("HomeLabel").color.a, 3);
        Assert.True(Find<AudioSource>("ButtonsAudioSystem").isPlaying);
        Assert.True(Find<AudioSource>("BackgroundAudio").isPlaying);

        // Opening the tuner pauses the background music; going to Home hides the tuner system and
        // resumes the music.
        Do("click Tuner");
        Assert.True(Object("TunerSystem").activeSelf);
        Assert.False(Find<AudioSource>("BackgroundAudio").isPlaying);
        Do("click Home");
        Assert.False(Object("TunerSystem").activeSelf);
        Assert.True(Find<AudioSource>("BackgroundAudio").isPlaying);
    }

    [Fact]
    public void TabsAreIgnoredDuringTheTunerTutorialAndUsernameInTutorialMode()
    {
        SignIn();
        // While the tuner tutorial runs, the Home, Songs and Username clicks change nothing; after
        // ExitTutorial the Username tab works again.
        Do("click Tutorial", "click TunerTutorial", "click Home", "click Songs", "click Username");
        Assert.True(Object("TunerPanel").activeSelf);
        Assert.False(Object("HomePanel").activeSelf);
        Assert.False(Object("UsernamePanel").activeSelf);

        Do("click ExitTutorial", "click Username");
        Assert.True(Object("UsernamePanel").activeSelf);
    }

    [Fact]
    public void ALanguageSwitchesTheTextsAndTheSignInErrorAndIsKeptAcrossStarts()
    {
        // Kazakh takes effect at once, the sign-in error included, and is still in force after
        // Restart.
        Do("click Settings", "click Kazakh", "click SignIn");
        Assert.Equal("Баптаулар", Text("SettingsLabel").text);
        Assert.Equal("Қайтадан байқап көріңіз! Пайдаланушының атауы не пароль дұрыс емес.", Text("LoginMessage").text);

        Restart();
        Assert.Equal("Баптаулар", Text("SettingsLabel").text);
        Do("click Settings", "click English", "click SignIn");
        Assert.Equal("Settings", Text("SettingsLabel").text);
        Assert.Equal("Try Again! Incorrect Username or Password.", Text("LoginMessage").text);
    }

    [Fact]
    public void WithNoLanguageChosenTheMenuIsInRussian()
    {
        // With fresh preferences the labels are in Russian.
        Assert.Equal("Настройки", Text("SettingsLabel").text);
        Assert.Equal("Войти", Text("SignInLabel").text);
    }

    [Fact]
    public void ASpeedIsHighlightedAloneAndKept()
    {
        // Medium is highlighted by default; choosing Fast moves the red highlight to it alone, and
        // the choice stays after Restart.
        Assert.Equal(Color.red, Text("MediumLabel").color);
        Do("click Settings", "click Fast");
        Assert.Equal(Color.red, Text("FastLabel").color);
        Assert.Equal(Color.white, Text("MediumLabel").color);
        Assert.Equal(Color.white, Text("SlowLabel").color);

        Restart();
        Assert.Equal(Color.red, Text("FastLabel").color);
        Assert.Equal(Color.white, Text("MediumLabel").color);
    }

    [Fact]
    public void AWholeSongLoadsAndMarksAllItsBarsEvenAfterAPart()
    {
        SignIn();
        // Playing part 2 of song 1 first checks that a later whole-song load is not limited to
        // that part's bars.
        Do("click Songs", "click PartsOfSong1", "click Part2", "click Exit");
        Do("click Songs", "click PlaySong1");
        // Bars 0 to 11 are expected, with one Bar(Clone) object per bar, 12 in all.
        Assert.Equal(NotesIn("song1.xml", 0, 11), Blocks());
        Assert.Equal(12, Resources.FindObjectsOfTypeAll<GameObject>().Count(o => o.name == "Bar(Clone)"));
    }

    [Fact]
    public void APartLoadsItsBarsOfTheChosenSongAfterAnAutomaticSignIn()
    {
        SignIn();
        // Signing in and then restarting makes the rest of this test run after an automatic
        // sign-in.
        Restart();
        Do("click Songs", "click PartsOfSong0", "click Part2");
        // Object uses First, which throws if nothing is named Player; the bool conversion then
        // checks that the object is not destroyed.
        Assert.True(Object("Player"));
        // Part 2 of song 0 is expected to load bars 4 to 7.
        Assert.Equal(NotesIn("song0.xml", 4, 7), Blocks());
    }

    [Fact]
    public void TheTunerMovesTheMarkerByTheToneDistanceAndGrowsItInTune()
    {
        SignIn();
        // With a 157 Hz tone on the microphone, the upper string is expected to show a difference
        // of 10, with the marker at x = 1 and the string image green.
        Do("mic " + Wav(11025, 157), "click Tuner", "click UpperString", "wait 2");
        Assert.Equal("10", Text("Difference").text);
        Assert.Equal(1f, Object("TunerBall").transform.position.x, 2);
        Assert.Equal(Color.green, Find<Image>("UpperStringImage").color);

        // A 146.83 Hz tone brings the difference to 0, centres the marker and grows it to scale
        // 1.5.
        Do("mic " + Wav(11025, 146.83), "wait 3");
        Assert.Equal("0", Text("Difference").text);
        Assert.Equal(0f, Object("TunerBall").transform.position.x, 2);
        Assert.Equal(1.5f, Object("TunerBall").transform.localScale.x, 2);
    }

    [Fact]
    public void TheTunerTakesOnlyPitchesWithin40HzAndCountsOneHzOffAsInTune()
    {
        SignIn();
        Do("click Tuner", "click UpperString", "wait 1");
        MovePerFrequency ball = Find<MovePerFrequency>("TunerBall");
        // Feeds one batch of pitches straight to the marker, runs 0.2 seconds and returns the
        // label as it stands after that batch.
        string Difference(params int[] pitches)
        {
            ball.receivePitches(new List<int>(pitches), true);
            Engine.Run(0.2f);
            return Text("Difference").text;
        }
        Assert.Equal("30", Difference(176));
        // Giving 187 together with 105 is expected to leave 30 showing, the same as 176 on its
        // own.
        Assert.Equal("30", Difference(187, 105));
        Assert.Equal("40", Difference(186));
        Assert.Equal("0", Difference(147));
        Assert.Equal("2", Difference(148));
        Assert.Equal("-6", Difference(150, 140));
    }

    [Fact]
    public void TheTunerTutorialNarratesMovesTheMarkerAndLocksTheButtonsUntilExitThenTheTunerIsAsBefore()
    {
        SignInInEnglish();
        // The tuner is first brought into tune, so that a later check can show the tutorial leaves
        // the marker back at scale 1.
        Do("mic " + Wav(11025, 146.83), "click Tuner", "click UpperString", "wait 3");
        Assert.Equal(1.5f, Object("TunerBall").transform.localScale.x, 2);
        Do("click Tutorial", "click TunerTutorial");
        // printed holds the console output, where the Native music lines show which narration clip
        // is played and which is released.
        Assert.Contains("Native music: play Resources/Tutorial_Audio/English/tuner_english_0.mp3", printed.ToString());
        Assert.False(Find<Button>("UpperString").interactable);
        // Within polls frame by frame, so the marker must pass below -0.5 within ten seconds of
        // the tutorial starting.
        Assert.True(Within(10f, () => Object("TunerBall").transform.position.x < -0.5f));

        // Thirty seconds later the narration has reached clip 13 and the string buttons are still
        // locked.
        Do("wait 30");
        Assert.Contains("tuner_english_13.mp3", printed.ToString());
        Assert.False(Find<Button>("LowerString").interactable);
        // Exiting unlocks the buttons, returns to the tutorial panel and releases the first clip.
        Do("click ExitTutorial");
        Assert.True(Find<Button>("UpperString").interactable);
        Assert.True(Object("TutorialPanel").activeSelf);
        Assert.Contains("Native music: release Resources/Tutorial_Audio/English/tuner_english_0.mp3", printed.ToString());

        Do("click Tuner", "click UpperString");
        // Reopened, the tuner shows marker scale 1 and still reacts to the microphone, reaching 10
        // and then 0.
        Assert.Equal(1f, Object("TunerBall").transform.localScale.x, 2);
        Do("mic " + Wav(11025, 157));
        Assert.True(Within(3f, () => Text("Difference").text == "10"));
        Do("mic " + Wav(11025, 146.83));
        Assert.True(Within(0.5f, () => Text("Difference").text == "0"));
    }
}
