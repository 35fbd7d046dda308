using System;

/// <summary>
/// A creature's four attack names; "" marks an empty slot.
/// </summary>
[Serializable]
public class AttackSet {
	public string[] attack = { "", "", "", "" };
}
