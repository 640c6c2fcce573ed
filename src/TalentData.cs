/*
 * Talent item asset with no fields beyond the shared unlockable item data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class TalentData : ItemData {

    public TalentData() {
    }
}
