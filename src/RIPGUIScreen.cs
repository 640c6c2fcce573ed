using UnityEngine;

public class RIPGUIScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Moves this screen under the GUI manager; RIPGUIManager.Instance must exist by Start.
        transform.parent = RIPGUIManager.Instance.transform;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
