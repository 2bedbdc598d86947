/*
 * Shows a tutorial dialog whose close button appears only after closeButtonDelay seconds; closing
 * plays the click sound, hides the dialog and resumes game time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITutorialController : MonoBehaviour
{
    public GameObject tutDialog;
    public Button btnClose;

    public float closeButtonDelay = 2f;

    private void Awake()
    {
        btnClose.onClick.AddListener(() => { BtnCloseDialogClick(); });
        // Hidden in Awake so the button is not visible before Start's wait finishes.
        btnClose.gameObject.SetActive(false);

    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(closeButtonDelay);
        btnClose.gameObject.SetActive(true);
    }



    void BtnCloseDialogClick()
    {
        SoundController.Instance.PlaySoundUIButtonClick();
        tutDialog.SetActive(false);
        GameController.Instance.ResumeAllTime();
    }
}
