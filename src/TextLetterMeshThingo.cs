/*
 * Publishes inspector-set glyph meshes and materials through static fields so TextLetter.SetLetter
 * can look them up by character; Start must run before letters are built, or every lookup returns
 * null.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LetterMeshInfo {
    public string c;
    public Mesh mesh;
    public float width = 1.0f;
    public float top = 0.6f;
    public float bottom = 0.0f;
}

[Serializable]
public class TextLetterMeshThingo : MonoBehaviour {

	public LetterMeshInfo[] mMeshes;
	public Material mMaterial;
	public PhysicMaterial mPhysicMaterial;

	public static Material gMaterial;
	public static PhysicMaterial gPhysicMaterial;
	public static Hashtable gMeshes = new Hashtable();

	public void Start() {
		for(var i = 0; i < mMeshes.Length; i++) {

			// Keys on the first character of c; a later entry for the same character replaces an
			// earlier one.
			var c = mMeshes[i].c[0];
			gMeshes[c] = mMeshes[i];
		}

		gMaterial = mMaterial;
		gPhysicMaterial = mPhysicMaterial;
	}

	public void Update() {

	}

	public static LetterMeshInfo GetMeshInfo(char c) {
		LetterMeshInfo result = null;
		if(gMeshes.Contains(c)) result = (LetterMeshInfo)gMeshes[c];
		return result;
	}
}
