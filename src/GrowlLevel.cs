using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// Level-start notice showing the location and a clock whose colon blinks.
/// </summary>
public class GrowlLevel : Growl {

	public TextMesh textLocation;

	public TextMesh textHour;
	public TextMesh textTick;
	public TextMesh textMinute;

	// Use this for initialization
	new void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show(LevelData level) {

		textLocation.text = level.location;

		// Hours 0 to 11 count as a.m.; 12 to 23 as p.m.
		string ampm = (level.timeHours < 12) ? "a.m." : "p.m.";
		// Noon and midnight show as 12, e.g. 12:30 shows as "12:30 p.m.".
		int hour = (level.timeHours + 11) % 12 + 1;

		// Pads the hour and the minutes to two digits, e.g. 7:05 becomes "07" and "05".
		textHour.text = Mathf.FloorToInt(hour / 10) + string.Empty + hour % 10;
		textMinute.text = level.timeMinutes.ToString("00") + " " + ampm;
		textTick.text = ":";

		StartCoroutine(ShowCo());

		base.Show();
	}

	public override void Hide() {

		// Stops the blinking colon started by Show before sliding out.
		StopAllCoroutines();
		base.Hide();
	}

	IEnumerator ShowCo() {

		int counter = 0;

		// Runs until Hide stops it, toggling the colon every half second.
		while (true) {

			if (counter == 0) {
				textTick.text = " ";
			} else {
				textTick.text = ":";
			}

			counter = (counter + 1) % 2;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
