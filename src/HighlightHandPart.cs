/*
 * Flashes this UI Image red. It fades from the color saved in Start to red over two seconds, waits
 * two seconds from that start, then fades back to the saved color over two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighlightHandPart : MonoBehaviour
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
        StartCoroutine(ChangeStringColorInCertainSeconds(originalColor, Color.red, 2.0f));
        yield return new WaitForSeconds(2);

        // Starts from the current color, because the fade loop exits before the factor reaches 1
        // and may leave the Image just short of red.
        StartCoroutine(ChangeStringColorInCertainSeconds(r.color, originalColor, 2.0f));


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
