/*
 * Sets up one episode button in the menu from ConfigManager data: star total, lock mask, unlock
 * button and required-star box. Clicking an unlocked episode opens the small-level panel for it,
 * and clicking a locked one among the first four pops up a notice. The unlock button passes the
 * episode and its star requirement to the purchase flow in MenuUIController.
 */
using UnityEngine;
using UnityEngine.UI;
using com.syderex.utils;

[RequireComponent(typeof(Button))]
public class UIBigLevelItem : MonoBehaviour
{
    public int bigLevelNum;
    public Text txtStarCount;
    public GameObject lockMask;
    public GameObject btnUnlock;
    public GameObject requireStarsBox;
    public Text requireStarNum;
    private bool mIsUnLocked;

    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(DoBigLevelClick);
        // Earned stars are shown against a fixed total of 15.
        txtStarCount.text = ConfigManager.CalBigLevelStarCount(bigLevelNum) + " / 15";
        mIsUnLocked = ConfigManager.bigLevelData[bigLevelNum.ToString()].isUnlocked;

        if (mIsUnLocked)
        {
            lockMask.SetActive(false);
        }
        else
        {
            lockMask.SetActive(true);
        }


        // 此树解鎖按鈕
        if (btnUnlock != null)
        {
            btnUnlock.GetComponent<Button>().onClick.AddListener(DoPurchaseBigLevel);

            // 1. 没有解锁前面 大关时候
            if (bigLevelNum == 5 && ConfigManager.GetMaxUnlockedLevel() <= 4)
            {
                // Episode 5 offers unlocking while the highest unlocked episode is 4 or lower;
                // otherwise only the episode right after the highest unlocked one does, e.g. a
                // maximum of 5 shows the button on episode 6 only.
                btnUnlock.SetActive(true);
            }
            else if (bigLevelNum == ConfigManager.GetMaxUnlockedLevel() + 1)
            {
                btnUnlock.SetActive(true);
            }
            else
            {
                btnUnlock.SetActive(false);
            }

        }

        // star required
        if (!mIsUnLocked && bigLevelNum >= 5)
        {
            // Only locked episodes numbered 5 or higher show a star requirement.
            if (requireStarsBox != null)
            {
                requireStarsBox.SetActive(true);
                requireStarNum.text = ConfigManager.GetUnlockRequireStarNum(bigLevelNum).ToString();

            }
        }
        else
        {
            if (requireStarsBox != null)
            {
                requireStarsBox.SetActive(false);
            }


        }
    }

    void DoBigLevelClick()
    {

        SoundController.Instance.PlaySoundUIButtonClick();
        if (mIsUnLocked)
        {
            KMUIWindow.Show("03_MenuSmallLevel");
            MenuUIController.Instance.ShowSmallLevels(bigLevelNum);
        }
        else
        {
            // 如果解锁条件不足 
            if (bigLevelNum <= 4) // 前面4个大关
            {
                // Locked episodes above 4 get no popup on click; their unlock goes through the
                // unlock button.
                KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Complete the previous levels to unlock this episode.", null);

            }


        }
    }

    void DoPurchaseBigLevel()
    {

        MenuUIController.Instance.BtnBuyIAPKey(bigLevelNum, ConfigManager.GetUnlockRequireStarNum(bigLevelNum));
    }
}
