/*
 * Restores the rotation saved in Awake on every frame, after other updates.
 */
using UnityEngine;

public class nonRuotare : MonoBehaviour {

	private Quaternion rotation;
	void Awake () {
		rotation = transform.rotation;
	}

	void LateUpdate () {
		transform.rotation = rotation;
	}
}
