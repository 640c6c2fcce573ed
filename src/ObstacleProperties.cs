using System;
using UnityEngine;

/// <summary>
/// Plain state of one scripted level object: where it started and whether its sensor already
/// fired. The levels create these with new, so it is a plain class, not a component.
/// </summary>
[Serializable]
public class ObstacleProperties {
    public Vector3 initialPosition;
    public bool isTriggered;

    public ObstacleProperties() {
    }
}
