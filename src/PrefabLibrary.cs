using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

/// <summary>
/// One shared instance holding effect prefab references assigned in the Inspector.
/// </summary>
public class PrefabLibrary : PersistentSingleton<PrefabLibrary> {

	public List<GameObject> bloodSplats;

	public GameObject checkPointEffect;
	public GameObject bossWinEffect;
	public GameObject confusedEffect;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
