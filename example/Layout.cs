using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, in short: named objects with tags and parents, labels, buttons and
/// placeholder clips.
/// </summary>
public static class Layout
{
    public static GameObject Object(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static Text Text(string name, Transform parent, string text, string tag = "Untagged")
    {
        Text label = Object(name, parent, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button whose child 0 is its label, named after it.</summary>
    public static Button Button(string name, Transform parent, string label, string labelTag = "Untagged")
    {
        Button button = Object(name, parent).AddComponent<Button>();
        Text(name + "Label", button.transform, label, labelTag);
        return button;
    }

    public static Text Label(Component button)
    {
        return button.transform.GetChild(0).GetComponent<Text>();
    }

    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioClip[] Clips(string prefix, int count, string suffix = "")
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Clip(prefix + i + suffix, 1f);
        }
        return clips;
    }
}
