/*
 * Creates a tutorial notice, plus an optional tap or drag finger, as children the first time it is
 * shown, placing the notice 5 units above centre. SetNoticeOn works once per component, and
 * SetNoticeOff hides both the notice and the finger.
 */
using UnityEngine;
using com.syderex.utils;

public enum ENoticeFingerType
{
	None = 0,
	FingerTap = 1,
	FingerDrag = 2
}


public class UINoticeObj : MonoBehaviour {
	
	public ENoticeFingerType noticeFingerType = ENoticeFingerType.None;
	
	private GameObject noticeObj;
	
	private GameObject fingerObj;
	
	private bool mHasShowed = false;
	
	public void SetNoticeOn(){
		// mHasShowed is never cleared, so calling SetNoticeOn after SetNoticeOff does not show the
		// notice again.
		if(mHasShowed){
			return;
		}
		if(noticeObj == null){
			// create notice
			noticeObj = KMTools.AddChild(gameObject, GameUIController.Instance.uiTutNoticeFXPrefab);
			noticeObj.transform.parent = transform;
			noticeObj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero + new Vector2(0, 5f);
			
			// create finger
			if(noticeFingerType == ENoticeFingerType.FingerTap){
				fingerObj = KMTools.AddChild(gameObject, GameUIController.Instance.uiTutFingerTapPrefab);
			}else if(noticeFingerType == ENoticeFingerType.FingerDrag){
				fingerObj = KMTools.AddChild(gameObject, GameUIController.Instance.uiTutFingerDragPrefab);
			}
		}
		
		// Only the notice is activated here; the finger keeps whatever active state it has.
		noticeObj.gameObject.SetActive(true);
		
		mHasShowed = true;
	}
	
	public void SetNoticeOff(){
		if(noticeObj != null)noticeObj.gameObject.SetActive(false);
		if(fingerObj != null)fingerObj.gameObject.SetActive(false);
	}
}
