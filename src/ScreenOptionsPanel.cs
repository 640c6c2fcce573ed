/*
 * Shared base for options tab panels; Start only defers upward.
 */
using UnityEngine;

public class ScreenOptionsPanel : RIPGUITabsPanel {
	public override void Start () {
		base.Start();
	}
}
