/*
 * Places this object at the tower's position as projected to the screen by the main camera, on
 * enable and every Update.
 */
using UnityEngine;

public class TowerMenuPosition : MonoBehaviour {
// class values
	private bool fixedUpdate;									// Apply in "FixedUpdate"
	private bool update = true;									// Apply in "Update"
	public GameObject tower;

	void OnEnable () {
		Place();
	}
	void Update () {
		if (update) Place();
	}
	void FixedUpdate () {
		if (fixedUpdate) Place();
	}
	
	void Place () {
		transform.position = Camera.main.WorldToScreenPoint(tower.transform.position);
	}
}
