/*
 * Tab panel that lists memos in a ScreenDataListMenu and shows the selected memo's title and
 * description, wrapped at 40 characters. It shows placeholders when the memo is locked or none is
 * selected. Show fills the menu; ItemSelected stores the memo and redraws.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenDataPanelMemo : ScreenDataPanel {
	[Header("Memos")]
	public ScreenDataListMenu listMenu;
	public TextMesh itemTitle;
	public TextMesh itemDescription;

	private MemoData memo;
	private Sprite spriteItemIconDefault;
	
	[HideInInspector]
	public List<MemoData> memos;
	
	private void Awake () {

	}

	private void OnEnable () {
		listMenu.ItemSelected += ListMenu_ItemSelected;
	}

	private void OnDisable () {
		listMenu.ItemSelected -= ListMenu_ItemSelected;
	}

	private void Start () {
		base.Start();
	}

	private void Update () {
		
	}

	public override void Show () {
		base.Show();

		//Populate all the memos
		memos = DataManager.Instance.memos;
		// Copied into List<ItemData> because SetData takes that type and a List<MemoData> does not
		// convert to it.
		List<ItemData> itemData = new List<ItemData>();
		for (int i = 0; i < memos.Count; i++) {
			itemData.Add(memos[i]);
		}
		listMenu.SetData(itemData);
		listMenu.isEnabled = true;
		
		UpdateVisual();
	}

	public override void Hide () {
		base.Hide();

		// Turning the menu off stops it reading vertical input while the panel is hidden.
		listMenu.isEnabled = false;
	}

	private void ListMenu_ItemSelected (ScreenDataListMenuItem item) {
		memo = (MemoData)item.itemData;
		UpdateVisual();
	}

	private void UpdateVisual() {
		if (memo != null && memo.isUnlocked) {
			itemTitle.text = memo.name;

			int maxNumChars;
			int numLines;
			itemDescription.text = StringUtil.WrapText(memo.description, 40, out maxNumChars, out numLines);
		} else {
			itemTitle.text = "????";
			itemDescription.text = "???? ???? ????";
		}
	}
}
