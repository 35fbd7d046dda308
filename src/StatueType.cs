/*
 * Lists statue kinds; @lock lets the C# keyword lock be a name.
 */
using System;

[Serializable]
public enum StatueType {
	health,
	lightSwitch,
	heater,
	@lock,
}
