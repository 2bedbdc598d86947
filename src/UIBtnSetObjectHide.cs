/*
 * On click, plays the button sound, hides the target object and resumes all game time through
 * GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBtnSetObjectHide : MonoBehaviour {

    public GameObject target;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { BtnOnClick(); });
    }

    void BtnOnClick()
    {
        SoundController.Instance.PlaySoundUIButtonClick();
        target.SetActive(false);
        GameController.Instance.ResumeAllTime();
    }
}
