/*
 * Memo item asset with no fields beyond the shared unlockable item data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class MemoData : ItemData {

    public MemoData() {
    }
}
