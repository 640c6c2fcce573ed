/*
 * One slot in the grid menu. Assigning itemData picks the icon to show, and Select and Deselect
 * change the background tint. UpdateVisual re-runs the setter to refresh the icon after the item's
 * unlock state changes.
 */
using UnityEngine;

public class ScreenDataGridMenuItem : MonoBehaviour {

    public bool isSelected { get; private set; }

    public SpriteRenderer icon;
    public Sprite spriteIconDefault;
    public SpriteRenderer background;
    public TextMesh text;

    ItemData _itemData;
    public ItemData itemData { get { return _itemData; }
        set {
            _itemData = value;

            // The item's own icon is shown only when an item is set and unlocked. Otherwise,
            // including for null, the slot shows spriteIconDefault.
            if (itemData && itemData.isUnlocked) {
                icon.sprite = itemData.icon;
            }
            else {
                icon.sprite = spriteIconDefault;
            }
        }
    }

    // Use this for initialization
    void Awake () {

        // Setting the flag to true first makes Deselect take effect, so every slot starts white
        // and unselected.
        isSelected = true;
        Deselect();
    }
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void UpdateVisual() {
        itemData = itemData;
    }

    public void Select() {

        // The tint is applied only on the change from unselected to selected, so calling Select
        // again changes nothing.
        if (!isSelected) {
            isSelected = true;
            background.color = new Color(184 / 255f, 111 / 255f, 111 / 255f);
            isSelected = true;
        }
    }

    public void Deselect() {

        if (isSelected) {

            background.color = new Color(1, 1, 1);
            isSelected = false;
        }
    }
}
