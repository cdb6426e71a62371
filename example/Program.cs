/*
 * Runs the scenes from a text script: Main starts the engine and passes each line of a file, or of
 * standard input, to Execute. Execute strips comments, splits off a command and its arguments, and
 * dispatches. Buttons, fields and sliders are found by object name among active objects. UI
 * actions go through Act, which logs any exception and then advances two frame times so that their
 * effects, including a scene load, have taken place before the next line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Unity player: it loads scene 0 and turns the player's commands into
/// button presses, typing, slider moves, touches, microphone input and time.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Start();
        // The first argument, if given, is the script's path; otherwise commands come from the
        // console.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        for (string line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            Execute(line);
        }
    }

    /// <summary>Registers both scenes by build index, loads the menu and runs its first frame.</summary>
    public static void Start()
    {
        // The scenes are registered after the reset, in this order, so the menu is build index 0
        // and the game is build index 1.
        Engine.Reset();
        SceneManager.AddScene(MenuScene.Build);
        SceneManager.AddScene(GameScene.Build);
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // Everything after a '#' is dropped, so "click SignIn # try it" becomes "click SignIn";
        // typed text cannot contain '#'.
        line = line.Split('#')[0].Trim();
        if (line.Length == 0) return;
        Console.WriteLine("> " + line);
        // Splitting into at most three parts keeps spaces in the rest: "type UsernameField two
        // words" gives the name UsernameField and the rest "two words".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : null;
        string rest = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            case "click":
                // Among active buttons with this name, the first interactable one is clicked.
                Button button = Active<Button>(name).FirstOrDefault(b => b.interactable);
                if (button == null) Console.WriteLine("No active, interactable button " + name);
                else Act(() => button.onClick.Invoke());
                break;
            case "type":
                InputField field = Active<InputField>(name).FirstOrDefault();
                if (field == null) Console.WriteLine("No active input field " + name);
                else Act(() => field.text = rest);
                break;
            case "slide":
                Slider slider = Active<Slider>(name).FirstOrDefault();
                if (slider == null) Console.WriteLine("No active slider " + name);
                else Act(() => slider.value = Number(rest));
                break;
            case "tap":
                // With no coordinates the tap lands at the screen's centre; "tap 100 200" taps at
                // (100, 200).
                Input.Tap(name == null ? new Vector2(Screen.width / 2f, Screen.height / 2f) : new Vector2(Number(name), Number(rest)));
                Engine.Run(2 * Engine.FrameTime);
                break;
            case "mic":
                Microphone.SetInput(name);
                break;
            case "wait":
                Engine.Run(Number(name));
                break;
            case "look":
                Look(name);
                break;
            default:
                Console.WriteLine("Unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same way under any locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// The action happens within a frame, as the player's touch would, and a fault in it is
    /// printed, as Unity's event system does; the next frame then runs too, so that a scene it
    /// loads has started.
    /// </summary>
    private static void Act(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Engine.Run(2 * Engine.FrameTime);
    }

    private static T[] Active<T>(string name) where T : Component
    {
        // FindObjectsOfTypeAll also returns inactive objects, so the activeInHierarchy check
        // limits the result to live ones.
        return Resources.FindObjectsOfTypeAll<T>().Where(c => c.gameObject.activeInHierarchy && c.name == name).ToArray();
    }

    private static void Look(string name)
    {
        if (name == null)
        {
            // With no name, every active label is printed along with its text and colour.
            foreach (Text text in Resources.FindObjectsOfTypeAll<Text>().Where(t => t.gameObject.activeInHierarchy))
            {
                Console.WriteLine(text.name + ": \"" + text.text + "\" (" + text.color + ")");
            }
            return;
        }
        // With a name, inactive objects are reported as well, marked as such.
        GameObject[] found = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == name).ToArray();
        if (found.Length == 0) Console.WriteLine("Nothing is named " + name);
        foreach (GameObject go in found)
        {
            string line = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", scale " + go.transform.localScale;
            // The colour comes from the first component found, in this order: SpriteRenderer,
            // Image, Text, then any Renderer's material. A SpriteRenderer is itself a Renderer,
            // which is why it is checked first.
            Color? colour = go.GetComponent<SpriteRenderer>()?.color ?? go.GetComponent<Image>()?.color ?? go.GetComponent<Text>()?.color ?? go.GetComponent<Renderer>()?.material.color;
            if (colour.HasValue) line += ", colour " + colour.Value;
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
            if (text != null) line += ", text \"" + text + "\"";
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.isPlaying) line += ", playing " + source.clip.name;
            Console.WriteLine(line);
        }
    }
}
