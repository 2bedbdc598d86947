using UnityEngine;

/// <summary>
/// Time state of a time-controlled object.
/// </summary>
public enum ETimeStatus
{
    Normal = 0
}
