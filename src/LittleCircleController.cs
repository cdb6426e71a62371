/*
 * Shows and hides a circle through its CanvasGroup alpha. FadeMeIn sets the Image color and raises
 * alpha from 0 toward 1 over the given seconds. FadeMeOut stops the fade and drops alpha to 0 at
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LittleCircleController : MonoBehaviour
{

    CanvasGroup canvasGroup;
    Image image;
    // Use this for initialization
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        image = this.GetComponent<Image>();
    }

    public void FadeMeIn(Color color, float time)
    {
        // An earlier fade-in that is still running is not stopped here and keeps writing alpha
        // alongside the new one.
        image.color = color;
        StartCoroutine(FadeInInCertainSeconds(time));
    }

    /// <summary>
    /// Alpha drops to 0 immediately, whatever time is passed. A fade-in still running is stopped.
    /// </summary>
    public void FadeMeOut(float time)
    {
        StopAllCoroutines();
        StartCoroutine(DoFastFadeOutNonDeltaTime());

    }
    IEnumerator DoFastFadeOutNonDeltaTime()
    {
        canvasGroup.alpha = 0;
        yield return null;
    }
    IEnumerator FadeInInCertainSeconds(float time)
    {
        // With a time of 0 or less, the loop never runs and alpha keeps its previous value.
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            canvasGroup.alpha = Mathf.Lerp(0, 1, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
