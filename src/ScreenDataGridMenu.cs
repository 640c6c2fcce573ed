/*
 * A scrollable grid of item slots with 6 rows of 5 columns. Awake lays out 30 slots, and SetData
 * supplies the items. Update turns axis or arrow-key input into a target index, SelectItem clamps
 * that index and scrolls by whole rows, and UpdateVisual fills the slots, marks the selection and
 * raises ItemSelected. offsetItemIndex is the data index shown in the first slot.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

public class ScreenDataGridMenu : MonoBehaviour {

    public delegate void ScreenDataGridMenu_ItemSelected(ScreenDataGridMenuItem sender);
    public event ScreenDataGridMenu_ItemSelected ItemSelected;

    /// <summary>
    /// NUM_ROW is the number of columns, so moving up or down changes the index by 5.
    /// </summary>
    const int NUM_ROW = 5;

    [HideInInspector]
    public List<ItemData> data;

    public ScreenDataGridMenuItem menuItem;
    public List<ScreenDataGridMenuItem> menuItems;

    int currentItemIndex = 0;
    int offsetItemIndex = 0;

    public GameObject scrollBarKnob;

    float inputAxisThreshold = 0.35f;

    int prevUpdateItemIndex = -1;
    

    // Use this for initialization
    void Awake () {

        // The existing menuItem becomes the first slot and the other 29 are spawned beside it
        // under the same parent, spaced 0.7 across and 0.74 down.
        for (int i=0; i<6; i++) {
            for (int j=0; j<NUM_ROW; j++) {
                ScreenDataGridMenuItem item;

                if (i == 0 && j == 0) {
                    item = menuItem;
                }
                else {
                    item = menuItem.Spawn(menuItem.transform.parent);
                }

                item.transform.localPosition = new Vector2(j * 0.7f, i * -0.74f);

                menuItems.Add(item);
            }
        }
	}
	
	// Use this for initialization
	void Start () {}

    /// <summary>
    /// Remembers the last direction held, so a held stick moves the selection once until it is
    /// released or turned.
    /// </summary>
    string stateVertical = string.Empty;
    string stateHorizontal = string.Empty;

    public bool isEnabled = true;

    // Update is called once per frame
    void Update () {


        if (isEnabled) {
            int targetIndex = currentItemIndex;

            // up: up key pressed
            // down: down key pressed

            // vertical input
            bool up = false;
            bool down = false;

            float axisValue = CrossPlatformInputManager.GetAxis("Vertical");
            // The stick counts only beyond inputAxisThreshold (0.35), and arrow keys count on the
            // frame they are pressed.
            up = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.UpArrow);
            down = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.DownArrow);

            if (up) {
                if (stateVertical != "Up") {
                    stateVertical = "Up";
                    // Up is ignored on the top row. Down is not checked here, and SelectItem
                    // clamps an overshoot to the last item instead: with 12 items, Down from index
                    // 9 goes to 11.
                    if (targetIndex - NUM_ROW >= 0) {
                        targetIndex -= NUM_ROW;
                    }
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else if (down) {
                if (stateVertical != "Down") {
                    stateVertical = "Down";
                    targetIndex += NUM_ROW;
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else {
                stateVertical = string.Empty;
            }

            bool left = false;
            bool right = false;

            axisValue = CrossPlatformInputManager.GetAxis("Horizontal");
            left = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.LeftArrow);
            right = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.RightArrow);

            if (left) {
                if (stateHorizontal != "Left") {
                    stateHorizontal = "Left";
                    // Left and right step through the flat index, so they wrap between rows: Right
                    // from index 4 lands on 5, the first slot of the next row.
                    targetIndex--;
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else if (right) {
                if (stateHorizontal != "Right") {
                    stateHorizontal = "Right";
                    targetIndex++;
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else {
                stateHorizontal = string.Empty;
            }

            // Combined with the checks above, a diagonal can move both ways in one frame, and
            // SelectItem runs only when the index actually changed.
            if (targetIndex != currentItemIndex) {
                SelectItem(targetIndex);
            }
        }
	}

    public void SetData(List<ItemData> data) {

        this.data = data;

        // Keeps the scroll offset within the new data. With empty data it becomes 0.
        offsetItemIndex = Mathf.Max(Mathf.Min(offsetItemIndex, data.Count - 1), 0);

        UpdateVisual();
    }

    public void UpdateVisual() {

        for (int i = 0; i < menuItems.Count; i++) {
            int idxData = i + offsetItemIndex;
            // A negative data index leaves that slot unchanged rather than hiding it.
            if (idxData < 0)
                continue;
            if (idxData > data.Count - 1) {
                menuItems[i].gameObject.SetActive(false);
            }
            else {
                menuItems[i].gameObject.SetActive(true);

                menuItems[i].itemData = data[idxData];

                if (idxData == currentItemIndex) {
                    menuItems[i].Select();

                    // ItemSelected fires only when the selected index differs from the last one
                    // reported, so repeated redraws don't raise it again.
                    if (prevUpdateItemIndex != currentItemIndex) {
                        prevUpdateItemIndex = currentItemIndex;

                        if (ItemSelected != null)
                            ItemSelected(menuItems[i]);
                    }
                }
                else {
                    menuItems[i].Deselect();
                }
            }
        }

        // The scroll range is the overflow beyond 30 slots, rounded up to whole rows. With 42
        // items it is ceil(12 / 5) * 5 = 15, and offset 5 puts the knob at 5 / 15 * -4 ≈ -1.33.
        int scrollRange = Mathf.CeilToInt((data.Count - menuItems.Count) / (float)NUM_ROW) * NUM_ROW;
        scrollBarKnob.transform.localPosition = new Vector2(0, (scrollRange > 0) ? ((float)offsetItemIndex / scrollRange) * -4 : 0);
    }

    public void SelectItem(int index) {
        // The index is clamped to the data, then the view scrolls by 5-slot rows until it contains
        // the selection.
        currentItemIndex = Mathf.Clamp(index, 0, data.Count - 1);

        int idxFirst = offsetItemIndex;
        int idxLast = offsetItemIndex + menuItems.Count - 1;

        if (currentItemIndex < idxFirst) {
            while (currentItemIndex < idxFirst) {
                offsetItemIndex -= NUM_ROW;
                idxFirst = offsetItemIndex;
            }
        }
        else if (currentItemIndex > idxLast) {
            // For example, at offset 0 selecting 32 moves past the last visible index of 29, so
            // the offset becomes 5 and the view shows 5 to 34.
            while (currentItemIndex > idxLast) {
                offsetItemIndex += NUM_ROW;

                idxLast = offsetItemIndex + menuItems.Count - 1;
            }
        }

        UpdateVisual();
    }
}
