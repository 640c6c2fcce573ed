/*
 * Serializable container for a list of obstacle save entries, empty by default.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SaveDataWrapper {

    public List<ObstacleSaveDatum> obstacles = new List<ObstacleSaveDatum>();

    public SaveDataWrapper() {

    }
}
