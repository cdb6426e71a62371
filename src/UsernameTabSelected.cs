/*
 * Tab that ignores selection while the tutorialMode preference equals 1.
 */
using UnityEngine;

public class UsernameTabSelected : TabSelected {

	public override void selectTab() {

		if (PlayerPrefs.GetInt("tutorialMode") != 1) {
			base.selectTab();
		}
	}
}
