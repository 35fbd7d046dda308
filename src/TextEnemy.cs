/*
 * Splits mTextComponent into one TextLetter child per character, laid out along the parent's local
 * negative x axis, and tracks them as one enemy. Update builds the letters once, Reset rebuilds
 * them and AllDead checks them all.
 */
using System;
using UnityEngine;

[Serializable]
public class TextEnemy : MonoBehaviour {
	public string mTextComponent;
	public string mAttackGained = string.Empty;
	public AttackSet mAttacks;

	private UnityScript.Lang.Array mLetters = new UnityScript.Lang.Array ();
	private bool mActive = false;
	private bool mLetterized = false;
	private Vector3 mCentre;



	public Vector3 GetCentre() {
		return mCentre;
	}

	public UnityScript.Lang.Array GetLetters() {
		return mLetters;
	}

	public void Letterize() {
		mLetterized = true;
		var offset = 0.0f;
		foreach(var c in mTextComponent) {

			var tmpObj = new GameObject();
			tmpObj.AddComponent(typeof(TextLetter));
			var letter = (TextLetter)tmpObj.GetComponent(typeof(TextLetter));
			letter.SetLetter(c);

			tmpObj.transform.position = transform.position;
			// Each letter sits at the sum of earlier widths: 0.24-wide letters land at 0, -0.24,
			// -0.48.
			tmpObj.transform.position += transform.rotation * new Vector3(offset*-1, 0, 0);
			tmpObj.transform.rotation = transform.rotation;
			tmpObj.transform.parent = transform;
			offset += letter.width;

			tmpObj.layer = gameObject.layer;

			mLetters.Add(letter);
		}

		// Midpoint of the word: three 0.24-wide letters give offset 0.72 and a centre 0.36 back.
		mCentre = transform.position + transform.rotation * new Vector3(offset*-1/2.0f, 0, 0);
	}
	
	public void FixedUpdate () {

	}

	public void Update() {
		if(!mLetterized) Letterize();
	}

	public void Reset() {
		foreach(TextLetter l in mLetters) {
			Destroy(l.gameObject);
		}
		mLetters.Clear();
		Letterize();
	}

	public bool AllDead() {
		foreach(TextLetter l in mLetters) {
			// An empty list counts as all dead, and letters with no mesh start dead.
			if(!l.mDead) return false;
		}
		return true;
	}
}
