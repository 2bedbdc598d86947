/*
 * Turns touch-pad button events into GameController input each frame. The Down and Up handlers
 * only set flags. Update writes curDirection (-1 left, 1 right, with left winning when both are
 * held) and a one-frame jump pulse in curPlayerJump. Instance finds the controller in the scene on
 * first use and logs an error if there is none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITouchPadController : MonoBehaviour
{
    private bool isBtnLeftDown;
    private bool isBtnRightDown;
    private bool isBtnJumpDown;

    private bool mReadyToJump = true;

    private static UITouchPadController instance;
    public static UITouchPadController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (UITouchPadController)FindObjectOfType(typeof(UITouchPadController));
            }

            if (!instance)
            {
                Debug.LogError("UITouchPadController could not find itself!");
            }

            return instance;
        }
    }

    public void OnTouchPadLeftDown()
    {
        isBtnLeftDown = true;
    }
    public void OnTouchPadLeftUp()
    {
        isBtnLeftDown = false;
    }

    public void OnTouchPadRightDown()
    {
        isBtnRightDown = true;
    }
    public void OnTouchPadRightUp()
    {
        isBtnRightDown = false;
    }

    public void OnTouchPadJumpDown()
    {
        isBtnJumpDown = true;


    }
    public void OnTouchPadJumpUp()
    {
        isBtnJumpDown = false;
        mReadyToJump = true;
    }

    private void Update()
    {
        // move
        if (isBtnLeftDown)
        {

            GameController.Instance.curDirection = -1;
        }
        else if (isBtnRightDown)
        {

            GameController.Instance.curDirection = 1;
        }
        // When mouse button 0 is not held, every press is dropped and direction resets to 0; while
        // it is held with neither pad flag set, direction keeps its last value.
        if (Input.GetMouseButton(0) == false)
        {
            isBtnLeftDown = false;
            isBtnRightDown = false;
            mReadyToJump = true;
            GameController.Instance.curDirection = 0;
        }

        // 20140326 fix mobile can't jump up if screen resolution too small
        if (mReadyToJump && isBtnJumpDown)
        {
            // Jump is 1 for a single frame per press; mReadyToJump stays false until JumpUp or a
            // release re-arms it.
            GameController.Instance.curPlayerJump = 1;
            mReadyToJump = false;
        }
        else
        {
            GameController.Instance.curPlayerJump = 0;
        }
    }
}
