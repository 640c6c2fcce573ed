/*
 * Serializable base record with id, name and description; the fields default to empty strings, or
 * the three-argument constructor sets them all at once.
 */
using System;
using UnityEngine;

[Serializable]
public class Datum {
    public string id = string.Empty;
    public string name = string.Empty;
    public string description = string.Empty;

    public Datum() {
    }

    public Datum(string id, string name, string description) {
        this.id = id;
        this.name = name;
        this.description = description;
    }
}
