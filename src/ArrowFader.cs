/*
 * Pulses this object's uniform scale between full size and 0.6 in a coroutine started from Start.
 * A matching coroutine fades the sprite's alpha to 0.2 and back with the same timing. Each pulse
 * splits its share of the total time evenly between shrinking and growing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowFader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		scaleArrowUpAndDown(4f, 2);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void scaleArrowUpAndDown(float time, int numberOfLightUps) {
		// Each call starts an independent coroutine, so overlapping calls write localScale in the
		// same frames.
		StartCoroutine(ScaleUpAndDownInCertainSeconds(time, numberOfLightUps));
	}

	IEnumerator FadeInAndOutInCertainSeconds(float time, int numberOfLightUps)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
	
		// Only alpha changes; red, green and blue stay as read here.
		Color color = spriteRenderer.color;

		float processTime = time / (2 * numberOfLightUps);
		float elapsedTime = 0f;

		for (int i = 0; i < numberOfLightUps; i++) {
			elapsedTime = 0f;
			while (elapsedTime < processTime) {
				spriteRenderer.color = new Color (color.r, color.g, color.b, Mathf.Lerp (1f, 0.2f, elapsedTime/processTime));
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
			elapsedTime = 0f;
			while (elapsedTime < processTime) {
				spriteRenderer.color = new Color (color.r, color.g, color.b, Mathf.Lerp (0.2f, 1f, elapsedTime/processTime));
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
		}
	}

	IEnumerator ScaleUpAndDownInCertainSeconds(float time, int numberOfLightUps)
	{
		// Each pulse has two halves; with time 4 and 2 pulses, each half lasts 4 / 4 = 1 second.
		float processTime = time / (2 * numberOfLightUps);
		float elapsedTime = 0f;

		for (int i = 0; i < numberOfLightUps; i++) {
			elapsedTime = 0f;
			while (elapsedTime < processTime) {
				transform.localScale = Vector3.one * Mathf.Lerp (1f, 0.6f, elapsedTime / processTime);
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
			elapsedTime = 0f;
			while (elapsedTime < processTime) {
				transform.localScale = Vector3.one * Mathf.Lerp (0.6f, 1f, elapsedTime / processTime);
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
		}
	}
}
