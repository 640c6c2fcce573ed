/*
 * One page of a tabbed screen, paired with the tab that shows its name. It hides itself in Awake,
 * so panels begin inactive until the parent calls Show. isShown tracks the same state as the
 * GameObject's active flag.
 */
using UnityEngine;

public class RIPGUITabsPanel : MonoBehaviour
{

    /// <summary>
    /// This hides the inherited object name, so the tab label comes from this field and not from
    /// the GameObject's name.
    /// </summary>
    public new string name;

    /// <summary>
    /// Starts true, but Awake calls Hide at once, so it reads false once Awake has run.
    /// </summary>
    private bool _isShown = true;
    public bool isShown { get { return _isShown; } }

    public GameObject tab;
    public TextMesh tabText;

    void Awake()
    {

        Hide();
    }

    virtual public void Start()
    {
        tabText.text = name;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Show()
    {

        _isShown = true;
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        _isShown = false;
    }
}
