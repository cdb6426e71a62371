/*
 * Plays the game scene end to end through the inherited Session helpers. Each test signs in and
 * drives the menus and the scene with scripted clicks, taps, waits, slider moves and synthesized
 * microphone recordings. It then checks the scene objects and the console lines gathered in
 * printed. The player's x position is the gauge of progress: it holds while the game waits or is
 * paused and grows while the song runs. A few tests bypass the UI to check the detection and
 * scoring rules directly, either by swapping the microphone component or by feeding note names
 * straight into ReadDataFromFile.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10 to 17: the game scene, and the rules the scoring rests on.</summary>
public class GameTests : Session
{
    /// <summary>
    /// Takes the first two MakePlayerJump blocks in hierarchy order, which stand for the song's
    /// opening group, and returns their renderers so their lit colour can be read.
    /// </summary>
    private static SpriteRenderer[] FirstGroup()
    {
        return Resources.FindObjectsOfTypeAll<MakePlayerJump>().Take(2).Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
    }

    /// <summary>
    /// Equal readings on either side of a wait mean the game is holding. A larger reading means the
    /// song advanced.
    /// </summary>
    private static float PlayerX => Object("Player").transform.position.x;

    [Fact]
    public void TheGameTutorialNarratesLightsTheFirstGroupAndWaitsForItsNotes()
    {
        SignInInEnglish();
        Do("click Tutorial", "click GameTutorial");
        Assert.Equal("We are in tutorial mode!", Text("CenterText").text);
        Assert.Equal("Frets: 0(Upper String) 0(Lower String)   Direction: \"↓\"", Text("TutorialText").text);
        // The group is first lit green (green above 0.9, red below 0.1), then turns red within 3
        // more seconds, before the tap prompt appears.
        Assert.True(Within(20f, () => FirstGroup().All(r => r.color.g > 0.9f && r.color.r < 0.1f)));
        Assert.True(Within(3f, () => FirstGroup().All(r => r.color.r > 0.9f && r.color.g < 0.1f)));
        Assert.True(Within(5f, () => Text("CenterText").text == "Tap on the screen to start a new game!"));
        Assert.Equal(14, Regex.Matches(printed.ToString(), "Native music: play Resources/Tutorial_Audio/English/game_english_").Count);

        // After the tap the player stops at the first group and stays still for 3 seconds. Only a
        // recording holding both tones, 146.83 and 196, moves it on by more than 2 units.
        Do("tap", "wait 4");
        float waiting = PlayerX;
        Do("wait 3");
        Assert.Equal(waiting, PlayerX);
        Do("mic " + Wav(11025, 146.83, 196), "wait 2");
        Assert.True(PlayerX > waiting + 2f);
    }

    [Fact]
    public void AdsShowABannerInTheMenuAndAnInterstitialLoadedAtTheGameStartAndShownAtItsEnd()
    {
        Assert.Contains("Ads: banner <ADMOB_ANDROID_BANNER_ID> loaded and shown", printed.ToString());
        SignIn();
        Do("click Songs", "click PartsOfSong0", "click Part3");
        Assert.Contains("Ads: interstitial <ADMOB_ANDROID_INTERSTITIAL_ID> loaded", printed.ToString());
        // Splitting on interstitial and taking the last piece keeps only the text after its last
        // mention, so this checks that the ad was loaded but not yet shown.
        Assert.DoesNotContain("shown", printed.ToString().Split("interstitial").Last());
        Do("tap", "wait 20");
        Assert.Contains("Ads: interstitial <ADMOB_ANDROID_INTERSTITIAL_ID> shown", printed.ToString());
        Do("click Exit");
        // Returning to the menu must not load a second banner, so exactly one load line may appear
        // in the whole output.
        Assert.Single(Regex.Matches(printed.ToString(), "Ads: banner .* loaded"));
    }

    [Fact]
    public void APlayedSongShowsLabelsAndLightsPlaysSamplesAndScoresEachHeardNoteOnceToItsLastPoint()
    {
        SignInInEnglish();
        // The tone is queued before the song starts, so the microphone hears a steady 146.83 while
        // the song plays.
        Do("click Songs", "mic " + Wav(11025, 146.83), "click PlaySong0", "tap", "wait 3");
        string[] labels = Resources.FindObjectsOfTypeAll<DisplayText>().Select(d => d.GetComponent<TextMesh>().text).ToArray();
        Assert.Contains("↓0", labels);
        Assert.Contains("↑2", labels);
        Assert.Contains("L 3", labels);
        Assert.Contains("R0", labels);
        Assert.Contains("Native audio: play Resources/NotesAudio/Upper/U0_down.mp3", printed.ToString());
        Assert.True(Within(2f, () => Resources.FindObjectsOfTypeAll<CanvasGroup>().Any(c => c.alpha > 0f)));
        Assert.True(Within(5f, () => Object("Hand").GetComponentsInChildren<Image>().Any(f => f.color != Color.white)));
        // A precision of 0 rounds both values to whole numbers, so the camera only has to follow
        // the player to within rounding.
        Assert.Equal(PlayerX, Object("MainCamera").transform.position.x, 0);

        Do("wait 40");
        Match score = Regex.Match(Text("GameOverScore").text, "^Your score is (\\d+)!$");
        Assert.True(score.Success);
        SpriteRenderer[] blocks = Resources.FindObjectsOfTypeAll<MakePlayerJump>().Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Contains(blocks, b => b.color == Color.green);
        Assert.Contains(blocks, b => b.color == Color.red);
        // Each green block must count exactly once toward the score, while red blocks mark notes
        // that were missed.
        Assert.Equal(blocks.Count(b => b.color == Color.green), int.Parse(score.Groups[1].Value));
        // The player ends 10 past the last block's right edge, where extents is half the sprite
        // width. For a block at 100 with width 2, the expected position is 100 + 1 + 10 = 111.
        Assert.Equal(blocks.Last().transform.localPosition.x + blocks.Last().sprite.bounds.extents.x + 10f, PlayerX, 2);
        Assert.False(Object("GamePanel").activeSelf);
    }

    [Fact]
    public void ATapPausesWithTheFadedPausedTextAndThePopUpAndTheNextResumes()
    {
        SignInInEnglish();
        // The first tap starts the song and the second one pauses it.
        Do("click Songs", "click PlaySong0", "tap", "wait 1", "tap", "wait 1");
        Assert.Equal("Paused", Text("CenterText").text);
        Assert.Equal(1f, Text("CenterText").color.a);
        Assert.True(Object("TapPopUpPanel").activeSelf);
        // Time.Advance multiplies the frame time by timeScale, so with a timeScale of 0 the player
        // cannot move during the next second.
        Assert.Equal(0f, Time.timeScale);
        float paused = PlayerX;
        Do("wait 1");
        Assert.Equal(paused, PlayerX);

        Do("tap", "wait 1");
        Assert.Equal(0f, Text("CenterText").color.a);
        Assert.False(Object("TapPopUpPanel").activeSelf);
        Assert.True(PlayerX > paused);
    }

    [Fact]
    public void TheTempoSliderShowsThePercentageAndSpeedsUpHopsAndNotes()
    {
        SignIn();
        Do("click Songs", "click PlaySong0", "tap", "wait 2");
        float speed = Find<MoveLeftSprite>("Notes").speed;
        float start = PlayerX;
        Do("wait 2");
        float atHalf = PlayerX - start;

        // Moving TempoSlider to 20 must read 100% and double the notes' speed. The player must
        // then cover more than 1.5 times the earlier 2-second distance, which leaves slack below
        // the full 2x.
        Do("slide TempoSlider 20");
        Assert.Equal("100%", Text("Percentage").text);
        Assert.Equal(2 * speed, Find<MoveLeftSprite>("Notes").speed, 3);
        start = PlayerX;
        Do("wait 2");
        Assert.True(PlayerX - start > 1.5f * atHalf);
    }

    [Fact]
    public void TheDombraPanelAndLineSwapAndNotePlaybackMutesAndUnmutes()
    {
        SignIn();
        Do("click Songs", "click PlaySong0", "click DombraPanelToggle");
        Assert.True(Object("DombraLine").activeSelf);
        Assert.False(Object("UpperDombraPanel").activeSelf);
        Do("click DombraPanelToggle");
        Assert.False(Object("DombraLine").activeSelf);
        Assert.True(Object("UpperDombraPanel").activeSelf);

        // With playback toggled off, no note sample may play for 4 seconds. Toggling it back on
        // must produce one within 2 seconds.
        Do("click PlaybackToggle", "tap", "wait 4");
        Assert.True(Object("AudioLine").activeSelf);
        Assert.DoesNotContain("Native audio: play", printed.ToString());
        Do("click PlaybackToggle", "wait 2");
        Assert.False(Object("AudioLine").activeSelf);
        Assert.Contains("Native audio: play", printed.ToString());
    }

    [Fact]
    public void NewGameAndExitReleaseTheAudioShowTheLoadingPanelAndLoadTheirScene()
    {
        SignIn();
        Do("click Songs", "click PlaySong0", "tap", "wait 1");
        AudioClip microphone = Find<AudioSource>("AudioFeedback").clip;
        // The button is invoked directly instead of through a click command. This lets the loading
        // panel and the released audio be checked before the scene loads at the end of the frame.
        Find<Button>("NewGame").onClick.Invoke();
        Assert.True(Object("LoadingPanel").activeSelf);
        Assert.Equal(AudioDataLoadState.Unloaded, microphone.loadState);
        Assert.Contains("Native audio: pool released", printed.ToString());
        Do("wait 1");
        // After a wait the new scene is built, with the score reset and the player back at 0.
        Assert.Equal("0", Text("Score").text);
        Assert.Equal(0f, PlayerX);

        Do("click Exit");
        Assert.True(Object("HomePanel").activeSelf);

        Do("click Tutorial", "click GameTutorial", "click Exit");
        // Leaving the tutorial must release its narration clip, which is named in Russian here.
        Assert.Contains("Native music: release Resources/Tutorial_Audio/Russian/game_russian_13.mp3", printed.ToString());
        Assert.True(Object("HomePanel").activeSelf);
    }

    [Fact]
    public void TheChordDetectorFindsBothNotesOfATwoNoteGroupFromOneRecordingAndAHighNoteAlone()
    {
        SignIn();
        Do("click Songs", "click PlaySong0");
        GameObject microphone = Object("AudioFeedback");
        // The component is swapped while the object is inactive, and the detector gets its reader
        // before the object is active again.
        microphone.SetActive(false);
        UnityEngine.Object.Destroy(microphone.GetComponent<AudioFeedback>());
        AudioFeedbackClapurri detector = microphone.AddComponent<AudioFeedbackClapurri>();
        detector.fileReaderScript = Find<ReadDataFromFile>("DataReader");
        microphone.SetActive(true);
        Do("mic " + Wav(44100, 146.83, 196), "tap");

        Assert.True(Within(6f, () => FirstGroup().All(r => r.color == Color.green)));
        Do("mic " + Wav(44100, 329.63), "wait 0.5");
        // A lone tone at 329.63 must yield exactly one fundamental, within 2 either side.
        Assert.InRange(detector.f0s.Single(), 328, 332);
    }

    [Fact]
    public void HeardNamesMatchTheirNoteOrItsOctaveAndBothNotesOfAGroup()
    {
        SignIn();
        Do("click Songs", "click PlaySong0");
        ReadDataFromFile reader = Find<ReadDataFromFile>("DataReader");
        // Feeds the names to the reader as if they were heard, moves on to the next group with the
        // argument false, and returns the shown score.
        string Score(params string[] names)
        {
            reader.receivePitchNoteNames(new List<string>(names));
            reader.incrementCurrentGroupOfNotes(false);
            return Text("Score").text;
        }
        // The score carries over between calls. The second set leaves it at 2, so it earns
        // nothing, while D4 alone raises it to 3.
        Assert.Equal("2", Score("G4", "D3"));
        Assert.Equal("2", Score("D5", "A3"));
        Assert.Equal("3", Score("D4"));
    }

    [Fact]
    public void ARestIsFoldedIntoTheGroupBeforeItAndDrawnGreyBetweenTheStrings()
    {
        SignIn();
        Do("click Songs", "click PartsOfSong0", "click Part2");
        MakePlayerJump[] blocks = Resources.FindObjectsOfTypeAll<MakePlayerJump>();
        // The rest is found by its R0 label, and its neighbours must lie on either side of it
        // along x.
        int rest = System.Array.FindIndex(blocks, b => b.transform.GetChild(0).GetComponent<TextMesh>().text == "R0");
        Assert.Equal(Color.gray, blocks[rest].GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, blocks[rest].transform.position.y);
        Assert.True(blocks[rest - 1].transform.position.x < blocks[rest].transform.position.x);
        Assert.True(blocks[rest].transform.position.x < blocks[rest + 1].transform.position.x);
        Assert.Equal(NotesIn("song0.xml", 4, 7), Blocks());
    }

    /// <summary>AudioFeedback, with its hand-off observed.</summary>
    private class HeardNames : AudioFeedback
    {
        public readonly List<string> names = new List<string>();

        /// <summary>
        /// Records the names instead of passing the pitches on, so the test sees only what the
        /// microphone named.
        /// </summary>
        protected override void handOnPitches(List<int> pitches, List<string> pitchNoteNames)
        {
            names.AddRange(pitchNoteNames);
        }
    }

    [Theory]
    [InlineData(164.81, "E3")]
    [InlineData(120.0, "")]
    public void TheMicrophoneNamesASynthesizedToneWithinItsNoteMarginAndNoneBelowTheTable(double frequency, string note)
    {
        Microphone.SetInput(Wav(11025, frequency));
        HeardNames heard = new GameObject("Microphone").AddComponent<HeardNames>();
        Engine.Run(1f);
        // Some names must be produced, and every one of them must equal the expected note.
        Assert.NotEmpty(heard.names);
        Assert.All(heard.names, name => Assert.Equal(note, name));
    }
}
