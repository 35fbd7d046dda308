/*
 * Tags creature kinds; TextLetter marks itself Ty_TextLetter in Start.
 */
using System;

[Serializable]
public enum CreatureType {
    Ty_None,
    Ty_TextLetter,
    Ty_Player,
}
