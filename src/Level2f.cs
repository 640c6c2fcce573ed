/*
 * Level that starts with the camera zoom pinned at 8.1. When a sensor calls
 * SensorChangeLevelBoundTouched, it switches to other level bounds, slows and mutes the player,
 * enters cinematic mode, changes the music and widens the zoom to 16.2.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

/// <summary>
/// Level2f.
/// </summary>
public class Level2f : Level {
	
	#region Serialized Fields
    [Header("Level 2f")]
    public LevelLimits levelBound1;
    #endregion
	
	#region Fields

	#endregion
	
	#region Properties
	
	#endregion

    #region Serialized Fields
    public AudioClip ost;
    #endregion

    #region Events
    #endregion

    #region MonoBehaviour_Functions

    public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
        SoundManager.PlayConnection("Pyramid", false);
        Reset();
	}

    public override void Reset() {
        base.Reset();
        this.StopCoroutine("ZoomOutSceneCo");
        this.camera.ZoomSpeed = 0;
        // Equal minimum and maximum leave the camera a single zoom value.
        this.camera.MaximumZoom = this.camera.MinimumZoom = 8.1f;
    }

    public override void Update() {
		base.Update();
	}
    #endregion
    #region Sensor_Listeners
    public void SensorChangeLevelBoundTouched() {
        this.levelManager.ChangeLevelBounds(levelBound1);
        this.player.DefaultBehaviorParameters.MovementSpeed = 4f;
        this.player.Mute();
        RIPGUIManager.Instance.GUI.StartCinematicMode(false);
        SoundManager.PlayConnection("OST1", false);
        // Started by name so Reset can stop it and keep its restored zoom.
        this.StartCoroutine("ZoomOutSceneCo");
    }
    IEnumerator ZoomOutSceneCo() {
        // Steps 0 to 636 run 637 times, one per fixed update.
        int lastStep = 636;
        for (int i = 0; i <= lastStep; i++) {
            // Linear from 8.1 to 16.2, e.g. step 318 gives about 12.15.
            float zoom = Mathf.Lerp(8.1f, 16.2f, (float)i / lastStep);
            this.camera.MaximumZoom = zoom;
            this.camera.MinimumZoom = zoom;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }

    #endregion
    #region Collider_Listeners

    #endregion
    #region Other_Listeners

    #endregion
}
