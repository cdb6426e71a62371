/*
 * Shows whether the player hit a note by coloring its sprite. Start finds the player and the data
 * reader by tag and caches the SpriteRenderer with its starting color. setImpactStatus can only
 * raise the hit flag, and colorTheNote turns that flag into solid green or red. colorNoteGreen and
 * colorNoteRed fade from the starting color to the target, wait one second, then fade back from
 * whatever color the renderer holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;
using System;

public class MakePlayerJump : MonoBehaviour {

	private float timer;
	private SpriteRenderer r;
	/// <summary>
	/// Captured in Start, so each fade-back returns to the sprite's color at scene start.
	/// </summary>
	private Color originalColor;

	private ReadDataFromFile dataReaderScript;
	private Stopwatch stopwatch;

	private bool haveFound;
	private bool isIncremented;
	private bool textDisplayed;

	private string[] results = {"Perfect", "Late", "Early", "Perfect", "Perfect"};

	private Transform playerTransform;

	private bool playerHasTouched;

	public bool hasGroupNumberChanged() {
		return isIncremented;
	}

	void Start () {

		playerHasTouched = false;

		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

		dataReaderScript = GameObject.FindGameObjectWithTag("DataReader").GetComponent<ReadDataFromFile>();
		timer = 0;
		haveFound = false;
		textDisplayed = false;
		isIncremented = false;

		r = GetComponent<SpriteRenderer>();
		originalColor = r.color;
	}

	public bool getImpactStatus() {
		return haveFound;
	}

	public bool returnStatus() {
		return true;
	}

	/// <summary>
	/// A false argument leaves the flag unchanged, so once set, haveFound stays true for the life
	/// of the component.
	/// </summary>
	public void setImpactStatus(bool status) {
		if (status) {
			haveFound = true;
		}
	}

	private void unDisplayResultText() {
	}
	private void displayResultText() {

		int messageIndex = UnityEngine.Random.Range(0, results.Length);
		textDisplayed = true;
		timer = 0;
	}
	//turn clolor green or red
	public void colorTheNote(int group) {
		if (haveFound) {
			GetComponent<SpriteRenderer>().color = Color.green;
		} else {
			GetComponent<SpriteRenderer>().color = Color.red;
		}
	}

	public void colorNoteGreen() {
		StartCoroutine(colorGreenCoroutine());
	}

	public void colorNoteRed() {
		StartCoroutine(colorRedCoroutine());
	}

	private IEnumerator colorGreenCoroutine() {
		StartCoroutine(ChangeStringColorInCertainSeconds(originalColor, Color.green, 1f));
		yield return new WaitForSeconds(1f);
		StartCoroutine(ChangeStringColorInCertainSeconds(r.color, originalColor, 1f));
		yield return 0;
	}

	private IEnumerator colorRedCoroutine() {
		StartCoroutine(ChangeStringColorInCertainSeconds(originalColor, Color.red, 1f));
		yield return new WaitForSeconds(1f);
		StartCoroutine(ChangeStringColorInCertainSeconds(r.color, originalColor, 1f));
		yield return 0;
	}

	/// <summary>
	/// Writes Lerp(colorFirst, colorSecond, elapsed/time) once per frame. With time 1 and frames of
	/// 0.25 s, the fractions are 0, 0.25, 0.5 and 0.75, then the loop exits, so the last color
	/// written stops short of colorSecond.
	/// </summary>
	private IEnumerator ChangeStringColorInCertainSeconds(Color colorFirst, Color colorSecond, float time) {
		float elapsedTime = 0;
		while (elapsedTime < time) {
			Color useless = Color.Lerp(colorFirst, colorSecond, (elapsedTime / time));
			r.color = useless;
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
