using UnityEngine;

/// <summary>
/// The tutorial notices, one for each control the tutorial points at.
/// </summary>
public enum ETutorialNotice
{
    TouchPadMove = 0,
    TouchPadJump = 1,
    BtnTimeSlow = 2,
    BtnTimeSpeedForward = 3
}
