/*
 * Respawn listener with an empty Start, Update and respawn callback, so the component does nothing
 * on its own; the coroutine waits two seconds and then one more frame before ending.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

/// <summary>
/// LevelTest.
/// </summary>
public class LevelTest : MonoBehaviour, IPlayerRespawnListener {
	
	#region Fields
	
	#endregion
	
	#region Properties
	
	#endregion

    #region Serialized Fields
    #endregion

    #region Events
    #endregion

    #region MonoBehaviour_Functions
    private void Start() {
	}
	
	private void Update() {
	}

    IEnumerator Coroutine() {
        yield return new WaitForSeconds(2f);
        yield return null;
    }
    #endregion
    #region Sensor_Listeners
    #endregion
    #region Collider_Listeners
    #endregion
    #region Other_Listeners

    /// <summary>
    /// On player respawn in this checkpoint.
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player) {
    }

	#endregion
}
