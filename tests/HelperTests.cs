/*
 * Drives the scene helper components on their own: each test builds bare GameObjects, attaches one
 * helper, advances the clock with the inherited Do("wait …") command and checks positions,
 * colours, texture offsets and scales against values worked out from the time that passed. Tests
 * that need note blocks or a data reader first sign in and play a song through the menu, so those
 * objects already exist in the scene. All timing goes through Do commands. The last test exercises
 * MultiKeyDictionary directly, with no scene at all.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 18 and 19: the scene helpers, each attached to an object of its own, and MultiKeyDictionary.</summary>
public class HelperTests : Session
{
    /// <summary>
    /// Gives each helper a fresh GameObject named after its type and placed before the component is
    /// added, so the helper's start-up code already sees that position.
    /// </summary>
    private static T Attach<T>(Vector3 position) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    [Fact]
    public void ScrollingBackgroundRecyclesItsLayersAndPoolsTheNotesOutsideItsWindow()
    {
        SignIn();
        Do("click Songs", "click PlaySong0");
        // The background stays inactive until its layers, size and reader are set, because Unity
        // holds back a component's start-up code on an inactive object until the object is
        // activated.
        GameObject background = new GameObject("Background");
        background.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Layer" + i).transform.SetParent(background.transform);
            // Layers sit 20 units apart, at x = -40, -20 and 0, which matches backgroundSize.
            background.transform.GetChild(i).position = new Vector3(-40f + 20f * i, 0f, 0f);
        }
        ScrollingBackground scrolling = background.AddComponent<ScrollingBackground>();
        scrolling.backgroundSize = 20f;
        scrolling.readerScript = Find<ReadDataFromFile>("DataReader");
        // Collects the song's note blocks, leaving out those labelled R0; the next assertion
        // requires at least one active block beyond x = 30 before scrolling starts.
        Transform[] blocks = Resources.FindObjectsOfTypeAll<MakePlayerJump>().Select(b => b.transform).Where(b => b.GetChild(0).GetComponent<TextMesh>().text != "R0").ToArray();
        Assert.Contains(blocks, b => b.position.x > 30f && b.gameObject.activeSelf);

        background.SetActive(true);
        Do("wait 0.1");
        // After one short wait the leftmost layer is expected to jump from -40 to 20, which is
        // three sizes of 20 and puts it one size past the rightmost layer at 0.
        Assert.Equal(20f, background.transform.GetChild(0).position.x);
        // Blocks beyond x = 30 are expected to be deactivated, while those to its left stay
        // active.
        Assert.All(blocks.Where(b => b.position.x > 30f), b => Assert.False(b.gameObject.activeSelf));
        Assert.All(blocks.Where(b => b.position.x < 30f), b => Assert.True(b.gameObject.activeSelf));
    }

    [Fact]
    public void IncrementGroupCounterColoursTheGroupOnThePlayersFirstExitOnly()
    {
        SignIn();
        Do("click Songs", "click PlaySong0");
        // The player gets a collider so it can be passed as the argument of the trigger message.
        Collider2D player = Object("Player").AddComponent<Collider2D>();
        IncrementGroupCounter counter = Attach<IncrementGroupCounter>(Vector3.zero);
        Do("wait 0.1");
        // Watches the renderer of the first note block found, which the first exit is expected to
        // turn red.
        SpriteRenderer first = Resources.FindObjectsOfTypeAll<MakePlayerJump>()[0].GetComponent<SpriteRenderer>();

        // SendMessage calls OnTriggerExit2D by name, as a physics exit would, without needing a
        // real overlap.
        counter.gameObject.SendMessage("OnTriggerExit2D", player);
        Assert.Equal(Color.red, first.color);
        // Resetting to white lets the second assertion show that a repeated exit paints nothing.
        first.color = Color.white;
        counter.gameObject.SendMessage("OnTriggerExit2D", player);
        Assert.Equal(Color.white, first.color);
    }

    [Fact]
    public void ScrollersAndMoversShiftTheirTextureOrObjectAtTheirOwnSpeed()
    {
        // Both scrollers are expected to advance their texture offset by 0.5 per second, so it
        // reaches 1 after the two-second wait.
        Renderer horizontal = Attach<ScrollHorizontally>(Vector3.zero).gameObject.AddComponent<Renderer>();
        Renderer vertical = Attach<ScrollVertically>(Vector3.zero).gameObject.AddComponent<Renderer>();
        Move move = Attach<Move>(new Vector3(5f, 1f, 0f));
        MoveLeft moveLeft = Attach<MoveLeft>(Vector3.zero);
        moveLeft.setSpeed(3f);
        MoveObjectsToAvoidJitteryCamera jittery = Attach<MoveObjectsToAvoidJitteryCamera>(Vector3.zero);

        Do("wait 2");
        Assert.Equal(1f, horizontal.material.mainTextureOffset.x, 2);
        Assert.Equal(1f, vertical.material.mainTextureOffset.y, 2);
        // Renderer.material returns the renderer's own material copy, so a sharedMaterial offset
        // still at 0 shows that the scroller changed only that copy.
        Assert.Equal(0f, horizontal.sharedMaterial.mainTextureOffset.x);
        // Move is expected to go from x = 5 to 7, one unit per second, and leave y at 1.
        Assert.Equal(7f, move.transform.position.x, 1);
        Assert.Equal(1f, move.transform.position.y);
        // With setSpeed(3), MoveLeft goes from 0 to -6 in two seconds; the jittery-camera mover
        // reaches -40, which is 20 units per second.
        Assert.Equal(-6f, moveLeft.transform.position.x, 1);
        Assert.Equal(-40f, jittery.transform.position.x, 1);

        moveLeft.stopMoving();
        Do("wait 1");
        Assert.Equal(-2f, moveLeft.transform.position.x, 1);
    }

    [Fact]
    public void ProjectileMotionLandsBackAtItsHeightAfterItsFlightTime()
    {
        // Launched from (1, 2), the ball is expected to be above its start height after one second
        // and back at y = 2 after two, having travelled 6.93 units in x.
        ProjectileMotion ball = Attach<ProjectileMotion>(new Vector3(1f, 2f, 0f));
        Do("wait 1");
        Assert.True(ball.transform.position.y > 2f);
        Do("wait 1");
        Assert.Equal(1f + 6.93f, ball.transform.position.x, 1);
        Assert.Equal(2f, ball.transform.position.y, 1);
    }

    [Fact]
    public void WayPointsShowTheSpeedAsStarsAndWalkSmoothlyAfterATapToTheLastButOne()
    {
        // Fast is chosen before the walker exists; after a short wait no star may be black.
        Do("click Settings", "click English", "click Fast");
        WayPoints walker = Attach<WayPoints>(Vector3.zero);
        walker.stars = Enumerable.Range(0, 3).Select(i => new GameObject("Star" + i).AddComponent<Image>()).ToArray();
        walker.fadeInAndOutTextInCenter = new GameObject("Centre").AddComponent<Text>();
        Transform[] points = Enumerable.Range(1, 3).Select(i => new GameObject("Point" + i).transform).ToArray();
        for (int i = 0; i < 3; i++)
        {
            // The way points lie at x = 2, 4 and 6, and the walker starts at 0.
            points[i].position = new Vector3(2f * (i + 1), 0f, 0f);
        }
        Do("wait 0.1");
        Assert.All(walker.stars, s => Assert.NotEqual(Color.black, s.color));

        walker.startRunning(points);
        Do("wait 1");
        // Without a tap the walker is expected to stay at 0.
        Assert.Equal(0f, walker.transform.position.x);
        Do("tap", "wait 0.1");
        // A tenth of a second after the tap it must lie strictly between the first and second
        // points, so the move is gradual rather than a jump.
        Assert.InRange(walker.transform.position.x, 2.01f, 3.99f);
        Do("wait 1");
        // It stops at 4, the last but one point, with currentWayPoint equal to 2.
        Assert.Equal(4f, walker.transform.position.x, 2);
        Assert.Equal(2, walker.currentWayPoint);

        // Space is expected to pause the game: Time.timeScale goes to 0 and the centre text shows
        // Paused.
        Input.PressKey(KeyCode.Space);
        Do("wait 0.1");
        Assert.Equal("Paused", walker.fadeInAndOutTextInCenter.text);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void SetBoundsPutsItsSetterAtTheSpriteLeftEdge()
    {
        GameObject block = new GameObject("Block");
        // The block stays inactive while its sprite and positionSetter are set, so SetBounds
        // starts only once both exist.
        block.SetActive(false);
        block.transform.position = new Vector3(3f, 1f, 0f);
        block.AddComponent<SpriteRenderer>().sprite = new Sprite(4f, 1f);
        SetBounds bounds = block.AddComponent<SetBounds>();
        bounds.positionSetter = new GameObject("Setter");
        block.SetActive(true);
        Do("wait 0.1");
        // The setter is expected at x = 1, which is the block's 3 minus half the sprite width of
        // 4, with y and z taken from the block.
        Assert.Equal(new Vector3(1f, 1f, 0f), bounds.positionSetter.transform.position);
    }

    [Fact]
    public void SliderSpritesLightOneMoreACallAndGoAboveForTheLoadingAnimationThenBehind()
    {
        GameObject slider = new GameObject("Slider");
        slider.AddComponent<SpriteRenderer>();
        SpriteRenderer[] children = Enumerable.Range(0, 2).Select(i => new GameObject("Piece" + i).AddComponent<SpriteRenderer>()).ToArray();
        foreach (SpriteRenderer child in children)
        {
            child.transform.SetParent(slider.transform);
        }
        SliderSpritesManager manager = slider.AddComponent<SliderSpritesManager>();

        // After two calls the first child is expected cyan and the second still white.
        manager.lightNextTenPercent();
        manager.lightNextTenPercent();
        Assert.Equal(Color.cyan, children[0].color);
        Assert.Equal(Color.white, children[1].color);
        // Before the loading animation the first child goes back to white and the second gets
        // sorting order 7.
        manager.setSortingOrderBeforeSceneLoadingAnimation();
        Assert.Equal(Color.white, children[0].color);
        Assert.Equal(7, children[1].sortingOrder);
        manager.lightNextTenPercent();
        // The next call is expected to light the slider's own renderer.
        Assert.Equal(Color.cyan, slider.GetComponent<SpriteRenderer>().color);
        manager.setSortingOrderAfterSceneLoadingAnimation();
        // GetComponentsInChildren also returns the slider's own renderer, so all three renderers
        // must end at sorting order -1.
        Assert.All(slider.GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(-1, s.sortingOrder));
    }

    [Fact]
    public void StaticPanelAndStaticSliderKeepOnlyTheirFirstInstance()
    {
        StaticPanel panel = Attach<StaticPanel>(Vector3.zero);
        StaticPanel secondPanel = Attach<StaticPanel>(Vector3.zero);
        StaticSlider slider = Attach<StaticSlider>(Vector3.zero);
        StaticSlider secondSlider = Attach<StaticSlider>(Vector3.zero);
        // A UnityEngine.Object converts to false once destroyed, so these lines show that the
        // first instances are kept as Instance and the second ones are destroyed.
        Assert.Same(panel, StaticPanel.Instance);
        Assert.True(panel.gameObject);
        Assert.False(secondPanel.gameObject);
        Assert.Same(slider, StaticSlider.Instance);
        Assert.False(secondSlider.gameObject);
    }

    [Fact]
    public void TextFadeInFadeOutShowsItsTextByFadingInAndThenOut()
    {
        GameObject label = new GameObject("Label");
        Renderer renderer = label.AddComponent<Renderer>();
        label.AddComponent<TextMesh>();
        TextFadeInFadeOut fader = label.AddComponent<TextFadeInFadeOut>();
        // The text starts fully transparent.
        Assert.Equal(0f, renderer.material.color.a);

        fader.makeTextAppear("Well done");
        Do("wait 0.5");
        // Half a second into the fade-in the alpha is expected between 0.2 and 0.4; two seconds
        // in, the text is set and fully opaque.
        Assert.InRange(renderer.material.color.a, 0.2f, 0.4f);
        Do("wait 1.5");
        Assert.Equal("Well done", label.GetComponent<TextMesh>().text);
        Assert.Equal(1f, renderer.material.color.a);
        fader.makeTextDisappear();
        Do("wait 2");
        // Two seconds after makeTextDisappear the alpha is back at 0.
        Assert.Equal(0f, renderer.material.color.a);
    }

    [Fact]
    public void ArrowFaderPulsesTheArrowTwiceOverFourSeconds()
    {
        ArrowFader arrow = Attach<ArrowFader>(Vector3.zero);
        Do("wait 1");
        // The scale is expected at 0.6 at one second and 1 at two, then again at three and four;
        // at five seconds it is 1, not the 0.6 that a third pulse would give.
        Assert.Equal(0.6f, arrow.transform.localScale.x, 1);
        Do("wait 1");
        Assert.Equal(1f, arrow.transform.localScale.x, 1);
        Do("wait 1");
        Assert.Equal(0.6f, arrow.transform.localScale.x, 1);
        Do("wait 2");
        Assert.Equal(1f, arrow.transform.localScale.x, 1);
    }

    [Fact]
    public void MultiKeyDictionaryLooksUpTwoKeysWithoutAddingEntries()
    {
        MultiKeyDictionary<string, int, string> frets = new MultiKeyDictionary<string, int, string>();
        // Indexing by the first key returns an inner dictionary, and the second index writes into
        // it.
        frets["upper"][0] = "D3";
        Assert.True(frets.ContainsKey("upper", 0));
        Assert.False(frets.ContainsKey("upper", 5));
        Assert.False(frets.ContainsKey("lower", 0));
        // ContainsKey with missing keys adds nothing, so enumeration finds only the upper entry.
        Assert.Single(frets);
        Assert.Empty(frets["lower"]);
        // Reading frets["lower"] on the line above did add an empty inner entry, so Count is now
        // 2.
        Assert.Equal(2, frets.Count);
    }
}
