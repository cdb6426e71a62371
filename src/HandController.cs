using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HandController : MonoBehaviour
{
    Image[] fingers;

    /// <summary>
    /// Only the first five Images are reset or indexed, so the hand needs at least five.
    /// GetComponentsInChildren also returns an Image on this object itself, and it comes first.
    /// </summary>
    const int count = 5;


    // Use this for initialization
    void Start()
    {
        fingers = this.gameObject.GetComponentsInChildren<Image>();
    }

    void resetHandColors()
    {
        for (int i = 0; i < count; i++)
        {
            fingers[i].color = Color.white;
        }
    }

    /// <summary>
    /// Resets every finger to white, then fades one finger from white to color over time seconds.
    /// An index of -1 only resets. Earlier fades are stopped first.
    /// </summary>
    public void LerpFingerColors(int fingerIndex, Color color, float time)
    {
        StopAllCoroutines();
        resetHandColors();
        if (fingerIndex != -1)
        {
            StartCoroutine(ChangeFingerColorInCertainSeconds(fingers[fingerIndex], Color.white, color, time));
        }
    }

    IEnumerator ChangeFingerColorInCertainSeconds(Image fingerImage, Color a, Color b, float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            Color lerpedColor = Color.Lerp(a, b, elapsedTime / time);
            fingerImage.color = lerpedColor;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
