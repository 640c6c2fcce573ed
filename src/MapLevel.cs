/*
 * One stage map made of an ordered list of levels. SelectLevel and SetMaxLevel light up the
 * highlights of every level up to an index, and only SelectLevel raises LevelSelected. In the
 * editor, the gizmo draws a line through all the levels' path waypoints in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapLevel : MonoBehaviour {

	public List<MapLevelLevel> levels = new List<MapLevelLevel>();

	public delegate void MapLevel_LevelSelected(int index);
	public event MapLevel_LevelSelected LevelSelected;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SelectLevel(int index) {

		for (int i=0; i<levels.Count; i++) {
			// Highlights are cumulative: index 2 lights levels 0, 1 and 2 and turns off the rest.
			levels[i].highlight.SetActive(i <= index);
		}

		if (LevelSelected != null)
			LevelSelected(index);
	}

	public void SetMaxLevel(int index) {

		for (int i = 0; i < levels.Count; i++) {
			levels[i].highlight.SetActive(i <= index);
		}
	}

	public void OnDrawGizmos() {

		Gizmos.color = Color.magenta;

		// Starts at the very first waypoint, so the first segment has zero length, and the map
		// needs at least one level with at least one path point.
		Vector3 pos = levels[0].path[0].position;
		for (int i=0; i<levels.Count; i++) {
			for (int j=0; j<levels[i].path.Count; j++) {
				Gizmos.DrawLine(pos, levels[i].path[j].position);
				pos = levels[i].path[j].position;
			}
		}
	}
}
