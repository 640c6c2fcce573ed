using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// A checkpoint that tells its listeners when the player walks into it.
/// </summary>
public class RIPCheckPoint : CheckPoint {

	public event RIPCheckPointPlayerHit PlayerHit;

	public virtual void OnTriggerEnter2D(Collider2D collider) {
		// Only the player counts.
		if (collider.GetComponent<CharacterBehavior>() == null)
			return;

		if (PlayerHit != null) {
			PlayerHit(this);
		}
	}
}
