using UnityEngine;
using MoreMountains.Tools;

/// <summary>
/// Base for footprint effects; Destroy returns the object to the pool instead of destroying it.
/// </summary>
public class FootStepEffect : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    protected void Destroy() {
        this.gameObject.Recycle();
    }
}
