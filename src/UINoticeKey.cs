/*
 * Toggles a notice object that starts hidden; only turning it off checks for a missing object.
 */
using UnityEngine;

public class UINoticeKey : MonoBehaviour {

	public GameObject noticeObj;
	
	public void Start(){
		SetNoticeOff();
	}
	
	public void SetNoticeOn(){
		noticeObj.gameObject.SetActive(true);
	}
	
	public void SetNoticeOff(){
		if(noticeObj != null)noticeObj.gameObject.SetActive(false);
	}
}
