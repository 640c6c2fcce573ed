using UnityEngine;

/// <summary>
/// Holds scene references for the dialogue boxes, text and skip note; it has no behaviour of its
/// own.
/// </summary>
public class DialogueUI : MonoBehaviour {

	public GameObject dialogBoxLeft;
	public GameObject dialogBoxRight;

	public TextMesh text;
	public GameObject controlNoteSkip;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
