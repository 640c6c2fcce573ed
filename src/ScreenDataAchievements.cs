using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class ScreenDataAchievements : MonoBehaviour {

	// Use this for initialization
	void Start () {

        
	}
	
	// Update is called once per frame
	void Update () {

        
	}
}
