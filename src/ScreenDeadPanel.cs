/*
 * Holds the four text fields that ScreenDead fills when showing a death.
 */
using UnityEngine;

public class ScreenDeadPanel : MonoBehaviour {
	public TextMesh textBornDate;
	public TextMesh textDeadDate;
	public TextMesh textDeathBy;
    public TextMesh textLocation;
	
	private void Start () {
	}
	
	private void Update () {
	}
}
