/*
 * Lets a trigger zone change the player's footstep while the player stands in it. On entry it
 * gives the player this zone's footStep, and on exit it restores the player's footStepDefault.
 */
using UnityEngine;

public class FootStepEffector : MonoBehaviour {

	public FootStep footStep;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public virtual void OnTriggerEnter2D(Collider2D collider) {

		// Both the component and the "Player" tag must be present, so other colliders that carry a
		// TimmyCharacter are ignored.
		TimmyCharacter timmy = collider.GetComponent<TimmyCharacter>();
		if (timmy == null)
			return;
		if (collider.tag != "Player")
			return;
		
		timmy.footStep = this.footStep;
	}

	public virtual void OnTriggerExit2D(Collider2D collider) {

		TimmyCharacter timmy = collider.GetComponent<TimmyCharacter>();
		if (timmy == null)
			return;
		if (collider.tag != "Player")
			return;

		// Leaving a zone always restores the default, even if the player is still inside another
		// overlapping zone.
		timmy.footStep = timmy.footStepDefault;
	}
}
