using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Keeps its object at a fixed offset from the player: Reset takes the offset from where both
/// stand now, and every frame after the player has moved the object is put back at that offset.
/// </summary>
public class CharacterFollowingElement : MonoBehaviour {

    private Transform target;
    private Vector3 offset;
    private bool isFollowing;

    public void Reset() {
        target = FindPlayer();
        if (target == null) {
            isFollowing = false;
            return;
        }
        offset = this.transform.position - target.position;
        isFollowing = true;
    }

    private void LateUpdate() {
        if (!isFollowing) {
            return;
        }
        // The player may be replaced (a new scene's player); the same offset is kept to it.
        if (target == null) {
            target = FindPlayer();
            if (target == null) {
                return;
            }
        }
        this.transform.position = target.position + offset;
    }

    private Transform FindPlayer() {
        if (GameManager.Instance == null || GameManager.Instance.Player == null) {
            return null;
        }
        return GameManager.Instance.Player.transform;
    }
}
