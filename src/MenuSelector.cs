using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// A vertical menu: while enabled, up and down move the selector between the entries (once per
/// press, wrapping around) and Jump chooses the selected entry, which sends its message (e.g.
/// MenuNewGameSelected) to this object and up its parents, where the screen owning the menu
/// receives it.
/// </summary>
public class MenuSelector : MonoBehaviour {

    /// <summary>
    /// The entries from top to bottom (each with its TextMesh).
    /// </summary>
    public List<GameObject> menus = new List<GameObject>();

    /// <summary>
    /// The marker put at the height of the selected entry.
    /// </summary>
    public GameObject selector;

    public bool isEnabled = true;

    public int currentMenuIndex { get; private set; }

    private float inputAxisThreshold = 0.35f;

    private string stateVertical = string.Empty;

    private void Awake() {
        SelectMenu(0);
    }

    /// <summary>
    /// Input is read after every Update of the frame, so a screen that closes its popup or the
    /// menu's owner that disables it in this frame is already seen, and the press that chooses an
    /// entry is not read again by a screen the entry opens.
    /// </summary>
    private void LateUpdate() {
        if (!isEnabled || menus.Count == 0) {
            stateVertical = string.Empty;
            return;
        }

        bool isUp = false;
        bool isDown = false;
        float axisValue = CrossPlatformInputManager.GetAxis("Vertical");

        isUp = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.UpArrow);
        isDown = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.DownArrow);

        if (isUp)
        {
            // Only the first frame of a held direction moves the selection.
            if (stateVertical != "Up")
            {
                stateVertical = "Up";
                SelectMenu((currentMenuIndex - 1 + menus.Count) % menus.Count);
                SoundManager.PlaySFX("sfx_ui_click_1");
            }
        }
        else if (isDown)
        {
            if (stateVertical != "Down")
            {
                stateVertical = "Down";
                SelectMenu((currentMenuIndex + 1) % menus.Count);
                SoundManager.PlaySFX("sfx_ui_click_1");
            }
        }
        else
        {
            stateVertical = string.Empty;
        }

        if (CrossPlatformInputManager.GetButtonDown("Jump")) {
            SoundManager.PlaySFX("sfx_ui_click_2");
            SendMessageUpwards("Menu" + menus[currentMenuIndex].name + "Selected", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Selects the entry (clamped to the entries) and puts the selector at its height.
    /// </summary>
    public void SelectMenu(int index) {
        if (menus.Count == 0) {
            currentMenuIndex = 0;
            return;
        }
        currentMenuIndex = Mathf.Clamp(index, 0, menus.Count - 1);

        if (selector != null) {
            Vector3 selectorPosition = selector.transform.position;
            selectorPosition.y = menus[currentMenuIndex].transform.position.y;
            selector.transform.position = selectorPosition;
        }
    }

    /// <summary>
    /// Takes the entry out of the menu: it hides, the entries below move up one place so no gap
    /// is left, and the selection stays on a remaining entry.
    /// </summary>
    public void RemoveMenuAt(int index) {
        if (index < 0 || index >= menus.Count) {
            return;
        }

        GameObject removed = menus[index];
        Vector3 previousPosition = removed.transform.localPosition;
        for (int i = index + 1; i < menus.Count; i++) {
            Vector3 position = menus[i].transform.localPosition;
            menus[i].transform.localPosition = previousPosition;
            previousPosition = position;
        }
        removed.SetActive(false);

        menus.RemoveAt(index);

        int selectedIndex = currentMenuIndex > index ? currentMenuIndex - 1 : currentMenuIndex;
        SelectMenu(selectedIndex);
    }
}
