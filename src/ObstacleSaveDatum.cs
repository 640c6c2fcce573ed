/*
 * Serializable save entry for an obstacle's unlock flag, with its id on the SaveDatum base.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleSaveDatum : SaveDatum {
    public bool isUnlocked;

    public ObstacleSaveDatum() {
    }
}
