/*
 * Tab panel that lists every achievement in a ScreenDataListMenu and shows the selected one's
 * icon, title and wrapped description. Show loads the achievements into the menu. The menu's
 * ItemSelected event stores the chosen entry and redraws. Until an entry is selected, the detail
 * area shows placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

public class ScreenDataPanelAchievements : ScreenDataPanel {
	[Header("Achievements")]
	public ScreenDataListMenu listMenu;
	public SpriteRenderer itemIcon;
	public TextMesh itemTitle;
	public TextMesh itemDescription;

	private AchievementData achievement;
	private Sprite spriteItemIconDefault;

	[HideInInspector]
	public List<AchievementData> achievements;
	
	private void Awake () {
		spriteItemIconDefault = itemIcon.sprite;
	}

	private void OnEnable () {
		// Paired with the removal in OnDisable, so each enable adds the handler once.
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

		//Populate all the achievements
		achievements = DataManager.Instance.achievements;
		// SetData takes List<ItemData>, and a List<AchievementData> does not convert to it, so the
		// entries are copied one by one.
		List<ItemData> itemData = new List<ItemData>();
		for (int i = 0; i < achievements.Count; i++) {
			itemData.Add(achievements[i]);
		}
		listMenu.SetData(itemData);
		listMenu.isEnabled = true;
		
		UpdateVisual();
	}

	public override void Hide () {
		base.Hide();

		listMenu.isEnabled = false;
	}

	private void ListMenu_ItemSelected (ScreenDataListMenuItem item) {
		achievement = (AchievementData)item.itemData;
		UpdateVisual();
	}

	private void UpdateVisual () {
		if (achievement != null) {
			// Unlike the other panels, locked achievements still show their details, with the icon
			// dimmed to 30% alpha.
			itemIcon.color = ( achievement.isUnlocked ? new Color (1, 1, 1, 1) : new Color (1, 1, 1, 0.3f) );
			itemIcon.sprite = achievement.image;
			itemTitle.text = achievement.name;

			int maxNumChars;
			int numLines;
			// The wrap width is 35 characters. The line outputs are not used here.
			itemDescription.text = StringUtil.WrapText(achievement.description, 35, out maxNumChars, out numLines);
		} else {
			itemIcon.sprite = spriteItemIconDefault;
			itemTitle.text = "????";
			itemDescription.text = "???? ???? ????";
		}
	}
}
