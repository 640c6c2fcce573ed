/*
 * Tab panel of play statistics read from DataManager. Show fills deaths, the memento count, story
 * completion and the talent slots once, while Update rewrites the play time on every frame the
 * panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using System;

public class ScreenDataPanelStats : ScreenDataPanel {
	public TextMesh textTime;
	public TextMesh textStory;
	public TextMesh textDeaths;
	public TextMesh textMementos;
	public TextMesh textObstacles;
	public TextMesh textAchievements;

	public List<GameObject> talents;

	public override void Start () {
		base.Start();
	}
	
	private void Update () {
		if (isShown) {
			TimeSpan timePlayed = TimeSpan.FromSeconds(DataManager.Instance.timePlayed);

			// Builds zero-padded minutes and seconds digit by digit, then prefixes the hours: 3725
			// seconds gives 01:02:05. Hours is TimeSpan's hour component, so whole days are not
			// included.
			textTime.text = Mathf.FloorToInt(timePlayed.Minutes / 10) + "" + timePlayed.Minutes % 10 + ":" + Mathf.FloorToInt(timePlayed.Seconds / 10) + timePlayed.Seconds % 10 + "";
			textTime.text = Mathf.FloorToInt(timePlayed.Hours / 10) + "" + timePlayed.Hours % 10 + ":" + textTime.text;
		}	
	}

	public override void Show () {
		base.Show();
		
		textDeaths.text = DataManager.Instance.numTotalDeaths.ToString();
		textMementos.text = DataManager.Instance.numMementosUnlocked + "/" + DataManager.Instance.mementos.Count;
		// levelCompletion is a fraction: 0.5 is shown as 50.0% and 0.1234 as 12.34%.
		textStory.text = (DataManager.Instance.levelCompletion * 100).ToString("#.0#") + "%";

		int talentCountNum = Mathf.Min(talents.Count, DataManager.Instance.talents.Count);
		int i;
		for (i = 0; i < talentCountNum; i++) {
			talents[i].transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = DataManager.Instance.talents[i].isUnlocked ? DataManager.Instance.talents[i].icon : null;
			talents[i].transform.FindChild("text").GetComponent<TextMesh>().text = DataManager.Instance.talents[i].isUnlocked ? DataManager.Instance.talents[i].name : string.Empty;
		}
		// Continues from where the first loop stopped, blanking slots beyond the talents
		// DataManager holds.
		for (; i < talents.Count; i++) {
			talents[i].transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = null;
			talents[i].transform.FindChild("text").GetComponent<TextMesh>().text = string.Empty;
		}
	}
	
	public override void Hide () {
		base.Hide();
	}
}
