/*
 * Declares an empty component; adding it adds no behaviour.
 */
using UnityEngine;

public class FXObjTimeControl : MonoBehaviour {
}
