using UnityEngine;

/// <summary>
/// The speech balloon over the player: SetText writes the line, wrapped, into its text mesh, and
/// Show brings the balloon up.
/// </summary>
public class CharacterDialogueBalloon : MonoBehaviour {

    public TextMesh text;

    /// <summary>
    /// Characters a line before wrapping.
    /// </summary>
    public int wrapTextLength = 20;

    public void SetText(string value) {
        int maxNumChars;
        int numLines;
        text.text = StringUtil.WrapText(value, wrapTextLength, out maxNumChars, out numLines);
    }

    public void Show() {
        this.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
    }
}
