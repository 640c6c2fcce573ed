using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Keeps its object at a fixed offset from the player: Reset takes the offset from where both
/// stand now, and every frame after the player has moved the object is put back at that offset.
/// </summary>
public class CharacterFollowingElement : MonoBehaviour {

    private Transform target;
    private Vector3 offset;

    public void Reset() {
        target = GameManager.Instance.Player.transform;
        offset = this.transform.position - target.position;
    }

    private void LateUpdate() {
        if (target != null) {
            this.transform.position = target.position + offset;
        }
    }
}
