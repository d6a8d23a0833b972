/*
 * Faces the main camera on Awake, edit mode included, and each frame while shouldUpdate is true.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateToPlayer : MonoBehaviour {

	public bool shouldUpdate = false;

	void Awake () {
		transform.LookAt (Camera.main.transform.position);
	}
	
	void Update () {
		if (shouldUpdate)
			transform.LookAt (Camera.main.transform.position);
	}
}
