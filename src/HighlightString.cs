/*
 * Highlights a sprite string in three stages. It fades to red over one second, then squeezes the
 * uniform scale from 1 to 0.6 and back numberOfLightUps times, then fades back to the color saved
 * in Start over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighlightString : MonoBehaviour
{
    SpriteRenderer r;
    Color originalColor;


    void Start()
    {
        r = GetComponent<SpriteRenderer>();
        originalColor = r.color;
    }

    public void highlight()
    {
        StartCoroutine(ScaleUpAndDownInCertainSeconds(1.0f, 1));
    }

    IEnumerator ScaleUpAndDownInCertainSeconds(float time, int numberOfLightUps)
    {
        StartCoroutine(ChangeStringColorInCertainSeconds(originalColor, Color.red, 1.0f));
        yield return new WaitForSeconds(1);
        // Each light-up has a shrink half and a grow half. highlight passes time 1 and one
        // light-up, so each half lasts 1/(2*1) = 0.5 s.
        float processTime = time / (2 * numberOfLightUps);
        float elapsedTime = 0;
        for (int i = 0; i < numberOfLightUps; i++)
        {
            elapsedTime = 0;

            while (elapsedTime < processTime)
            {
                // Each loop stops before the factor reaches 1, so the last frame's scale is close
                // to, but not exactly, the target.
                transform.localScale = Vector3.one * Mathf.Lerp(1.0f, 0.6f, (elapsedTime / processTime));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            elapsedTime = 0;

            while (elapsedTime < processTime)
            {
                transform.localScale = Vector3.one * Mathf.Lerp(0.6f, 1.0f, (elapsedTime / processTime));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        // Fades back from the current color, which may be just short of red because the first fade
        // stops early.
        StartCoroutine(ChangeStringColorInCertainSeconds(r.color, originalColor, 0.5f));


        yield return 0;
    }

    IEnumerator ChangeStringColorInCertainSeconds(Color a, Color b, float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            Color lerpedColor = Color.Lerp(a, b, elapsedTime / time);
            r.color = lerpedColor;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
