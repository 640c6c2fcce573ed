using UnityEngine;

/// <summary>
/// The speech balloon over the player: SetText writes the line, wrapped, into its text mesh, and
/// Show brings the balloon up sized to the number of lines.
/// </summary>
public class CharacterDialogueBalloon : MonoBehaviour {

    public TextMesh text;

    /// <summary>
    /// Characters a line before wrapping; 0 keeps the text as given.
    /// </summary>
    public int wrapTextLength = 20;

    /// <summary>
    /// Optional balloon picture, stretched vertically by the number of lines.
    /// </summary>
    public Transform background;

    private int numLines = 1;
    private Vector3 backgroundScale;
    private bool isBackgroundScaleKept;

    public void SetText(string value) {
        string shownText = value == null ? string.Empty : value;
        numLines = 1;
        if (wrapTextLength > 0) {
            int maxNumChars;
            shownText = StringUtil.WrapText(shownText, wrapTextLength, out maxNumChars, out numLines);
        }
        text.text = shownText;
    }

    public void Show() {
        this.gameObject.SetActive(true);
        text.gameObject.SetActive(true);

        if (background != null) {
            // The authored scale is kept the first time, so each line count scales from it.
            if (!isBackgroundScaleKept) {
                backgroundScale = background.localScale;
                isBackgroundScaleKept = true;
            }
            background.localScale = new Vector3(backgroundScale.x, backgroundScale.y * Mathf.Max(1, numLines), backgroundScale.z);
        }
    }
}
