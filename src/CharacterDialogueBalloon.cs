using UnityEngine;

/// <summary>
/// The speech balloon over the player: SetText writes the line, wrapped, into its text mesh, and
/// Show brings the balloon up.
/// </summary>
public class CharacterDialogueBalloon : MonoBehaviour {

    public TextMesh text;

    /// <summary>
    /// Characters a line before wrapping; 0 keeps the text as given.
    /// </summary>
    public int wrapTextLength = 20;

    public void SetText(string value) {
        string shownText = value == null ? string.Empty : value;
        if (wrapTextLength > 0) {
            int maxNumChars;
            int numLines;
            shownText = StringUtil.WrapText(shownText, wrapTextLength, out maxNumChars, out numLines);
        }
        text.text = shownText;
    }

    public void Show() {
        this.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
    }
}
