using Chronos;
using com.syderex.utils;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// State of the level being played: the touch pad's requests, the play flags and the level's
/// clocks.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// -1, 0 or 1, written by the touch pad and consumed by Controller2D.
    /// </summary>
    public int curDirection;

    /// <summary>
    /// 1 when the touch pad asks for a jump.
    /// </summary>
    public int curPlayerJump;

    public bool isPlaying;
    public bool isPlayerDead;
    public int curStarCount;

    public GlobalClock clockRoot;
    public GlobalClock clockInTime;
    public GlobalClock clockOutOfTime;

    private static GameController instance;

    public static GameController Instance
    {
        get
        {
            if (instance == null)
                instance = (GameController)FindObjectOfType(typeof(GameController));
            if (!instance)
                Debug.LogError("GameController could not find himself!");
            return instance;
        }
    }

    void Start()
    {
        isPlaying = true;
        SoundController.Instance.PlayRandomBgMusic();
    }

    /// <summary>
    /// Sets Unity time and the three clocks back to 1, and play goes on.
    /// </summary>
    public void ResumeAllTime()
    {
        Time.timeScale = 1f;
        clockRoot.localTimeScale = 1f;
        clockInTime.localTimeScale = 1f;
        clockOutOfTime.localTimeScale = 1f;
        isPlaying = true;
    }

    public void CompletedAllLevels()
    {
        SoundController.Instance.PlaySound(ESoundFX.sound_alllevelcompleted);
        KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Congratulations! \nYou have completed all levels.", BackToMenu);
    }

    void BackToMenu()
    {
        GlobalManager.isBackFromGame = true;
        SceneManager.LoadScene("_Menu");
    }
}
