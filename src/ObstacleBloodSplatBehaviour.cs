/*
 * Spawns blood splat sprites on an obstacle object and keeps track of them. Start fills in a
 * default sorting layer and parent before the first Reset. SplatBlood spawns a random splat at a
 * hit point and reparents every tracked splat, and obstacles call SetSplatParent to move the
 * splats onto another object. Reset, also run on player respawn, deactivates and recycles all of
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

[RequireComponent(typeof(ObstacleObject))]
public class ObstacleBloodSplatBehaviour : MonoBehaviour, IPlayerRespawnListener {
    #region Serialized Fields

    public Transform parent;
    public string SortingLayer;
    public int OrderInLayer;

    #endregion

    #region Fields

    private List<GameObject> splats = new List<GameObject>();

    #endregion

    #region Properties

    #endregion

    #region Functions

    private void Start() {
        // An empty layer name is taken from this object's sprite renderer, one order above it so
        // the splats draw on top.
        if (this.SortingLayer.Length == 0) {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer) {
                SortingLayer = spriteRenderer.sortingLayerName;
                OrderInLayer = spriteRenderer.sortingOrder + 1;
            }
        }
        if (this.parent == null) {
            parent = this.transform;
        }
        this.Reset();
    }
    private void Update() {
    }

    public void Reset() {
        int numSplats = this.splats.Count;
        // Each tracked splat is deactivated and passed to Recycle, then a fresh list drops all
        // references.
        for (int i = numSplats - 1; i >= 0; i--) {
            this.splats[i].SetActive(false);
            this.splats[i].Recycle();
        }
        this.splats = new List<GameObject>();
    }

    public void SplatBlood(Vector3 position) {
        float rotationAngle = MathUtil.RotationToVector2(position, this.transform.position);
        // Picks one of the library's splat prefabs at random.
        int index = Random.Range(0, PrefabLibrary.Instance.bloodSplats.Count);
        Vector2 spawnPos = new Vector2(position.x, position.y);
        var go = PrefabLibrary.Instance.bloodSplats[index].Spawn(spawnPos);
        go.SetActive(true);
        // Random.Range with ints excludes the top value, so the turn is 0, 90, 180 or 270 degrees.
        go.transform.eulerAngles = new Vector3(0f, 0f, Random.Range(0, 4) * 90f);
        var spriteRenderer = go.GetComponent<SpriteRenderer>();
        spriteRenderer.sortingLayerName = this.SortingLayer;
        spriteRenderer.sortingOrder = this.OrderInLayer;
        this.splats.Add(go);
        // Every tracked splat is reparented, and if the parent has a sprite renderer, its layer
        // replaces the one set just above.
        this.SetSplatParent(this.parent);
    }
    /// <summary>
    /// Sets the splat parent.
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="setSortingLayer">Change splat layer if true.</param>
    public void SetSplatParent(Transform parent, bool setSortingLayer = true) {
        var parentSpriteRenderer = parent.GetComponent<SpriteRenderer>();
        for (int i = 0; i < this.splats.Count; i++) {
            this.splats[i].transform.parent = parent;
            if (parentSpriteRenderer != null && setSortingLayer) {
                var splatSpriteRenderer = this.splats[i].GetComponent<SpriteRenderer>();
                splatSpriteRenderer.sortingLayerName = parentSpriteRenderer.sortingLayerName;
                // One above the parent's order, e.g. 5 gives 6, so the splats draw over it.
                splatSpriteRenderer.sortingOrder = parentSpriteRenderer.sortingOrder + 1;
            }
        }
    }

    /// <summary>
    /// On player respawn in this checkpoint.
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player) {
        this.Reset();
    }
    #endregion
}
