/*
 * Fades a TextMesh by stepping its material alpha each frame. Awake makes it invisible,
 * makeTextAppear sets the text and starts raising alpha, and makeTextDisappear starts lowering it.
 */
using UnityEngine;

public class TextFadeInFadeOut : MonoBehaviour {

    private bool fadeIn, fadeOut;
    /// <summary>
    /// Never assigned, so it stays 0.
    /// </summary>
    private float minAlpha;
    private Color color;

    /// <summary>
    /// Added or removed once per frame, not per second, so a full fade from 0 to 1 takes 100
    /// frames.
    /// </summary>
    private float fadeSpeed = 0.01f;
    private float maxAlpha = 1f;

    private void Awake()
    {
        color = GetComponent<Renderer>().material.color;
        color.a = 0f;
        GetComponent<Renderer>().material.color = color;
    }

    public void makeTextAppear(string text)
    {
        GetComponent<TextMesh>().text = text;
        fadeOut = false;
        fadeIn = true;
    }

    public void makeTextDisappear()
    {
        fadeOut = true;
        fadeIn = false;
    }

    /// <summary>
    /// Applies the requested fade to the material colour, kept between minAlpha and maxAlpha.
    /// </summary>
    private void Update()
    {
        if (fadeIn)
        {
            FadeIn();
        }
        else if (fadeOut)
        {
            FadeOut();
        }
        color.a = Mathf.Clamp(color.a, minAlpha, maxAlpha);
        GetComponent<Renderer>().material.color = color;
    }

    private void FadeIn()
    {
        color.a += fadeSpeed;
    }

    private void FadeOut()
    {
        color.a -= fadeSpeed;
    }
}
