/*
 * Stage asset grouping its ordered levels and achievements with display details; bestTime is the
 * only value it saves and restores.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class StageData : ScriptableObject {
    public string id = string.Empty;
    public string name = string.Empty;
    public string location = string.Empty;
    public int timeHours;
    public int timeMinutes;
    [TextArea(5, 2)]
    public string description = string.Empty;

    public List<LevelData> levels;
    public List<AchievementData> achievements;

    // dynamic data
    public float bestTime = 0;

    public virtual JSONObject GetDatum() {
        return new JSONObject {
            {"id", id},
            {"bestTime", bestTime}
        };
    }

    public virtual void SetSaveDatum(JSONObject datum) {
        float time = (float)datum.GetNumber("bestTime");
        // A NaN read back is stored as 0, the same value ResetData uses.
        this.bestTime = float.IsNaN(time) ? 0 : time;
    }
}
