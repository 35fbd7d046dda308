using System;
using UnityEngine;

/// <summary>
/// A thing the player can pick up; mTrigger is shown when it is picked up.
/// </summary>
[Serializable]
public class Item : MonoBehaviour {
	public ItemType mType;
	public GameObject mTrigger = null;

	// Names for "You picked up a ____.", indexed by ItemType.
	private static string[] gTypeStrings = { "secret", "health pack", "heater component", "key", "damage boost" };

	public static string GetTypeString(int type) {
		return gTypeStrings[type];
	}
}
