/*
 * Serializable obstacle record with a kind and an unlock flag. GetSaveDatum packs the id and flag
 * into an ObstacleSaveDatum, and SetSaveDatum copies back only the flag, leaving id matching to
 * the caller.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleDatum : Datum {
    public enum Kind {
        Normal,
        Hidden,
        Flying,
        Falling,
        Boss
    }

    public Kind kind;

    public bool isUnlocked;

    public ObstacleDatum(string id, string name, string description, Kind kind): base(id, name, description) {
        this.kind = kind;
    }

    public ObstacleSaveDatum GetSaveDatum() {
        return new ObstacleSaveDatum() {
            id = id,
            isUnlocked = isUnlocked
        };
    }

    public void SetSaveDatum(ObstacleSaveDatum datum) {
        this.isUnlocked = datum.isUnlocked;
    }
}
