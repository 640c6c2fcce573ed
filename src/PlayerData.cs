/*
 * Player-wide progress asset holding play time, death count and the ids of cut scenes already
 * shown, converted to and from one JSON object.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class PlayerData : ScriptableObject {

    public float timePlayed; // in seconds
    public int numTotalDeaths;

    public List<string> doneCutScenes = new List<string>();

    public PlayerData() {
    }

    public virtual JSONObject GetDatum() {
        JSONObject datum = new JSONObject();
        datum.Add("timePlayed", timePlayed);
        datum.Add("numTotalDeaths", numTotalDeaths);

        JSONObject cutSceneDatum = new JSONObject();
        for (int i = 0; i < doneCutScenes.Count; i++) {
            // Cut scene ids become keys with a true value, and only the keys are read back.
            cutSceneDatum.Add(doneCutScenes[i], true);
        }
        datum.Add("doneCutScenes", cutSceneDatum);

        return datum;
    }

    public virtual void SetSaveDatum (JSONObject datum) {
        timePlayed = (float)datum.GetNumber("timePlayed");
        // Numbers come back as doubles, so the death count is rounded back to an int.
        numTotalDeaths = Mathf.RoundToInt((float)datum.GetNumber("numTotalDeaths"));

        // The list is replaced before reading, so a save without this key leaves it empty.
        doneCutScenes = new List<string>();
        if (datum.ContainsKey("doneCutScenes")) {
            JSONObject cutSceneDatum = datum.GetObject("doneCutScenes");
            foreach (KeyValuePair<string, JSONValue> pair in cutSceneDatum) {
                doneCutScenes.Add(pair.Key);
            }
        }
    }

    public void DoneCutScene(string id) {
        // Keeps the list free of repeats; the check is a linear search.
        if (!HasDoneCutScene(id)) {
            doneCutScenes.Add(id);
        }
    }

    public bool HasDoneCutScene(string id) {
        return doneCutScenes.IndexOf(id) > -1;
    }
}
