/*
 * Base asset for unlockable items: editor-set id, icon, name and description, plus an isUnlocked
 * flag that is the only value saved and restored.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ItemData : ScriptableObject {
    public string id = string.Empty;
    public Sprite icon;
    public string name = string.Empty;
    [TextArea(5, 2)]
    public string description = string.Empty;

    public bool isUnlocked;

    public virtual JSONObject GetDatum() {
        return new JSONObject {
            {"id", id},
            {"isUnlocked", isUnlocked}
        };
    }

    public virtual void SetSaveDatum (JSONObject datum) {
        // Only the flag is read here; DataManager matches items to entries by key.
        this.isUnlocked = datum.GetBoolean("isUnlocked");
    }
}
