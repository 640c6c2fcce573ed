/*
 * Tab panel that shows obstacles in a ScreenDataGridMenu, along with the selected obstacle's
 * image, name and description wrapped at 35 characters. Show loads the data into the grid. The
 * grid's ItemSelected event stores the obstacle and redraws. Locked or unselected obstacles show
 * the default icon and placeholder text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

public class ScreenDataPanelObstacles : ScreenDataPanel {
	[Header("Obstacles")]
	public ScreenDataGridMenu gridMenu;
	public SpriteRenderer itemIcon;
	public TextMesh itemTitle;
	public TextMesh itemDescription;

	private ObstacleData obstacle;
	private Sprite spriteItemIconDefault;

	[HideInInspector]
	public List<ObstacleData> obstacles;
	
	private void Awake () {
		// Captures the icon's starting sprite so UpdateVisual can restore it for locked or
		// unselected entries.
		spriteItemIconDefault = itemIcon.sprite;
	}

	public override void Start () {
		base.Start();
	}

	private void OnEnable () {
		gridMenu.ItemSelected += GridMenu_ItemSelected;
	}

	private void OnDisable () {
		gridMenu.ItemSelected -= GridMenu_ItemSelected;
	}
	
	private void Update () {

	}

	public override void Show () {
		base.Show();

		//Populate all the obstacles
		obstacles = DataManager.Instance.obstacles;
		List<ItemData> itemData = new List<ItemData>();
		for (int i = 0; i < obstacles.Count; i++) {
			itemData.Add(obstacles[i]);
		}
		gridMenu.SetData(itemData);
		gridMenu.isEnabled = true;
		
		UpdateVisual();
	}

	public override void Hide () {
		base.Hide();
	}

	private void GridMenu_ItemSelected (ScreenDataGridMenuItem item) {
		// The cast holds because Show fills the grid only with ObstacleData.
		obstacle = (ObstacleData)item.itemData;
		UpdateVisual();
	}

	private void UpdateVisual () {
		if (obstacle != null && obstacle.isUnlocked) {
			itemIcon.sprite = obstacle.image;
			itemTitle.text = obstacle.name;

			int maxNumChars;
			int numLines;
			itemDescription.text = StringUtil.WrapText(obstacle.description, 35, out maxNumChars, out numLines);
		} else {
			itemIcon.sprite = spriteItemIconDefault;
			itemTitle.text = "????";
			itemDescription.text = "???? ???? ????";
		}
	}
}
