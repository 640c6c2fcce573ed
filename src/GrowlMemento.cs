/*
 * Notification for a timed memento pickup. Show fills in the icon and slides the panel in with the
 * countdown panel visible. UpdateTimer is then called to drive the text and the clock hand, and
 * ObtainMemento swaps to the "obtained" panel and plays an effect.
 */
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

public class GrowlMemento : Growl {

	public GameObject panelTimer;
	public GameObject panelObtained;

	public SpriteRenderer icon;
	public TextMesh textTimer;
	public GameObject clockHand;

	public GameObject Effect;

	// Use this for initialization
	new void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show(MementoData memento) {

		// Resets both panels each time, so a growl that was reused after ObtainMemento shows the
		// timer again.
		panelTimer.SetActive(true);
		panelObtained.SetActive(false);

		icon.sprite = memento.icon;

		iTween.MoveTo(gameObject, iTween.Hash("x", 0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
	}

	public void UpdateTimer(float t, float totalT) {
		// With "#.0#", 2.5 becomes "2.5s" and 0.25 becomes ".25s", because the integer part is
		// optional.
		textTimer.text = t.ToString("#.0#") + "s";
		// The hand turns through the elapsed fraction of a full circle, with a negative z for
		// clockwise: t = 7.5 of totalT = 10 gives -90°.
		clockHand.transform.localEulerAngles = new Vector3(0, 0, -(totalT - t) / totalT * 360);
	}

	public void ObtainMemento() {

		panelTimer.SetActive(false);
		panelObtained.SetActive(true);

		Effect.Spawn(icon.transform, Vector3.zero);
	}
}
