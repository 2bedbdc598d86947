/*
 * Pages through the how-to-play screens. Each enable resets to page 0, and ShowPage hides every
 * page, shows the current one and writes a label such as "2 / 3". Prev and Next clamp to pages 0
 * to 2 and disable the button at each end; close hands off to the pause menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowHowToPlay : MonoBehaviour
{
    public GameObject[] contentPages;
    public Button btnClose;
    public Button btnPrevPage;
    public Button btnNextPage;

    int mCurPage = 0;
    /// <summary>
    /// Used only for the page label; the limit in BtnNextPageClick is the literal 2.
    /// </summary>
    int mMAX_PAGE = 3;

    public Text txtPageNum;

    void Start()
    {
        btnClose.onClick.AddListener(() => { BtnCloseClick(); });
        btnPrevPage.onClick.AddListener(() => { BtnPrevPageClick(); });
        btnNextPage.onClick.AddListener(() => { BtnNextPageClick(); });
    }

    void OnEnable()
    {
        // Every opening starts at the first page with Previous disabled and Next enabled.
        mCurPage = 0;
        btnPrevPage.interactable = false;
        btnNextPage.interactable = true;
        ShowPage();
    }

    void ShowPage()
    {
        foreach (var page in contentPages)
        {
            page.SetActive(false);
        }
        // contentPages needs an entry at mCurPage, so at least three pages for the clamped range.
        contentPages[mCurPage].SetActive(true);

        txtPageNum.text = string.Format("{0} / {1}", mCurPage + 1, mMAX_PAGE);
    }

    void BtnPrevPageClick()
    {
        mCurPage--;
        if (mCurPage <= 0)
        {
            mCurPage = 0;
            btnPrevPage.interactable = false;
        }
        btnNextPage.interactable = true;

        ShowPage();
    }

    void BtnNextPageClick()
    {
        mCurPage++;
        // From page 1, Next moves to 2, the last page, and disables itself, while Previous is
        // re-enabled.
        if (mCurPage >= 2)
        {
            mCurPage = 2;
            btnNextPage.interactable = false;
        }
        btnPrevPage.interactable = true;

        ShowPage();
    }

    void BtnCloseClick()
    {
        GameUIController.Instance.BtnGMenuPause();
    }
}
