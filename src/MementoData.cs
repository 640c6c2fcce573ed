/*
 * Memento item asset that adds an image to the shared unlockable data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class MementoData : ItemData {

    public Sprite image;

    public MementoData() {
    }
}
