/*
 * At start, registers this game object as the root canvas in two shared holders.
 */
using UnityEngine;

public class KMUICanvasRoot : MonoBehaviour {


	void Start () {
		com.syderex.utils.KM3rdSDKManager.Instance.rootCanvasObj = this.gameObject;
        GlobalManager.KM_UIRoot = this.gameObject;
	}
	
}
