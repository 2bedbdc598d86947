/*
 * Lets the player drag an area clock from a UI button into the level. Beginning a drag saves the
 * root clock's scale, freezes Unity time and three Chronos clocks, and spawns the prefab under the
 * pointer. Each drag step moves it and passes an overlap result to its effect script. Ending the
 * drag destroys it if the effect script reports an overlap, restores time and plays a sound. The
 * three handlers share mCurAreaObj, mFxAreaClockScp and mPreTimeScale, so OnDrag and OnEndDrag
 * rely on OnBeginDrag having run first.
 */
using Chronos;
using UnityEngine;
using UnityEngine.EventSystems;
using com.syderex.utils;


public class UIBtnDragAreaClock : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public ETimeAreaClockType areaClockType = ETimeAreaClockType.speedMin;
    public GameObject areaClockPrefab;

    public Camera curUICamera;
    public Canvas curUICanvas;

    GameObject mCurAreaObj;
    FXAreaClock mFxAreaClockScp;
    float mPreTimeScale;

	/// <summary>
	/// Radius of the overlap sphere that ApplyCollisionCheck tests around the dragged clock.
	/// </summary>
	float mAreaClockRadius = 1.7f;
	
    private const string STR_AREA_CLOCK_TAG = "AreaClock";

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag");

        // Read from timeScale rather than localTimeScale, then written back to the local scale of
        // both the root and in-time clocks when the drag ends.
        mPreTimeScale = GameController.Instance.clockRoot.timeScale;

        Time.timeScale = 0;
        GameController.Instance.clockRoot.localTimeScale = 0;
        GameController.Instance.clockInTime.localTimeScale = 0;
        GameController.Instance.clockOutOfTime.localTimeScale = 0;
        mCurAreaObj = (GameObject)Instantiate(areaClockPrefab, transform.position, Quaternion.identity);
        mCurAreaObj.transform.position = GetObjWorldPosition(eventData.position);
        mFxAreaClockScp = mCurAreaObj.GetComponent<FXAreaClock>();

        // update effect
        if (areaClockType == ETimeAreaClockType.speedMin)
        {
            GameUIController.Instance.UpdateBtnEffects(true, GameUIController.Instance.btnTimeSlow);
        }
        else
        {
            GameUIController.Instance.UpdateBtnEffects(true, GameUIController.Instance.btnTimeSpeedForward);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("OnDrag");
        mCurAreaObj.transform.position = GetObjWorldPosition(eventData.position);

        // == Collision Check
        ApplyCollisionCheck();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag");
        // The drop decision reads the effect script's own flag, not the value ApplyCollisionCheck
        // computed.
        bool isCanNotDrop = mFxAreaClockScp.isHitOtherAreaClock;
        if (isCanNotDrop)
        {
            // can't drop, then remove
            Destroy(mCurAreaObj);
        }


        // Unity time resumes at 1 whatever it was before the drag.
        Time.timeScale = 1;
        GameController.Instance.clockRoot.localTimeScale = mPreTimeScale;
        GameController.Instance.clockInTime.localTimeScale = mPreTimeScale;
        // The out-of-time clock is restored to 1, not to the saved scale.
        GameController.Instance.clockOutOfTime.localTimeScale = 1;

        // sound and
        if (areaClockType == ETimeAreaClockType.speedMin)
        {
            // The placement sound plays only when the clock was kept; the button effect is cleared
            // either way.
            if (!mFxAreaClockScp.isHitOtherAreaClock) SoundController.Instance.PlaySound(ESoundFX.sound_timeslowdown);
            GameUIController.Instance.UpdateBtnEffects(false, GameUIController.Instance.btnTimeSlow);
        }
        else
        {
            if (!mFxAreaClockScp.isHitOtherAreaClock) SoundController.Instance.PlaySound(ESoundFX.sound_timespeedup);
            GameUIController.Instance.UpdateBtnEffects(false, GameUIController.Instance.btnTimeSpeedForward);
        }

    }

    Vector3 GetObjWorldPosition(Vector3 input_pos)
    {
        Vector3 resultPos = Vector3.zero;
        Vector2 anchoredPos = Vector2.zero;

        // Overlay canvases convert through the camera directly; camera-space canvases project onto
        // the canvas plane and then shift by the main camera's position. Any other render mode
        // leaves the point at zero before scaling.
        if (curUICanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            resultPos = curUICamera.ScreenToWorldPoint(input_pos);
        }
        else if (curUICanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(curUICanvas.transform as RectTransform, input_pos, curUICamera, out resultPos);


            resultPos += Camera.main.transform.position; // fix for multi actual screen 20140217

        }

        // The point is divided by the multi-screen scale and flattened onto z = 0.
        resultPos /= KMTools.GetMultiScreenScale();
        resultPos.z = 0;

        return resultPos;
    }

    void ApplyCollisionCheck()
    {
        // Any collider tagged AreaClock within 1.7 units, other than the dragged object itself,
        // counts as a hit.
        Collider[] cols = Physics.OverlapSphere(mCurAreaObj.transform.position, mAreaClockRadius);
        bool isHit = false;
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].CompareTag(STR_AREA_CLOCK_TAG) && cols[i].gameObject != mCurAreaObj)
            {
                isHit = true;
            }
        }

        mFxAreaClockScp.UpdateMainMat(isHit);

    }
}
