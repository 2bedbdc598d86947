using UnityEngine;

/// <summary>
/// Kind of time zone a drag button places: speedMin slows time, speedMax speeds it up.
/// </summary>
public enum ETimeAreaClockType
{
    speedMin = 0,
    speedMax = 1
}
