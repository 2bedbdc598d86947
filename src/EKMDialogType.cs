/*
 * Names the dialog kinds a popup can take, as fixed integer values.
 */
using UnityEngine;

public enum EKMDialogType
{
    OK = 0,
    OKCancel = 1,
    Connecting = 2
}
