/*
 * A notification panel that slides in horizontally from the left or right edge. Start parks it
 * hideMargin units to its side, Show eases its local x to 0, and Hide sends it back out;
 * subclasses add content on top of this.
 */
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

public class Growl : MonoBehaviour {

	public enum Position {
		Left,
		Right
	}
	public Position position;

	public float hideMargin = 5.0f;

	// Use this for initialization
	void Awake () {
	}

	public void Start() {

		// The side factor is -1 for Left and +1 for Right, so with hideMargin 5 a left growl
		// starts at local x -5.
		transform.localPosition = new Vector3(((position == Position.Left) ? -1 : 1) * hideMargin, transform.localPosition.y, transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public virtual void Show() {
		iTween.MoveTo(gameObject, iTween.Hash("x", 0f, "time", 2.0f, "easetype", iTween.EaseType.easeInCubic, "islocal", true));
	}

	public virtual void Hide() {
		// Returns to the same off-screen x that Start used, in half the time of Show.
		iTween.MoveTo(gameObject, iTween.Hash("x", ((position == Position.Left) ? -1f : 1f) * hideMargin, "time", 1f, "islocal", true));
	}
}
