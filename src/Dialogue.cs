/*
 * Shows a list of dialogue lines one at a time, typing each out character by character and
 * switching the speaker box and an optional backdrop scene. Play is the one place that changes
 * state: a valid index sets up that line, fires onDialogueChange and starts PlayCo, while -1 hides
 * the scene and the object. Proceed finishes the typing, moves to the next line, or closes and
 * raises onDialogueComplete. Skip closes at once when isSkippable is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// One line of dialogue: its text, which box shows it, and an optional scene shown behind it.
/// </summary>
[System.Serializable]
public class DialogueItem {
    [TextArea(3, 5)]
    public string text;
    public Dialogue.Direction direction;
    public CinematicScene scene;

    private void Start() {
    }

    private void Update() {
    }
}

public delegate void DialogueCompleteEvent();
public delegate void DialogueChangeEvent(int index);

public class Dialogue : MonoBehaviour {
    public enum Direction { Left, Right };

    public event DialogueCompleteEvent onDialogueComplete;
    public event DialogueChangeEvent onDialogueChange;

    public DialogueUI dialogueUI;

    /// <summary>
    /// Zero or less turns wrapping off, and the line is typed exactly as written.
    /// </summary>
    public int wrapTextLength;
    public bool isSkippable;

    public List<DialogueItem> dialogues;

    // dynamic data
    [HideInInspector] public int currentDialogueIndex;
    [HideInInspector] public CinematicScene currentScene;

    private Vector3 text_initialPosition;

    /// <summary>
    /// Full text of the current line; PlayCo types it out, and Proceed fills it in at once.
    /// </summary>
    private string textString;
    private bool isTyping;

    // Use this for initialization
    private void Start() {
        text_initialPosition = dialogueUI.text.transform.localPosition;
        currentScene = null;
        // Start deactivates the object and resets the index, so a Play call made before Start has
        // run is undone here.
        this.gameObject.SetActive(false);
        currentDialogueIndex = -1;
        for (int i = 0; i < dialogues.Count; i++) {
            if (dialogues[i].scene != null) {
                dialogues[i].scene.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    private void Update() {
    }

    // procceed
    public void Proceed() {
        if (isTyping) {
            // do force fill typing text
            dialogueUI.text.text = textString;
            // Stopping by name works only because Play also starts PlayCo by name.
            StopCoroutine("PlayCo");
            isTyping = false;
        } else if (currentDialogueIndex < dialogues.Count - 1) {
            // do next
            Play(currentDialogueIndex + 1);
        } else {
            // do complete
            Play(-1);
            if (onDialogueComplete != null) {
                onDialogueComplete();
            }
        }
    }

    // skip
    public void Skip() {
        if (isSkippable) {
            // do skip
            StopCoroutine("PlayCo");
            isTyping = false;
            Play(-1);
            if (onDialogueComplete != null) {
                onDialogueComplete();
            }
        }
    }

    // play
    public void Play (int dialogueIndex = 0) {
        // Stops any typing still running, so two coroutines never append to the same text.
        StopCoroutine("PlayCo");
        if (dialogueIndex > -1) {
            DialogueItem dialogueItem = dialogues[dialogueIndex];
            this.gameObject.SetActive(true);
            if (wrapTextLength > 0) {
                int maxNumChars;
                int numLines;
                textString = StringUtil.WrapText(dialogueItem.text, wrapTextLength, out maxNumChars, out numLines);
            } else {
                textString = dialogueItem.text;
            }
            dialogueUI.text.text = string.Empty;

            if (dialogueItem.scene != null) {
                // Consecutive lines with the same scene leave it showing instead of hiding and
                // re-showing it.
                if (dialogueItem.scene == currentScene) {
                    // if it is the same scene, just continue
                } else {
                    if (currentScene != null) {
                        currentScene.gameObject.SetActive(false);
                    }
                    dialogueItem.scene.gameObject.SetActive(true);
                    this.currentScene = dialogueItem.scene;
                }
            } else {
                if (currentScene != null) {
                    currentScene.gameObject.SetActive(false);
                }
                this.currentScene = null;
            }

            dialogueUI.dialogBoxLeft .SetActive(dialogueItem.direction == Direction.Left);
            dialogueUI.dialogBoxRight.SetActive(dialogueItem.direction == Direction.Right);

            if (onDialogueChange != null) {
                onDialogueChange(dialogueIndex);
            }

            StartCoroutine("PlayCo");
        } else {
            if (currentScene != null) {
                currentScene.gameObject.SetActive(false);
            }
            this.currentScene = null;
            // Deactivating the object also stops any coroutine still running on it.
            this.gameObject.SetActive(false);
        }
        this.currentDialogueIndex = dialogueIndex;
    }

    private IEnumerator PlayCo() {
        isTyping = true;
        char[] chars = textString.ToCharArray();
        for (int i = 0; i < chars.Length; i++) {
            dialogueUI.text.text += chars[i];
            // About 0.02 s per character, so a 100-character line takes at least 2 s; isTyping
            // stays true until the last character is added.
            yield return new WaitForSeconds(0.02f);
        }
        isTyping = false;
        yield return null;
    }
}
