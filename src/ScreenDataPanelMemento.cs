/*
 * Tab panel that lists mementos in a ScreenDataListMenu and shows the selected one's icon, title
 * and wrapped description. It shows placeholders while the memento is locked or nothing is
 * selected. Show fills the menu and, if a memento was just obtained, jumps the selection to it;
 * the resulting ItemSelected event updates the details.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

public class ScreenDataPanelMemento : ScreenDataPanel {
	[Header("Mementos")]
	public ScreenDataListMenu listMenu;
	public SpriteRenderer itemIcon;
	public TextMesh itemTitle;
	public TextMesh itemDescription;

	private MementoData memento;
	private Sprite spriteItemIconDefault;

	[HideInInspector]
	public List<MementoData> mementos;
	
	private void Awake () {
		spriteItemIconDefault = itemIcon.sprite;
	}

	private void OnEnable () {
		listMenu.ItemSelected += ListMenu_ItemSelected;
	}

	private void OnDisable () {
		listMenu.ItemSelected -= ListMenu_ItemSelected;
	}

	public override void Start () {
		base.Start();
	}
	
	private void Update () {

	}

	public override void Show () {
		base.Show();

		//Populate all the mementos
		mementos = DataManager.Instance.mementos;
		List<ItemData> itemData = new List<ItemData>();
		for (int i = 0; i < mementos.Count; i++) {
			itemData.Add(mementos[i]);
		}
		listMenu.SetData(itemData);
		listMenu.isEnabled = true;
		
		UpdateVisual();

		// The jump runs once: after the search by id, the global is cleared whether or not a match
		// was found.
		if (Globals.lastMementoObtained != null) {
			for (int i = 0; i < listMenu.data.Count; i++) {
				Debug.Log(i + " " + listMenu.data[i] + " " + Globals.lastMementoObtained);
				try {
					if (Globals.lastMementoObtained != null && listMenu.data[i].id.Equals(Globals.lastMementoObtained.id)) {
						// SelectItem raises ItemSelected, so the detail area switches to this
						// memento.
						listMenu.SelectItem(i);
						break;
					}
				} catch (UnityException) {}
			}
			Globals.lastMementoObtained = null;
		}
	}

	public override void Hide () {
		base.Hide();

		listMenu.isEnabled = false;
	}

	private void ListMenu_ItemSelected (ScreenDataListMenuItem item) {
		memento = (MementoData)item.itemData;
		UpdateVisual();
	}

	private void UpdateVisual() {
		if (memento != null && memento.isUnlocked) {
			itemIcon.sprite = memento.image;
			itemTitle.text = memento.name;

			int maxNumChars;
			int numLines;
			itemDescription.text = StringUtil.WrapText(memento.description, 35, out maxNumChars, out numLines);
		} else {
			itemIcon.sprite = spriteItemIconDefault;
			itemTitle.text = "????";
			itemDescription.text = "???? ???? ????";
		}
	}
}
