/*
 * In Awake, applies the sortingLayer name and orderInLayer value to this object's trail, particle
 * and mesh renderers, skipping any kind not present, so they draw in the chosen 2D order.
 */
using UnityEngine;

public class SortingLayerHelper : MonoBehaviour {
	/// <summary>
	/// Set in the inspector; the values are copied once in Awake, so later changes have no effect.
	/// </summary>
	public string sortingLayer;
	public int orderInLayer;
	
	// Use this for initialization
	void Awake () {
		if (GetComponent<TrailRenderer> () != null) {
			GetComponent<TrailRenderer> ().sortingLayerName = sortingLayer;
			GetComponent<TrailRenderer> ().sortingOrder = orderInLayer;
		}
		if (GetComponent<ParticleRenderer> () != null) {
			GetComponent<ParticleRenderer> ().sortingLayerName = sortingLayer;
			GetComponent<ParticleRenderer> ().sortingOrder = orderInLayer;
		}
		if(GetComponent<ParticleSystem>() != null )
		{
		}
		if (GetComponent<MeshRenderer> () != null) {
			GetComponent<MeshRenderer> ().sortingLayerName = sortingLayer;
			GetComponent<MeshRenderer> ().sortingOrder = orderInLayer;
		}
	}
	
	void Start () {
	
	}

	void Update()
	{
	
	}
}
