/*
 * Base class for GUI screens. Show and Hide turn the screen's GameObject on and off and keep
 * isShown matching that state. Subclasses override both methods and Update.
 */
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

public class RIPGUI : MonoBehaviour {

	[HideInInspector]
	protected bool _isShown = false;
	/// <summary>
	/// Read-only to outside code; only this class and its subclasses change it, through Show and
	/// Hide.
	/// </summary>
	public bool isShown { get { return _isShown; } }

    RIPCameraController camera;

    public GameObject content;

    // Use this for initialization
    protected virtual void Start() {
        // Finds the camera by the "MainCamera" tag, so the scene must have a tagged object that
        // carries a RIPCameraController.
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RIPCameraController>();
	}

	// Update is called once per frame
	public virtual void Update () {
	}

	public virtual void Show () {

		this.gameObject.SetActive(true);

		_isShown = true;
	}

	public virtual void Hide() {

		this.gameObject.SetActive(false);

		_isShown = false;
	}
}
