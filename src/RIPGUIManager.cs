/*
 * Spawns one instance of each UI screen prefab when the object wakes and keeps it in a public
 * field so other code can show or hide it; the manager itself is reached through a cached static
 * lookup. Every screen starts hidden except the growl screen, which is left as spawned, and the
 * in-game GUI, which is shown.
 */
using UnityEngine;

public class RIPGUIManager: MonoBehaviour {

  protected static RIPGUIManager _instance;
  public RIPGUIGame RIPGUIGamePrefab;
  public ScreenPause screenPausePrefab;
  public ScreenDead screenDeadPrefab;
  public ScreenData screenDataPrefab;
  public ScreenGrowl screenGrowlPrefab;
  public ScreenSelectLevel screenSelectLevelPrefab;
  [HideInInspector] public ScreenDead screenDead;
  [HideInInspector] public ScreenPause screenPause;
  [HideInInspector] public ScreenData screenData;
  [HideInInspector] public ScreenGrowl screenGrowl;
  [HideInInspector] public RIPGUIGame GUI;
  [HideInInspector] public ScreenSelectLevel screenSelectLevel;

  public static RIPGUIManager Instance {
    get {
      // The scene is searched only while no instance is cached, so later calls return the stored
      // reference.
      if (_instance == null)
        _instance = GameObject.FindObjectOfType<RIPGUIManager>();
      return _instance;
    }
  }

  private Camera RIPCamera;
  private Camera camera;

  private void Awake() {
    // Spawning in Awake fills these fields before any Start method runs.
    screenDead = screenDeadPrefab.Spawn(transform, new Vector3(0, 0, 10));
    screenDead.Hide();
    screenPause = screenPausePrefab.Spawn(transform, new Vector3(0, 0, 10));
    screenPause.Hide();
    screenData = screenDataPrefab.Spawn(transform, new Vector3(0, 0, 10));
    screenData.Hide();
    screenGrowl = screenGrowlPrefab.Spawn(transform, new Vector3(0, 0, 10));
    screenSelectLevel = screenSelectLevelPrefab.Spawn(transform, new Vector3(0, 0, 10));
    screenSelectLevel.Hide();
    GUI = RIPGUIGamePrefab.Spawn(transform, new Vector3(0, 0, 10));
    GUI.Show();
  }

  private void Start() {
    // Finds the camera tagged MainCamera, then the first Camera on this object or its children.
    RIPCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    camera = GetComponentInChildren<Camera>();
  }

  private void Update() {
  }
}
