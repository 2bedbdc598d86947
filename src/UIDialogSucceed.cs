/*
 * Animates the success dialog. Stars and buttons are hidden on wake; each enable then starts a
 * coroutine that reveals one star per earned star with growing pauses, followed by the three
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class UIDialogSucceed : MonoBehaviour
{
    public GameObject[] succeedStars;
    public GameObject[] dialogButtons;


    // dialog base awaken
    public void Awake()
    {
        foreach (GameObject starItem in succeedStars)
        {
            starItem.SetActive(false);
        }

        foreach (GameObject dialogBtnItem in dialogButtons)
        {
            dialogBtnItem.SetActive(false);
        }
    }

    public void OnEnable()
    {
        StartCoroutine(WaitAndShowStarsSucc());
    }

    IEnumerator WaitAndShowStarsSucc()
    {
        
        // The waits add up: with 3 stars the stars appear at 0.3, 0.8 and 1.6 s and the buttons at
        // 2.2 s; with 0 stars the buttons appear at 0.6 s.
        if (GameController.Instance.curStarCount > 0)
        {
            yield return new WaitForSeconds(0.3f);
            succeedStars[0].SetActive(true);
        }

        if (GameController.Instance.curStarCount > 1)
        {
            yield return new WaitForSeconds(0.5f);
            succeedStars[1].SetActive(true);
        }

        if (GameController.Instance.curStarCount > 2)
        {
            yield return new WaitForSeconds(0.8f);
            succeedStars[2].SetActive(true);
        }


        yield return new WaitForSeconds(0.6f);
        dialogButtons[0].SetActive(true);
        dialogButtons[1].SetActive(true);
        dialogButtons[2].SetActive(true);

    }
}
