/*
 * Shared base for the data screen's tab panels; Start only defers upward.
 */
using UnityEngine;

public class ScreenDataPanel : RIPGUITabsPanel {
	public override void Start () {
		base.Start();
	}
}
