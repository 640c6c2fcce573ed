using UnityEngine;

public class SceneMapBridge : MonoBehaviour {

    /// <summary>
    /// Held for assignment only; this component does nothing with it.
    /// </summary>
    public GameObject bridge;

    /// <summary>
    /// Standard unity functions
    /// </summary>
	#region Standard_Unity_Functions

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
	#endregion //Standard_Unity_Functions
}
