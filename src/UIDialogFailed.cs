/*
 * Hides the failure dialog's buttons on wake and, each time it is enabled, reveals the first two
 * after 0.6 seconds.
 */
using UnityEngine;
using System.Collections;

public class UIDialogFailed : MonoBehaviour
{
    public GameObject[] dialogButtons;

    // dialog base awaken
    public void Awake()
    {
        foreach (GameObject dialogBtnItem in dialogButtons)
        {
            dialogBtnItem.SetActive(false);
        }
    }

    public void OnEnable()
    {
        StartCoroutine(WaitAndShowButtons());
    }

    IEnumerator WaitAndShowButtons()
    {
        yield return new WaitForSeconds(0.6f);

        // dialogButtons needs at least two entries; only the first two are revealed.
        dialogButtons[0].SetActive(true);
        dialogButtons[1].SetActive(true);
    }

}
