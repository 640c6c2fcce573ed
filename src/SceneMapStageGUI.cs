using UnityEngine;

/// <summary>
/// The stage's panel on the map: its texts come from the stage data.
/// </summary>
public class SceneMapStageGUI : MonoBehaviour {

    public TextMesh textTitle;
    public TextMesh textLocation;
    public TextMesh textTime;
    public TextMesh textDescription;
    public TextMesh textBestTime;

    public void SetData(StageData data) {
        textTitle.text = data.name;
        textLocation.text = data.location;

        // Same clock as the level notes, e.g. 14:05 gives "02:05 p.m.".
        string extension = data.timeHours < 12 ? "a.m." : "p.m.";
        int hour = (data.timeHours + 11) % 12 + 1;
        textTime.text = hour.ToString("00") + ":" + data.timeMinutes.ToString("00") + " " + extension;

        // Wrapped at 24 characters a line.
        int maxNumChars;
        int numLines;
        textDescription.text = StringUtil.WrapText(data.description, 24, out maxNumChars, out numLines);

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
