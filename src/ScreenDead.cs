/*
 * Death screen. Show fills the panel with a computed birth date, today's date, the obstacle name
 * and the level location, then ShowCoroutine animates the panel and cap in. Only when that
 * sequence ends does isActionEnabled let Jump hide the screen and restart the level. Hide stops
 * the sequence by the same name it was started with.
 */
using System;
using UnityEngine;
using System.Collections;
using UnitySampleAssets.CrossPlatformInput;
using MoreMountains.CorgiEngine;

public class ScreenDead : RIPGUI {
	bool isActionEnabled;

	public ScreenDeadPanel panel;
	public GameObject deadVignette;
	public GameObject controlNote;
	public GameObject cap;
	public SpriteRenderer snap;

    private string[] monthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
	
	public void Start () {
		base.Start();
		isActionEnabled = false;
		panel.gameObject.SetActive(false);
	}

	public void Show (LevelData level, ObstacleData obstacle) {
		base.Show();

		isActionEnabled = false;
		// The born date is month 8, day 22 of the current year minus 27, or minus 28 when today
		// falls before that day this year.
		int birthMonth = 8;
		int birthDay = 22;
		int birthYear = 0;
		DateTime now = DateTime.Now;
		
		DateTime birthdayThisYear = new DateTime(DateTime.Now.Year, birthMonth, birthDay);
		if (DateTime.Compare(now, birthdayThisYear) < 0) {
			birthYear = (DateTime.Now.Year - 27 - 1);
		} else {
			birthYear = DateTime.Now.Year - 27;
		}
		DateTime birthDate = new DateTime(birthYear, birthMonth, birthDay);
		// Month runs from 1 to 12, hence the - 1 when indexing monthNames.
		panel.textBornDate.text = monthNames[birthDate.Month - 1] + " " + birthDate.Day + ", " + birthDate.Year;
		panel.textDeadDate.text = monthNames[now.Month - 1] + " " + now.Day + ", " + now.Year;
		panel.textDeathBy.text = obstacle != null ? obstacle.name : "N/A";
        panel.textLocation.text = level != null ? level.location : "N/A";

        // Without a snapshot, the sprite keeps whatever it showed before.
        if (level != null && level.snapshot != null) {
        	snap.sprite = level.snapshot;
        }

		// Started by name so that Hide can stop it with StopCoroutine using the same string.
		StartCoroutine("ShowCoroutine");
	}

	private System.Collections.IEnumerator ShowCoroutine () {
		cap.gameObject.SetActive(false);
		cap.transform.localScale = new Vector2(1.5f, 1.5f);
		deadVignette.SetActive(true);
		
		iTween.FadeTo(panel.gameObject, 0f, 0.01f);
		// The panel starts invisible, a random distance below and tilted up to 5 degrees. After
		// one second it fades in over a second while moving to y 0 and a small random tilt within
		// 0.15 seconds.
		panel.transform.localPosition = new Vector3(0, UnityEngine.Random.Range(-0.8f, -1.2f), 0);
		panel.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-5f, 5f));
		
		yield return new WaitForSeconds(1.0f);
		
		panel.gameObject.SetActive(true);
		SoundManager.PlaySFX("sfx_screen_dead");
		iTween.FadeTo(panel.gameObject, iTween.Hash("alpha", 1.0f, "time", 1.0f, "ignoretimescale", true));
		iTween.MoveTo(panel.gameObject, iTween.Hash("time", 0.15f, "y", 0.0f, "islocal", true, "ignoretimescale", true));
		iTween.RotateTo(panel.gameObject, iTween.Hash("time", 0.15f, "z", UnityEngine.Random.Range(-2f, 2f), "islocal", true, "ignoretimescale", true));
		
		yield return new WaitForSeconds(0.13f);
		
		cap.gameObject.SetActive(true);
		iTween.ScaleTo(cap.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.03f, "easetype", iTween.EaseType.easeInQuad, "ignoretimescale", true));
		controlNote.SetActive(true);

		isActionEnabled = true;
	}

	public override void Hide () {
		base.Hide();
		StopCoroutine("ShowCoroutine");
		
		panel.gameObject.SetActive(false);
		controlNote.SetActive(false);
	}
		
	public override void Update () {
		base.Update();
		if (isShown) {
			if (isActionEnabled) {
				if (CrossPlatformInputManager.GetButtonDown("Jump")) {
					Hide();
					LevelManager.Instance.GetComponent<RIPLevelManager>().Restart();
				}
			}
		}
	}
}
