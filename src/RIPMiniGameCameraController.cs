/*
 * Camera controller whose Start only defers to the base class.
 */
using UnityEngine;

public class RIPMiniGameCameraController : RIPCameraController {

    protected override void Start()
    {
        base.Start();
    }
}
