using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// Plain notice using only the base slide-in behaviour.
/// </summary>
public class GrowlMemo : Growl {

	// Use this for initialization
	new void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
