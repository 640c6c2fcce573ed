/*
 * Controls the level-select map across stages and the marker icon that moves over it. SelectMap
 * shows only one stage's MapLevel, sets the unlocked range and puts the icon on level 0.
 * SelectLevel then moves the icon, limited to that range, and AnimateLevel walks the icon along
 * the path waypoints between two levels. The map, stageIndex, levelIndex and maxLevelIndex fields
 * hold the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapLevels : MonoBehaviour {

	public List<MapLevel> maps;

	[HideInInspector]
	public MapLevel map;
	[HideInInspector]
	public int stageIndex;
	[HideInInspector]
	public int levelIndex;
	[HideInInspector]
	public int maxLevelIndex;

	public GameObject icon;

	private Coroutine animateLevelCo;

	// Use this for initialization
	void Awake () {

		// Starts on stage 0 with only the first level available.
		SelectMap(0, 0);
	}

	void Start() {}
	
	// Update is called once per frame
	void Update () {
	}

	public void SelectMap (int stageIndex, int maxLevelIndex) {

		for (int i = 0; i < maps.Count; i++) {
			maps[i].gameObject.SetActive(i == stageIndex);
		}

		map = maps[stageIndex];
		map.SetMaxLevel(maxLevelIndex);

		this.stageIndex = stageIndex;
		// Keeps the unlocked limit within this map's levels: a max of 9 on a map of 5 levels
		// becomes 4.
		this.maxLevelIndex = Mathf.Min(maxLevelIndex, map.levels.Count - 1);

		SelectLevel(0, false);
	}

	public float SelectLevel(int levelIndex, bool isAnimated = false) {

		// Clamps into [0, maxLevelIndex], so locked levels can't be selected.
		levelIndex = Mathf.Min(Mathf.Max(levelIndex, 0), this.maxLevelIndex);

		float time = 0;
		if (levelIndex < map.levels.Count) {
			icon.SetActive(true);
			if (isAnimated) {
				iTween.Stop(icon.gameObject);
				iTween.MoveTo(icon.gameObject, iTween.Hash("time", 0.2f, "x", map.levels[levelIndex].transform.position.x, "y", map.levels[levelIndex].transform.position.y, "ignoretimescale", true));
				// The return value tells the caller how long the move takes: 0.2 when animated and
				// 0 when the icon jumps.
				time = 0.2f;
			}
			else {
				icon.transform.position = map.levels[levelIndex].transform.position;
			}
		}
		else {
			icon.SetActive(false);
		}

		this.levelIndex = levelIndex;

		return time;
	}

	/// <summary>
	/// Returns the travel time as the path length divided by speed. For example, waypoints (0,0),
	/// (3,0) and (3,4) at speed 2 give 7 / 2 = 3.5 s. It does not change levelIndex.
	/// </summary>
	public float AnimateLevel(int levelIndexFrom, int levelIndexTo, float speed = 1.0f) {

		// Cancels any walk and tween still running, so two walks never move the icon at once.
		if (animateLevelCo != null) {
			StopCoroutine(animateLevelCo);
		}
		iTween.Stop(icon);

		List<Vector2> path = new List<Vector2>();

		// Gathers every waypoint of the levels from levelIndexFrom up to levelIndexTo - 1, then
		// ends at the first waypoint of the target level.
		for (int i = levelIndexFrom; i < levelIndexTo; i++) {
			MapLevelLevel level = map.levels[i];
			for (int j=0; j<level.path.Count; j++) {
				path.Add(level.path[j].transform.position);
			}
		}
		path.Add(map.levels[levelIndexTo].path[0].transform.position);

		float totalDistance = 0;
		for (int i = 0; i < path.Count - 1; i++) {
			totalDistance += Vector2.Distance(path[i], path[i + 1]);
		}
		
		animateLevelCo = StartCoroutine(AnimateLevelCo(path, speed));

		return (totalDistance / speed);
	}

	IEnumerator AnimateLevelCo(List<Vector2> path, float speed) {

		// Snaps to the start, then tweens linearly one segment at a time and waits each segment's
		// own duration, so the speed stays constant across segments of different lengths.
		icon.transform.position = path[0];

		for (int i = 0; i < path.Count - 1; i++) {

			float distance = Vector2.Distance(path[i], path[i + 1]);
			float duration = distance / speed;

			iTween.MoveTo(icon.gameObject, iTween.Hash("time", duration, "x", path[i + 1].x, "y", path[i + 1].y, "easetype", iTween.EaseType.linear));

			yield return new WaitForSeconds(duration);
		}
	}
}
