/*
 * One row of the list menu: assigning itemData fills its icon and label, and Select and Deselect
 * swap the background and text colours.
 */
using UnityEngine;

public class ScreenDataListMenuItem : MonoBehaviour {
	public TextMesh text;
	public SpriteRenderer icon;
	public SpriteRenderer background;

	public bool isRevealed;
	public Sprite spriteIconDefault;

	public bool isSelected {
		get;
		private set;
	}

	private ItemData _itemData;
	public ItemData itemData {
		get {
			return _itemData;
		}
		set {
			_itemData = value;
			
			if (itemData) {
				// When not revealed, locked items show the default icon and placeholder text. When
				// revealed, they show their real icon and name, with the icon at 30% alpha.
				if (!isRevealed) {
					if (itemData.isUnlocked) {
						icon.sprite = itemData.icon;
						text.text = itemData.name;
					} else {
						icon.sprite = spriteIconDefault;
						text.text = "??????";
					}
				} else {
					icon.color = (itemData.isUnlocked ? new Color(1,1,1,1) : new Color(1,1,1,0.3f));
					icon.sprite = itemData.icon;
					text.text = itemData.name;
				}
			} else {
				icon.sprite = spriteIconDefault;
				text.text = "??????";
			}
		}
	}

	private void Awake () {
		// Forces isSelected to true first so Deselect's guard passes and the deselected colours
		// are applied at start.
		isSelected = true;
		Deselect();
	}

	private void Start () {
	
	}
	
	private void Update () {
	
	}

	public void UpdateVisual () {
		
		// Reassigning reruns the setter, which refreshes the row after its unlock state or
		// isRevealed changes.
		itemData = itemData;

	}
	
	public void Select () {
		if (!isSelected) {
			isSelected = true;
			background.color = new Color(184/255f, 111/255f, 111/255f);
			text.color = new Color(255/255f, 255/255f, 255/255f);

			isSelected = true;
		}
	}
	
	public void Deselect () {
		if (isSelected) {
			background.color = new Color(255/255f, 255/255f, 255/255f);
			text.color = new Color(64/255f, 73/255f, 77/255f);

			isSelected = false;
		}
	}
}
