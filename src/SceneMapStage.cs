/*
 * One selectable stage on the world map. It bobs slowly up and down, shows its title and panel
 * while the player's character is inside it, and raises events. CharacterIn and CharacterOut come
 * by SendMessageUpwards from a SceneMapStageSensor on this object or a child. They set the focus
 * flags that the map input manager reads, tween the title and panel scale, and then raise the
 * matching event. Start hides both objects and sets the bounds the bobbing coroutine clamps to.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Callback events.
/// </summary>
public delegate void SceneMapStage_OnRollOver(SceneMapStage stage);
public delegate void SceneMapStage_OnRollOut(SceneMapStage stage);
/// <summary>
/// Selected.
/// </summary>
/// <param name="stage">Stage.</param>
public delegate void SceneMapStage_Selected(SceneMapStage stage);

public class SceneMapStage : MonoBehaviour
{
    /// <summary>
    /// Stage data.
    /// </summary>
    public StageData stageData;

    /// <summary>
    /// The title.
    /// </summary>
    public GameObject title;
    /// <summary>
    /// The panel.
    /// </summary>
    public GameObject panel;

    /// <summary>
    /// Bridge settings.
    /// </summary>
    public GameObject bridgePointStart;
    public GameObject bridgePointEnd;

    /// <summary>
    /// Only for internal use.
    /// </summary>
    private float positionMinY;
    private float positionMaxY;

    /// <summary>
    /// Both flags are set and cleared together by CharacterIn and CharacterOut.
    /// </summary>
    private bool _isFocused;
    private bool _isSelected;

    /// <summary>
    /// GUI settings.
    /// </summary>
    public SceneMapStageGUI gui;

    /// <summary>
    /// Floating movement settings.
    /// </summary>
    private float positionMaxDistance = 0.3f;
    private float positionChangeSpeed = 0.2f;
    
    #region Events

    public event SceneMapStage_OnRollOver OnRollOver;
    public event SceneMapStage_OnRollOut OnRollOut;
    public event SceneMapStage_Selected Selected;

    #endregion //Events

    #region Properties

    public bool isFocused
    {
        get
        {
            return _isFocused;
        }
    }
    public bool isSelected
    {
        get { return _isSelected; }
    }
    
    #endregion //Properties
    
    #region Standard_Unity_Functions
    
    // Use this for initialization
    void Start ()
    {
        // A random speed of 0.2–0.3, halved to 0.1–0.15 units per second, so neighbouring stages
        // bob out of step.
        positionChangeSpeed = Random.Range(0.2f, 0.3f);
        positionChangeSpeed *= 0.5f;

        // Bounds are taken from the position before the random offset below, so that offset of up
        // to ±0.3 stays inside them.
        positionMinY = transform.position.y - positionMaxDistance;
        positionMaxY = transform.position.y + positionMaxDistance;

        transform.Translate(new Vector2(0, Random.Range(-positionMaxDistance, positionMaxDistance)));

        StartCoroutine(ChangePosition());

        // Set zero value to hide at first.
        title.transform.localScale = new Vector3(0, 0, 1);
        panel.transform.localScale = new Vector3(0, 0, 1);

        // Set data.
        if( gui )
        {
            // gui is optional; without it, the stage data is never passed to a GUI.
            gui.SetData(stageData);
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }
    
    #endregion //Standard_Unity_Functions
    
    #region Public_Functions
    
    /// <summary>
    /// Raises the roll over event.
    /// </summary>
    public void CharacterIn()
    {
        this._isSelected = true;
        
        // Both tweens run for 0.35 s with easeOutBack, so the scale overshoots 1 briefly before
        // settling.
        iTween.ScaleTo(title.gameObject, iTween.Hash(
            "time",         0.35f,
            "x",            1.0f,
            "y",            1.0f,
            "easetype",     iTween.EaseType.easeOutBack));

        iTween.ScaleTo(panel.gameObject, iTween.Hash(
            "time",         0.35f,
            "x",            1.0f,
            "y",            1.0f,
            "easetype",     iTween.EaseType.easeOutBack));

        // Set before the event fires, so handlers already see the stage as focused.
        _isFocused = true;

        // Dispatch event.
        if (OnRollOver != null)
        {
            OnRollOver(this);
        }
    }

    /// <summary>
    /// Raises the roll out event.
    /// </summary>
    public void CharacterOut()
    {
        this._isSelected = false;

        // Closing takes 0.30 s with easeInBack, which moves briefly the other way before shrinking
        // to zero.
        iTween.ScaleTo(title.gameObject, iTween.Hash(
            "time",         0.30f,
            "x",            0.0f,
            "y",            0.0f,
            "easetype",     iTween.EaseType.easeInBack));
        
        iTween.ScaleTo(panel.gameObject, iTween.Hash(
            "time",         0.30f,
            "x",            0.0f,
            "y",            0.0f,
            "easetype",     iTween.EaseType.easeInBack));

        _isFocused = false;

        // Dispatch event
        if (OnRollOut != null)
        {
            OnRollOut(this);
        }
    }
    
    #endregion //Public_Functions
    
    #region Privates
    
    IEnumerator ChangePosition()
    {
        Vector2 transformPosition = transform.position;
        // The draw spans ±1 while the bounds span only 0.6 in total, so most draws are clamped to
        // an edge.
        float targetY = transformPosition.y + Random.Range(-1.0f, 1.0f);
        float startY = transformPosition.y;

        if (targetY < positionMinY)
            targetY = positionMinY;

        if (targetY > positionMaxY)
            targetY = positionMaxY;

        // Calc time to lerp.
        float time = Mathf.Abs(targetY - transformPosition.y) / positionChangeSpeed;

        // Example: at y 0 with bounds ±0.3, a target clamped to 0.3 at speed 0.12 gives 0.3 / 0.12
        // = 2.5 s of movement.
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            transformPosition.y = Mathf.Lerp(startY, targetY, (elapsedTime / time));
            transform.position = transformPosition;
            elapsedTime += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        
        // A new instance continues the motion from wherever this pass stopped; this one ends after
        // one more frame.
        StartCoroutine(ChangePosition());
        yield return 0;
    }
    
    #endregion //Privates
}
