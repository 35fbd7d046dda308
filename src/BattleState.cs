/*
 * Enumerates battle states; serializable so Unity can store a chosen value.
 */
using System;

[Serializable]
public enum BattleState {
    BS_MAIN,
    BS_ATTACKMENU,
    BS_ITEMMENU,
    BS_WATCH,
}
