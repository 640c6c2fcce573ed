using UnityEngine;

/// <summary>
/// The stage's panel on the map: its texts come from the stage data. Every text is optional.
/// </summary>
public class SceneMapStageGUI : MonoBehaviour {

    public TextMesh textTitle;
    public TextMesh textLocation;
    public TextMesh textTime;
    public TextMesh textDescription;
    public TextMesh textBestTime;

    /// <summary>
    /// Characters a description line before wrapping; 0 keeps the text as given.
    /// </summary>
    public int descriptionWrapLength = 24;

    public void SetData(StageData data) {
        if (data == null) {
            return;
        }

        if (textTitle) {
            textTitle.text = data.name;
        }

        if (textLocation) {
            textLocation.text = data.location;
        }

        if (textTime) {
            // Same clock as the level notes, e.g. 14:05 gives "02:05 p.m.".
            string extension = data.timeHours < 12 ? "a.m." : "p.m.";
            int hour = (data.timeHours + 11) % 12 + 1;
            textTime.text = hour.ToString("00") + ":" + data.timeMinutes.ToString("00") + " " + extension;
        }

        if (textDescription) {
            string description = data.description == null ? string.Empty : data.description;
            if (descriptionWrapLength > 0) {
                int maxNumChars;
                int numLines;
                description = StringUtil.WrapText(description, descriptionWrapLength, out maxNumChars, out numLines);
            }
            textDescription.text = description;
        }

        if (textBestTime) {
            // 0 stands for no time recorded.
            if (data.bestTime > 0) {
                System.TimeSpan t = System.TimeSpan.FromSeconds(data.bestTime);
                string text = t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + "." + t.Milliseconds.ToString("000");
                if (t.TotalMinutes >= 60) {
                    text = ((int)t.TotalHours).ToString("00") + ":" + text;
                }
                textBestTime.text = text;
            } else {
                textBestTime.text = "--:--";
            }
        }
    }
}
