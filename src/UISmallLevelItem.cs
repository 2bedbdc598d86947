/*
 * Drives one level button inside an episode. It reads the unlocked state from ConfigManager, shows
 * or hides the lock mask, and starts the level on click only when unlocked. UpdateLevelNumAndStar
 * relabels the button for another level and sets its star image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UISmallLevelItem : MonoBehaviour
{
    public GameObject lockMaskObj;

    public int bigLevelNum;
    public int smallLevelNum;
    public bool isUnlocked;

    public Sprite[] imgAllLevelNum;
    public Image imgLevelNum;
    public Image imgStar;
    private Button mBtn;

    void Start()
    {
        mBtn = gameObject.GetComponent<Button>();
        mBtn.onClick.AddListener(DoSmallLevelClick);

        // The key joins the two numbers, e.g. episode 2, level 3 gives "2_3".
        string levelKey = string.Format("{0}_{1}", bigLevelNum, smallLevelNum);
        
        isUnlocked = ConfigManager.smallLevelData[levelKey].isUnlocked;

        if (isUnlocked)
        {
            lockMaskObj.SetActive(false);
        }
        else
        {
            lockMaskObj.SetActive(true);
        }
    }

    void DoSmallLevelClick()
    {
        if (isUnlocked)
        {

            MenuUIController.Instance.BtnSmallLevelStartGame(bigLevelNum, smallLevelNum);
        }
    }

    public void UpdateLevelNumAndStar(int big_level_num, int small_level_num, int star_count)
    {
        bigLevelNum = big_level_num;
        smallLevelNum = small_level_num;
        // Star counts above 3 are clamped to 3 and used as an index, so imgStarSprites needs
        // entries 0 to 3.
        if (star_count > 3) star_count = 3;

        string levelKey = string.Format("{0}_{1}", big_level_num, small_level_num);
        isUnlocked = ConfigManager.smallLevelData[levelKey].isUnlocked;
        lockMaskObj.SetActive(!isUnlocked);

        // Level numbers start at 1, so level 1 uses sprite 0.
        imgLevelNum.sprite = imgAllLevelNum[small_level_num-1];
        imgLevelNum.SetNativeSize();

        imgStar.sprite = MenuUIController.Instance.imgStarSprites[star_count];
    }
}
