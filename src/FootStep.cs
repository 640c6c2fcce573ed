using UnityEngine;

/// <summary>
/// A ground kind assigned in the Inspector: the footprint effect prefab (FootStepSand, FootStepWater,
/// FootStepDesert) that Timmy leaves while walking on it; plain ground has none.
/// </summary>
public class FootStep : MonoBehaviour {

	public GameObject effectPrefab;
}
