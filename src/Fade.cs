using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the centre text in when the game pauses and out when it resumes. The game stands at
/// timeScale 0 meanwhile, so the fade runs in unscaled time.
/// </summary>
public class Fade : MonoBehaviour {

    public float fadeTime = 0.5f;

    private Text text;
    private float targetAlpha;

    void Awake()
    {
        text = GetComponent<Text>();
        targetAlpha = text.color.a;
    }

    public void FadeInTextOnPause()
    {
        targetAlpha = 1f;
    }

    public void FadeOutTextOnUnPause()
    {
        targetAlpha = 0f;
    }

    void Update()
    {
        Color color = text.color;
        color.a = Mathf.MoveTowards(color.a, targetAlpha, Time.unscaledDeltaTime / fadeTime);
        text.color = color;
    }
}
