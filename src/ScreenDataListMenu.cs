/*
 * Scrolling list that shows a window of data in a fixed set of rows, starting at offsetItemIndex,
 * and highlights the selected entry. Vertical input calls SelectItem, which clamps the index,
 * slides the window and redraws via UpdateVisual. The redraw raises ItemSelected when the
 * highlighted index changes. SetData must run before Start or any selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

public delegate void ScreenDataListMenu_ItemSelected (ScreenDataListMenuItem item);

public class ScreenDataListMenu : MonoBehaviour {
	[HideInInspector]
	public List<ItemData> data;
	
	public List<ScreenDataListMenuItem> menuItems;
	private int currentItemIndex;
	private int offsetItemIndex;
	
	public GameObject scrollBarKnob;
	
	public event ScreenDataListMenu_ItemSelected ItemSelected;

	private float inputAxisThreshold = 0.1f;
	private int prevUpdateItemIndex = -1;
	/// <summary>
	/// Holds the direction already acted on and clears only when no direction is pressed, so a held
	/// stick moves one step per push.
	/// </summary>
	private string state = string.Empty;

	public bool isEnabled = true;
	
	/// <summary>
	/// SelectItem reads data.Count, so data must be set before this runs. It keeps a selection made
	/// before (the memento panel's jump to the last memento obtained), else selects the first item.
	/// </summary>
	private void Start () {
		SelectItem(currentItemIndex);
	}
	
	private void Update () {
		if (isEnabled) {
			bool up = false;
			bool down = false;
			float axisV = CrossPlatformInputManager.GetAxis("Vertical");
			
			up = (Mathf.Abs(axisV) > inputAxisThreshold && axisV > 0) || Input.GetKeyDown(KeyCode.UpArrow);
			down = (Mathf.Abs(axisV) > inputAxisThreshold && axisV < 0) || Input.GetKeyDown(KeyCode.DownArrow);

			if (up) {
				if (state != "Up") {
					state = "Up";
					SelectItem(currentItemIndex - 1);
					SoundManager.PlaySFX("sfx_ui_click_1");
				}
			} else if (down) {
				if (state != "Down") {
					state = "Down";
					SelectItem(currentItemIndex + 1);
					SoundManager.PlaySFX("sfx_ui_click_1");
				}
			} else {
				state = string.Empty;
			}
		}
	}
	
	public void SetData (List<ItemData> data) {
		this.data = data;
		
		// With empty data, Min gives -1 and Max lifts it back to 0.
		offsetItemIndex = Mathf.Max(Mathf.Min(offsetItemIndex, data.Count - 1), 0);
		
		UpdateVisual();
	}
	
	public void UpdateVisual () {
		for (int i = 0; i < menuItems.Count; i++) {
			int index = i + offsetItemIndex;
		
			if (index >= 0 && index <= data.Count - 1) {
				menuItems[i].gameObject.SetActive(true);
				menuItems[i].itemData = data[index];
				
				if (index == currentItemIndex) {
					menuItems[i].Select();

					// prevUpdateItemIndex starts at -1, so the first redraw raises ItemSelected;
					// later redraws with the same selection do not.
					if (prevUpdateItemIndex != currentItemIndex) {
						prevUpdateItemIndex = currentItemIndex;

						if (ItemSelected != null) ItemSelected(menuItems[i]);			
					}
				} else {
					menuItems[i].Deselect();
				}
			} else {
				menuItems[i].gameObject.SetActive(false);
			}
		}
		
		// With 10 items and 5 rows, offset 0 puts the knob at y 0 and offset 5 puts it at -4.
		float knobPos = (data.Count - menuItems.Count == 0) ? 0 : ((float)offsetItemIndex / (data.Count - menuItems.Count)) * -4;
		scrollBarKnob.transform.localPosition = new Vector2(0, knobPos);
	}
	
	public void SelectItem (int index) {
		currentItemIndex = Mathf.Clamp(index, 0, data.Count - 1);
		// One spare row is kept past the selection. With 5 rows, 10 items and offset 0, selecting
		// 4 exceeds 3, so offset becomes Min(4 - 3, 5) = 1.
		int buffer = 1;
		int lowerBound = offsetItemIndex;
		int upperBound = offsetItemIndex + menuItems.Count - 1;
		
		if (currentItemIndex < lowerBound + buffer) {
			offsetItemIndex = Mathf.Max(currentItemIndex - buffer, 0);
		} else if (currentItemIndex > upperBound - buffer) {
			offsetItemIndex = Mathf.Min(currentItemIndex - (menuItems.Count - 1 - buffer), data.Count - menuItems.Count);
		}
		
		UpdateVisual();
	}
}
