/*
 * Flashes one child Text label by fading it from white to red over one second and back to white
 * over one second. A number from 1 up selects child number-1, and 0 selects the last child. With 4
 * children, highlightNumber(2) uses index 1 and highlightNumber(0) uses index 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighlightChildNumber : MonoBehaviour
{
    public void highlightNumber(int number) {
        int index = 0;
        if (number == 0)
        {
            index = transform.childCount - 1;
        }
        else
        {
            index = number - 1;
        }
        Text t = transform.GetChild(index).GetComponent<Text>();
        StartCoroutine(changeColorToRedThenBackToWhite(t, Color.white, Color.red));
    
    }

    /// <summary>
    /// Sets white at once but does not stop fades already running, so a running fade keeps
    /// overwriting the color.
    /// </summary>
    public void unHighlightNumber(int number)
    {
        int index = 0;
        if (number == 0)
        {
            index = transform.childCount - 1;
        }
        else
        {
            index = number - 1;
        }
        Text t = transform.GetChild(index).GetComponent<Text>();
        t.color = Color.white;
    }

    IEnumerator changeColorToRedThenBackToWhite(Text t, Color a, Color b)
    {
        StartCoroutine(ChangeStringColorInCertainSeconds(t, a, b, 1.0f));
        // The wait is counted from the start of the one-second fade to red, so the label stays red
        // for about 0.5 s.
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(ChangeStringColorInCertainSeconds(t, b, a, 1.0f));
    }

    IEnumerator ChangeStringColorInCertainSeconds(Text t, Color a, Color b, float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            Color lerpedColor = Color.Lerp(a, b, elapsedTime / time);
            t.color = lerpedColor;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
