using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Level camera with a fixed look-ahead, a cinematic mode that slides the HUD corners away, the
/// fade cover, and level bounds that can be switched.
/// </summary>
public class RIPCameraController : CameraController {

	[Header("RIP Camera")]
	public Vector3 fixedLookAhead;		// added to the followed position, e.g. (7, 0, 0) looks 7 units ahead
	public GameObject blocker;			// the full-screen cover faded in before leaving a level

	private bool _isCinematicMode;
	public bool isCinematicMode { get { return _isCinematicMode; } }

	protected override void Start() {
		base.Start();

		// The level manager's bounds are the ones the camera keeps to.
		_levelBounds = RIPLevelManager.InstanceRIP.levelBounds;
	}

	protected override Vector3 TargetPosition() {
		return base.TargetPosition() + fixedLookAhead;
	}

	/// <summary>
	/// Cinematic mode also slides the HUD corners out.
	/// </summary>
	public void StartCinematicMode() {
		_isCinematicMode = true;

		RIPGUIManager.Instance.GUI.StartCinematicMode();
	}

	/// <summary>
	/// Leaving cinematic mode brings the HUD corners back.
	/// </summary>
	public void StopCinematicMode() {
		_isCinematicMode = false;

		RIPGUIManager.Instance.GUI.StopCinematicMode();
	}

	public void ChangeLevelBounds(LevelLimits newLevelBound) {
		_levelBounds = newLevelBound;
	}
}
