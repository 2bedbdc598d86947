/*
 * Controls a UI dialog. Awake hides all three button groups and caches the RectTransform.
 * InitDialog then resets the layout, sets the message, shows the group that matches the type and
 * wires its buttons. CloseDialog plays a click sound and destroys the dialog after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI 对话框
/// </summary>
public class KMDialog : MonoBehaviour
{
    public EKMDialogType dialogType;

    public Text lblMessage;

    public Button btnClose;

    public Button btnOK_OK;
    public Button btnOKCancel_OK;

    public GameObject groupOK;
    public GameObject groupOKCancel;
    public GameObject groupConnecting;

    private RectTransform mRectTransform;

	// Use this for initialization
	void Awake () {
        groupOK.SetActive(false);
        groupOKCancel.SetActive(false);
        groupConnecting.SetActive(false);

        mRectTransform = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 初始化对话框
    /// </summary>
    /// <param name="dialog_type"></param>
    /// <param name="txt_msg"></param>
    /// <param name="ok_callback"></param>
    public void InitDialog(EKMDialogType dialog_type, string txt_msg, UnityAction ok_callback = null)
    {
        // Zeroing both offsets sizes the rect to its anchors, and the anchored position is reset
        // to the anchor point.
        mRectTransform.offsetMin = new Vector2(0, 0);
        mRectTransform.offsetMax = new Vector2(0, 0);
        mRectTransform.anchoredPosition = new Vector2(0, 0);

        lblMessage.text = txt_msg;

        switch (dialog_type)
        {
            case EKMDialogType.OK:
                groupOK.SetActive(true);
                Debug.Log("Show Dialog OK.");

                // Listeners fire in the order they were added, so the callback runs before
                // CloseDialog on the OK button; the close button gets only the callback, not
                // CloseDialog.
                if (ok_callback != null)
                {
                    btnOK_OK.onClick.AddListener(ok_callback);
                    btnClose.onClick.AddListener(ok_callback);
                }
                btnOK_OK.onClick.AddListener(CloseDialog);
                break;

            case EKMDialogType.OKCancel:
                groupOKCancel.SetActive(true);
                Debug.Log("Dialog OKCancel. -------------");

                // Only the OK button of this group is wired here.
                if (ok_callback != null)
                {
                    btnOKCancel_OK.onClick.AddListener(ok_callback);
                }
                btnOKCancel_OK.onClick.AddListener(CloseDialog);

                break;

            // No listeners are added for this type, so nothing in this class closes it.
            case EKMDialogType.Connecting:
                groupConnecting.SetActive(true);
                break;

            // Any other type shows no group and leaves only the message text.
            default:
                break;
        }
    }

    public void CloseDialog()
    {
        PlayClickSound();
        // The whole dialog object is destroyed after 0.1 s rather than just being hidden.
        Destroy(this.gameObject, 0.1f);
    }

    public void PlayClickSound()
    {
        SoundController.Instance.PlaySound(ESoundFX.sound_click, false);
    }
}
