using com.syderex.utils;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu: loads the saved progress, registers the menu's windows and fills the stage window.
/// </summary>
public class MenuUIController : MonoBehaviour
{
    public GameObject[] uiWindows;

    /// <summary>
    /// Sprites for 0 to 3 stars.
    /// </summary>
    public Sprite[] imgStarSprites;

    public Transform smallLevelContainer;
    public GameObject smallLevelItemPrefab;

    private static MenuUIController instance;

    public static MenuUIController Instance
    {
        get
        {
            if (instance == null)
                instance = (MenuUIController)FindObjectOfType(typeof(MenuUIController));
            if (!instance)
                Debug.LogError("MenuUIController could not find himself!");
            return instance;
        }
    }

    void Awake()
    {
        if (!ConfigManager.isReady)
        {
            ConfigManager.LoadAllConfig();
        }
        KMUIWindow.InitAll();
        foreach (GameObject window in uiWindows)
        {
            KMUIWindow.Add(window);
        }
    }

    void Start()
    {
        SoundController.Instance.PlayBgMusic(ESoundBgMusic.music_Menu);
    }

    public void ShowSmallLevels(int big_level_num)
    {
        smallLevelContainer.Clear();
        for (int i = 1; i <= 5; i++)
        {
            GameObject item = KMTools.AddChild(smallLevelContainer.gameObject, smallLevelItemPrefab);
            item.GetComponent<UISmallLevelItem>().UpdateLevelNumAndStar(big_level_num, i, ConfigManager.GetSmallLevelStarCount(big_level_num, i));
        }
    }

    public void BtnSmallLevelStartGame(int big_level_num, int small_level_num)
    {
        string levelID = string.Format("{0}_{1}", big_level_num, small_level_num);
        KM3rdSDKManager.Instance.GALevelStart(levelID);
        SceneManager.LoadScene("Level_" + levelID);
    }

    /// <summary>
    /// Buys the episode's key: IAP_ID_05 for episode 1 up to IAP_ID_08 for episode 4. Stars never
    /// unlock an episode here; only the purchase does.
    /// </summary>
    public void BtnBuyIAPKey(int big_level_num, int require_stars)
    {
        string[] keys = { IAPController.IAP_ID_05, IAPController.IAP_ID_06, IAPController.IAP_ID_07, IAPController.IAP_ID_08 };
        GlobalManager.purchasedBigLevelNum = big_level_num;
        IAPController.Instance.DoBuyIAP(keys[big_level_num - 1]);
    }

    public void RemoveADs()
    {
        IAPController.Instance.DoBuyRemoveADs();
    }

    /// <summary>
    /// Announces the episode named by GlobalManager.recentUnlockLevelNum once it is unlocked.
    /// </summary>
    public void ShowAndFocusBigLevel()
    {
        int bigLevelNum = GlobalManager.recentUnlockLevelNum;
        if (bigLevelNum > 0 && ConfigManager.bigLevelData[bigLevelNum.ToString()].isUnlocked)
        {
            SoundController.Instance.PlaySound(ESoundFX.sound_levelunlock);
            KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Episode " + bigLevelNum + " was unlocked.");
            GlobalManager.recentUnlockLevelNum = 0;
        }
    }
}
