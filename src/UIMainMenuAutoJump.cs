/*
 * After a delay, opens the named menu panel and focuses the episode list; the delay drops to zero
 * when GlobalManager reports a return from a game.
 */
using UnityEngine;
using System.Collections;

public class UIMainMenuAutoJump : MonoBehaviour {

    public string jumpToPanelName;
    public float waitSeconds = 5f;

    private void Start()
    {
        if(GlobalManager.isBackFromGame)
        StartCoroutine(WaitAndJump(0f));
        else
        StartCoroutine(WaitAndJump(waitSeconds));
    }

    private IEnumerator WaitAndJump(float wait_time)
    {
        yield return new WaitForSeconds(wait_time);
        KMUIWindow.Show(jumpToPanelName);
        MenuUIController.Instance.ShowAndFocusBigLevel();
        
    }
}
