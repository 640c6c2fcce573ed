/*
 * Level asset naming its scene, display details, obstacles and mementos; isBeaten is the only
 * value it saves and restores.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class LevelData : ScriptableObject {
    public string id = string.Empty;
    public string sceneName = string.Empty;

    [Header("Data")]
    public string name = string.Empty;
    public string location = string.Empty;
    public int timeHours;
    public int timeMinutes;
    public Sprite snapshot;
    [TextArea(5, 2)]
    public string description = string.Empty;

    /// <summary>
    /// Obstacle assets may be shared with other levels; DataManager deduplicates obstacles across
    /// levels but not mementos.
    /// </summary>
    public List<ObstacleData> obstacles = new List<ObstacleData>();
    public List<MementoData> mementos = new List<MementoData>();

    [Header("Dynamic Data")]
    public bool isBeaten = false;

    public LevelData() {
    }

    public virtual JSONObject GetDatum() {
        JSONObject jsonObject = new JSONObject {
            {"id", id},
            {"isBeaten", isBeaten}
        };
        return jsonObject;
    }

    public virtual void SetSaveDatum(JSONObject datum) {
        this.isBeaten = datum.GetBoolean("isBeaten");
    }
}
