using MoreMountains.CorgiEngine;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class RIPPlayerBounds : PlayerBounds
{
    public RIPPlayerBounds()
    {
    }

    public override void Start()
    {
        base.Start();
        // The level manager must be a RIPLevelManager with a BoxCollider2D on its levelBounds, or
        // this cast or lookup fails.
        _bounds = ((RIPLevelManager)LevelManager.Instance).levelBounds.GetComponent<BoxCollider2D>();        
    }

    public override void Update()
    {
        base.Update();
    }
    
    /// <summary>
    /// Switches the player bounds to the given level limits.
    /// </summary>
    /// <param name='newLevelBound'>
    /// New level bound.
    /// </param>
    public void ChangeLevelBounds(LevelLimits newLevelBound)
    {
        this._bounds = newLevelBound.GetComponent<BoxCollider2D>();
        // Applies the new limits at once instead of waiting for the next frame's Update.
        base.Update();
    }
}
