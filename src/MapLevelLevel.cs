using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map node with its highlight and the waypoints the marker follows from this level to the next.
/// </summary>
public class MapLevelLevel : MonoBehaviour
{

    public GameObject highlight;
    public List<Transform> path;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
