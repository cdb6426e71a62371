using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as the start command does, with its own saved choices,
/// and keeps what the program prints.
/// </summary>
public abstract class Session : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter printed = new StringWriter();

    protected Session()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(folder, "playerprefs.txt"));
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
        Console.SetOut(printed);
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    protected static void Restart()
    {
        Host.Start();
    }

    protected static T Find<T>(string name) where T : UnityEngine.Object
    {
        return Resources.FindObjectsOfTypeAll<T>().First(o => o.name == name);
    }

    protected static GameObject Object(string name) => Find<GameObject>(name);

    protected static Text Text(string name) => Find<Text>(name);

    protected static void SignIn()
    {
        Do("type UsernameField Aigerim", "click SignIn");
    }

    protected static void SignInInEnglish()
    {
        SignIn();
        Do("click Settings", "click English");
    }

    /// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
    protected static bool Within(float seconds, Func<bool> condition)
    {
        for (float t = 0f; t < seconds; t += Engine.FrameTime)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>The note blocks of the loaded song, rests left out.</summary>
    protected static int Blocks()
    {
        return Resources.FindObjectsOfTypeAll<MakePlayerJump>().Count(b => !b.transform.GetChild(0).GetComponent<TextMesh>().text.StartsWith("R"));
    }

    /// <summary>The notes that a song's bars from first to last hold, counted from its file.</summary>
    protected static int NotesIn(string song, int first, int last)
    {
        return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Songs", song)).Descendants("bar")
            .Where(b => (int)b.Attribute("number") >= first && (int)b.Attribute("number") <= last)
            .Descendants("note").Count();
    }

    /// <summary>A 16-bit PCM WAV file of the sum of those tones, two seconds long.</summary>
    protected string Wav(int rate, params double[] frequencies)
    {
        string path = Path.Combine(folder, string.Join("_", frequencies) + "_" + rate + ".wav");
        int samples = 2 * rate;
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write("RIFF".ToCharArray());
            w.Write(36 + samples * 2);
            w.Write("WAVEfmt ".ToCharArray());
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write("data".ToCharArray());
            w.Write(samples * 2);
            for (int i = 0; i < samples; i++)
            {
                double sum = frequencies.Sum(f => Math.Sin(2 * Math.PI * f * i / rate));
                w.Write((short)(12000 * sum / Math.Max(1, frequencies.Length)));
            }
        }
        return path;
    }
}
