/*
 * A single-character creature: SetLetter gives it the glyph mesh, a fitted box collider and height
 * bounds, and damage or healing tilts it about its mid-height so its lean shows its health. On
 * death it gets a Rigidbody and is flung upward spinning.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class TextLetter : RPGCreature {
	public char mLetter;
	public float width = 0.24f;
	public float top = 1.0f;
	public float bottom = 0.0f;

	public override void Update() {

	}

	public void Start() {
		mType = CreatureType.Ty_TextLetter;
	}

	public void SetLetter(char letter) {
		mLetter = letter;

		gameObject.AddComponent(typeof(MeshFilter));
		var meshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));

		var info = TextLetterMeshThingo.GetMeshInfo(letter);
		if(info != null) {
			meshFilter.sharedMesh = info.mesh;

			gameObject.AddComponent(typeof(MeshRenderer));
			renderer.material = TextLetterMeshThingo.gMaterial;

			var boxCol = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
			var dist = info.top - info.bottom;
			var center = boxCol.center;
			// Letters extend along negative x from their origin, so the box is centred half a
			// width back.
			center.x = info.width*-1/2.0f;
			center.y = dist/2.0f + info.bottom;
			boxCol.center = center;
			var size = boxCol.size;
			size.x = info.width;
			size.y = dist;
			size.z = 0.5f;
			boxCol.size = size;
			boxCol.material = TextLetterMeshThingo.gPhysicMaterial;

			width = info.width;
			top = info.top;
			bottom = info.bottom;
		} else {
			// Characters with no mesh entry start dead, so they never hold up AllDead.
			mDead = true;
			mHealth = -99;
		}
	}

	public override bool Damage(int damage) {
		var ret = true;
		if(mHealth > 0) {
			// Capitals take a third, rounded down by integer division: 10 becomes 3.
			if(IsCapital(mLetter)) damage /= 3;
			// Each point tips the letter 1.8 degrees back about its local x axis through
			// mid-height, so losing 100 points turns it 180 degrees.
			transform.RotateAround(transform.TransformPoint(new Vector3(0, (top+bottom)/2.0f, 0)), transform.TransformDirection(Vector3.right), damage*1.8f*-1);
			ret = base.Damage(damage);
			if(mHealth <= 0) Die();
		}
		return ret;
	}

	public override bool Heal(int h) {
		if(IsCapital(mLetter)) h /= 3;
		var startHealth = mHealth;
		if(mHealth >= 100) return false;
		mHealth += h;
		if(mHealth > 100) mHealth = 100;
		var change = mHealth-startHealth;
		// Tilts forward by the points actually gained after the cap at 100.
		transform.RotateAround(transform.TransformPoint(new Vector3(0, (top+bottom)/2.0f, 0)), transform.TransformDirection(Vector3.right), change*1.8f);
		return true;
	}

	public override void Die() {
		base.Die();
		if(gameObject.rigidbody == null)
			gameObject.AddComponent("Rigidbody");

		rigidbody.AddTorque(Random.onUnitSphere*100.0f*Random.value,ForceMode.VelocityChange);
		var direction = Random.onUnitSphere*5.0f*(Random.value+1.0f);
		// Forcing y positive always throws the letter upward, at speed 5 to 10.
		direction.y = Mathf.Abs(direction.y);
		rigidbody.AddForce(direction,ForceMode.VelocityChange);
	}

	public static bool IsCapital(char letter) {
		if(letter >= 'A' && letter <= 'Z') return true;
		return false;
	}
}
