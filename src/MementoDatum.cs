/*
 * Serializable memento record that adds an unlock flag to the id, name and description.
 */
using System;
using UnityEngine;

[Serializable]
public class MementoDatum : Datum {
    public bool isUnlocked;

    public MementoDatum() {
    }
}
