using System;
using UnityEngine;

/// <summary>
/// Base of the saved state of one item, keyed by the id of the item it belongs to. Subclasses add
/// the saved values (e.g. ObstacleSaveDatum.isUnlocked).
/// </summary>
[Serializable]
public class SaveDatum {
    public string id = string.Empty;

    public SaveDatum() {
    }
}
