/*
 * Lists item kinds; the trailing count equals five, the number above it.
 */
using System;

[Serializable]
public enum ItemType {
    secret,
    health,
    heaterComponent,
    key,
    damageBoost,
    count,
}
