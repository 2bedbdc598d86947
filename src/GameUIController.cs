using UnityEngine;

/// <summary>
/// The level's UI: its windows, the time buttons' glow and the tutorial notices.
/// </summary>
public class GameUIController : MonoBehaviour
{
    public GameObject[] uiWindows;
    public GameObject winPause;

    public UIBtnGlowEffect btnTimeSlow;
    public UIBtnGlowEffect btnTimeSpeedForward;

    public GameObject uiTutNoticeFXPrefab;
    public GameObject uiTutFingerTapPrefab;
    public GameObject uiTutFingerDragPrefab;

    /// <summary>
    /// One notice for each ETutorialNotice, in the enum's order.
    /// </summary>
    public UINoticeObj[] uiTutNotices;

    private static GameUIController instance;

    public static GameUIController Instance
    {
        get
        {
            if (instance == null)
                instance = (GameUIController)FindObjectOfType(typeof(GameUIController));
            if (!instance)
                Debug.LogError("GameUIController could not find himself!");
            return instance;
        }
    }

    void Awake()
    {
        KMUIWindow.InitAll();
        foreach (GameObject window in uiWindows)
        {
            KMUIWindow.Add(window);
        }
    }

    public void UpdateBtnEffects(bool is_on, UIBtnGlowEffect btn)
    {
        if (is_on)
            btn.SetGlowOn();
        else
            btn.SetGlowOff();
    }

    public void ShowTutorialNotice(ETutorialNotice notice_type)
    {
        uiTutNotices[(int)notice_type].SetNoticeOn();
    }

    /// <summary>
    /// Stops time and shows the pause window.
    /// </summary>
    public void BtnGMenuPause()
    {
        SoundController.Instance.PlaySoundUIButtonClick();
        Time.timeScale = 0f;
        GameController.Instance.isPlaying = false;
        KMUIWindow.Show(winPause);
    }
}
