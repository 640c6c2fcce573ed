/*
 * Obstacle item asset that adds a kind category and an image to the shared unlockable data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ObstacleData : ItemData {
    public enum Kind {
        Normal,
        Hidden,
        Flying,
        Falling,
        Boss
    }

    public Kind kind;

    public Sprite image;

    public ObstacleData() {
    }
}
