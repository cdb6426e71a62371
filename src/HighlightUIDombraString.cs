/*
 * Highlights a UI dombra string Image the same way HighlightString does. It fades to red over one
 * second, squeezes the height and back, then fades back over half a second. Only the Y scale
 * moves, between 1 and 0.6, and X and Z are held at 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighlightUIDombraString : MonoBehaviour
{
    Image r;
    Color originalColor;


    void Start()
    {
        r = GetComponent<Image>();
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
        // Shrink and grow each take time/(2*numberOfLightUps). The values passed by highlight give
        // 1/(2*1) = 0.5 s for each half.
        float processTime = time / (2 * numberOfLightUps);
        float elapsedTime = 0;
        for (int i = 0; i < numberOfLightUps; i++)
        {
            elapsedTime = 0;

            while (elapsedTime < processTime)
            {
                // Setting all three axes means any other X or Z scale on this object is replaced
                // by 1 while the highlight runs.
                transform.localScale = new Vector3(1.0f, Mathf.Lerp(1.0f, 0.6f, (elapsedTime / processTime)), 1);
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            elapsedTime = 0;

            while (elapsedTime < processTime)
            {
                transform.localScale = new Vector3(1.0f, Mathf.Lerp(0.6f, 1.0f, (elapsedTime / processTime)), 1);
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        // Fades back from the current color, which the first fade may have left just short of red.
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
