using System;
using UnityEngine;

/// <summary>
/// Turns the player's view with the mouse while the player can move.
/// </summary>
[Serializable]
public class KeyCamera : MonoBehaviour {
	public float mSensitivity = 3.0f;
	public float mMaxPitch = 80.0f;

	private float mYaw = 0;
	private float mPitch = 0;

	public void Update() {
		if(!((Player)GetComponent(typeof(Player))).CanMove()) return;
		mYaw += Input.GetAxis("Mouse X") * mSensitivity;
		mPitch = Mathf.Clamp(mPitch - Input.GetAxis("Mouse Y") * mSensitivity, -mMaxPitch, mMaxPitch);
		Turn();
	}

	/// <summary>
	/// Turns the player to face the given point.
	/// </summary>
	public void PointAt(Vector3 target) {
		var direction = target - transform.position;
		mYaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		mPitch = Mathf.Atan2(-direction.y, Mathf.Sqrt(direction.x*direction.x + direction.z*direction.z)) * Mathf.Rad2Deg;
		Turn();
	}

	private void Turn() {
		transform.rotation = Quaternion.AngleAxis(mYaw, Vector3.up) * Quaternion.AngleAxis(mPitch, Vector3.right);
	}
}
