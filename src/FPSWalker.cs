using System;
using UnityEngine;

/// <summary>
/// Walks the player along the way it faces while the player can move, and can take the last move
/// back.
/// </summary>
[Serializable]
public class FPSWalker : MonoBehaviour {
	public float mSpeed = 6.0f;

	private Vector3 mLastMove = Vector3.zero;

	public void FixedUpdate() {
		if(!((Player)GetComponent(typeof(Player))).CanMove()) return;
		var direction = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
		direction.y = 0;
		// A frame without input keeps the last real move, so Reverse can still take it back.
		if(direction.sqrMagnitude == 0) return;
		mLastMove = direction.normalized * mSpeed * Time.deltaTime;
		transform.position += mLastMove;
	}

	/// <summary>
	/// Takes the last move back, as when the player flees the fight it walked into.
	/// </summary>
	public void Reverse() {
		transform.position -= mLastMove;
		mLastMove = Vector3.zero;
	}
}
