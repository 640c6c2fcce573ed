/*
 * Level-select overlay over a spawned map. Awake builds the map and five memento slots and records
 * the note rows' start positions. Update handles Exit (unpause), Jump (select), and edge-triggered
 * steps: up or left goes back one level, down or right forward one. SelectLevelIndex passes the
 * index to mapLevels, reads back the level the map selected, and fills the note. Its rows move
 * down when wrapped text adds lines. SelectCurrentLevel unpauses, raises LevelSelected and
 * notifies any SceneMap in the scene.
 */
using UnityEngine;
using System.Collections.Generic;


using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;



public class ScreenSelectLevel : RIPGUI
{
    public MapLevels mapLevelsPrefab;

    [HideInInspector]
    public MapLevels mapLevels;

    public Transform mapContainer;
    public ScreenSelectLevelNote note;

    private int stageIndex;

    



    /// <summary>
    /// The axis must exceed 0.35 in magnitude to count as a press.
    /// </summary>
    private float inputAxisThreshold = 0.35f;

    private string stateVertical = string.Empty;
    private string stateHorizontal = string.Empty;



    /// <summary>
    /// Raised by SelectCurrentLevel with the map's stage and level indices.
    /// </summary>
    public event ScreenSelectLevel_LevelSelected LevelSelected;


    void Awake()
    {
        mapLevels = mapLevelsPrefab.Spawn(mapContainer);

        // These start positions are the base for the row offsets in SelectLevelIndex, so they must
        // be captured before any shift.
        note.rowLocation_initPosition = note.rowLocation.transform.localPosition;
        note.rowTime_initPosition = note.rowTime.transform.localPosition;
        note.rowMementos_initPosition = note.rowMementos.transform.localPosition;

        // The template is slot 0 and four copies follow at 0.85 spacing, giving five slots from x0
        // to x0 + 3.4.
        note.mementos.Add(note.memento);
        for (int i = 1; i < 5; i++)
        {
            GameObject memento = note.memento.Spawn(note.memento.transform.parent);
            memento.transform.localPosition = new Vector2(note.memento.transform.localPosition.x + 0.85f * i, note.memento.transform.localPosition.y);
            memento.transform.localScale = note.memento.transform.localScale;


            note.mementos.Add(memento);
        }

        // All slots start hidden until a level fills them in.
        for (int i = 0; i < note.mementos.Count; i++)
        {
            note.mementos[i].SetActive(false);
        }

    }

    void Start()
    {



    }

    public void SetStage(int stageIndex, int maxLevelIndex)
    {
        mapLevels.SelectMap(stageIndex, maxLevelIndex);
        // The selection starts on maxLevelIndex.
        SelectLevelIndex(maxLevelIndex);
    }

    void Update()
    {
        base.Update();

        if (isShown)
        {
            if (CrossPlatformInputManager.GetButtonDown("Exit"))
            {
                
                RIPGameManager.InstanceRIP.UnPause();

                SoundManager.PlaySFX("sfx_ui_click_2");
            }

            if (CrossPlatformInputManager.GetButtonDown("Jump"))
            {
                SoundManager.PlaySFX("sfx_ui_in");
                SelectCurrentLevel();
            }




            bool isUp = false;
            bool isDown = false;
            float axisValue = CrossPlatformInputManager.GetAxis("Vertical");

            isUp = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.UpArrow);
            isDown = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.DownArrow);

            if (isUp)
            {
                if (stateVertical != "Up")
                {
                    stateVertical = "Up";
                    // Vertical and horizontal keep separate edge states, so pressing up and left
                    // together steps back twice.
                    SelectLevelIndex(mapLevels.levelIndex - 1, true);
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else if (isDown)
            {
                if (stateVertical != "Down")
                {
                    stateVertical = "Down";
                    SelectLevelIndex(mapLevels.levelIndex + 1, true);
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else
            {
                stateVertical = string.Empty;
            }


            bool isLeft = false;
            bool isRight = false;
            axisValue = CrossPlatformInputManager.GetAxis("Horizontal");

            isLeft = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.LeftArrow);
            isRight = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.RightArrow);
            if (isLeft)
            {
                if (stateHorizontal != "Left")
                {
                    stateHorizontal = "Left";
                    SelectLevelIndex(mapLevels.levelIndex - 1, true);
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else if (isRight)
            {
                if (stateHorizontal != "Right")
                {
                    stateHorizontal = "Right";
                    SelectLevelIndex(mapLevels.levelIndex + 1, true);
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
            }
            else
            {
                stateHorizontal = string.Empty;
            }


        }
    }


    public void SelectCurrentLevel()
    {
        // The indices are read from mapLevels before unpausing and raising the event.
        int stageIndex = mapLevels.stageIndex;
        int levelIndex = mapLevels.levelIndex;

        RIPGameManager.InstanceRIP.UnPause();

        if (LevelSelected != null)
        {
            LevelSelected(stageIndex, levelIndex);
        }

        // Without a SceneMap in the scene, only LevelSelected subscribers hear about the choice.
        SceneMap sceneMap = FindObjectOfType<SceneMap>();
        if (sceneMap)
        {
            sceneMap.ScreenSelectLevel_Level_Selected(stageIndex, levelIndex);
        }

        
    }


    private void SelectLevelIndex(int levelIndex, bool isAnimated = false)
    {

        mapLevels.SelectLevel(levelIndex, isAnimated);

        int stageIndex = mapLevels.stageIndex;
        // The parameter is overwritten with the level mapLevels actually selected, so the note
        // always matches the map.
        levelIndex = mapLevels.levelIndex;

        LevelData level = DataManager.Instance.stages[stageIndex].levels[levelIndex];

        float posMod = 0f;


        int maxChar;
        int realRows;
        // The title wraps at 16 characters, and each extra row moves the three rows below down by
        // 0.307, e.g. 3 rows gives -0.614.
        note.textTitle.text = StringUtil.WrapText("\"" + level.name + "\"", 16, out maxChar, out realRows);
        posMod = (realRows - 1) * -0.307f;
        note.rowLocation.transform.localPosition = new Vector2(note.rowLocation_initPosition.x, note.rowLocation_initPosition.y + posMod);
        note.rowTime.transform.localPosition = new Vector2(note.rowTime_initPosition.x, note.rowTime_initPosition.y + posMod);
        note.rowMementos.transform.localPosition = new Vector2(note.rowMementos_initPosition.x, note.rowMementos_initPosition.y + posMod);


        // The location wraps at 12 characters. Its shift builds on the current y of the time and
        // mementos rows, so the offsets add up. For example, 2 title rows and 2 location rows put
        // rowTime at its start y - 0.581.
        note.textLocation.text = StringUtil.WrapText(level.location, 12, out maxChar, out realRows);
        posMod = (realRows - 1 ) * -0.274f;
		note.rowTime.transform.localPosition = new Vector2(note.rowTime_initPosition.x, note.rowTime.transform.localPosition.y + posMod);
		note.rowMementos.transform.localPosition = new Vector2(note.rowMementos_initPosition.x, note.rowMementos.transform.localPosition.y + posMod);


        
        string extension = level.timeHours < 12 ? "a.m." : "p.m.";
        // Hours run 0-23 as 12-hour with am/pm; 12 and 0 both show as 12, e.g. 14:05 becomes
        // "02:05 p.m.".
        int hour = (level.timeHours + 11) % 12 + 1;

        // hour / 10 is integer division, so this builds a two-digit hour, e.g. 9 gives "0" + "9" =
        // "09"; minutes are padded by the "00" format.
        note.textTime.text = Mathf.FloorToInt(hour / 10) + string.Empty + hour % 10
                            + ":" + level.timeMinutes.ToString("00") +" " + extension;



        int i;
        // Each memento of the level shows a slot; locked ones show an empty icon sprite; each slot
        // needs an "icon" child with a SpriteRenderer.
        for (i = 0; i < level.mementos.Count; i++)
        {
            note.mementos[i].SetActive(true);

            if (level.mementos[i].isUnlocked)
            {
                note.mementos[i].transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = level.mementos[i].icon;
            }
            else
            {
                note.mementos[i].transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = null;
            }

        }
        // Continues from where the first loop stopped, e.g. with 3 mementos slots 3 and 4 are
        // hidden.
        for (; i < note.mementos.Count; i++)
        {
            note.mementos[i].SetActive(false);
        }
    }
}



/// <summary>
/// Serializable holder for the note's scene references. Its hidden start positions and memento slot
/// list are filled in by ScreenSelectLevel.Awake.
/// </summary>
[System.Serializable]
public class ScreenSelectLevelNote
{
    public GameObject rowLocation;
    public GameObject rowTime;
    public GameObject rowMementos;

    [HideInInspector]
    public Vector2 rowLocation_initPosition;
    [HideInInspector]
	public Vector2 rowTime_initPosition;
	[HideInInspector]
	public Vector2 rowMementos_initPosition;

    public TextMesh textTitle;
    public TextMesh textLocation;
    public TextMesh textTime;
    public GameObject memento;

    [HideInInspector]
    public List<GameObject> mementos = new List<GameObject>();


}
