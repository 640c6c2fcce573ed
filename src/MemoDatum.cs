/*
 * Serializable memo record that adds nothing to the id, name and description base.
 */
using System;
using UnityEngine;

[Serializable]
public class MemoDatum : Datum {

    public MemoDatum() {
    }
}
