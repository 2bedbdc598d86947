/*
 * Drives in-app purchases of episode keys and ad removal. Start initializes the store plugin once
 * and requests product data. DoBuyIAP shows a connecting dialog, reports the charge to analytics
 * and starts a purchase whose callback goes to PurchaseSucceed or PurchaseFailed. PurchaseSucceed
 * unlocks an episode or sets the KM_IS_REMOVE_ADS preference, then shows a dialog whose OK reloads
 * the menu scene. Every dialog goes through KM3rdSDKManager.PopUpDialog, which destroys the dialog
 * it showed before, so the connecting dialog is replaced by whichever result dialog follows.
 */
using UnityEngine;
using Prime31;
using com.syderex.utils;
using UnityEngine.SceneManagement;

public class IAPController : MonoBehaviour {
	
	// IAP IDs
	public const string IAP_ID_05 = "iap.syderex.free.chronousjourney.key05";
	public const string IAP_ID_06 = "iap.syderex.free.chronousjourney.key06";
	public const string IAP_ID_07 = "iap.syderex.free.chronousjourney.key07";
	public const string IAP_ID_08 = "iap.syderex.free.chronousjourney.key08";
	public const string IAP_ID_RemoveAD = "iap.syderex.free.chronousjourney.remove_ad";
	
	private string currentIAPProduct;

	private static IAPController instance=null;
	
	/// <summary>
	/// Looks the controller up in the scene on first use; if none exists it logs an error and
	/// returns null.
	/// </summary>
	public static IAPController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (IAPController) FindObjectOfType(typeof(IAPController));
			}
			if(!instance)
			{
				Debug.LogError("IAPController could not find himself!");
			}
			return instance;
		}
	}

	/// <summary>
	/// Static, so it outlives scene reloads: only the first controller to run Start initializes the
	/// plugin and requests products, and later ones skip both.
	/// </summary>
	public static bool isInit = false;
	void Start () {
		if(!isInit)
		{
			instance = this;
			isInit=true;
			IAP.init (@"YOUR_GOOGLE_PLAY_PUBLIC_KEY");

			GetAllProductsData();	
		}
	}
	
	
	public void GetAllProductsData()
	{
		
		// Both lists hold the same five IDs; requestProductData takes the Android list first and
		// the iOS list second.
		var iOSProductIds = new string[] {
			IAP_ID_05,
			IAP_ID_06,
			IAP_ID_07,
			IAP_ID_08,
			IAP_ID_RemoveAD
		};
		
		// map a differing productId for Android
		var androidProductIds = new string[] {
			IAP_ID_05,
			IAP_ID_06,
			IAP_ID_07,
			IAP_ID_08,
			IAP_ID_RemoveAD
		};
		
		// The callback only logs the received products; the prices reported to analytics come from
		// the fixed amounts in DoBuyIAP, not from this data.
		IAP.requestProductData( androidProductIds, iOSProductIds, productList =>
		                       {
			Debug.Log( "Product list received." );
			Utils.logObject( productList );
		});
		
	}

    public void DoBuyIAP(string productIdentifier)
    {
		// 加载 ConnectingiTunes 界面
		this.ShowConnectingiTunesPanel();

		// Off mobile there is no store, so success is applied right away.
		if(!KMGlobalVar.isMobile)
		{
			PurchaseSucceed(productIdentifier);
		}

        // 统计计费
        double currencyAmount = 0;
        double virtualCurrencyAmount = 0;

        // Chooses the amount sent to analytics: 0.99 for each key and 1.99 for ad removal, while
        // an unknown ID reports 0. The float literals are widened to double, so 0.99f arrives as
        // about 0.9900000095.
        switch (productIdentifier)
        {
            case IAP_ID_05:
                currencyAmount = 0.99f;
                virtualCurrencyAmount = 0;
                break;
            case IAP_ID_06:
                currencyAmount = 0.99f;
                virtualCurrencyAmount = 0;
                break;
            case IAP_ID_07:
                currencyAmount = 0.99f;
                virtualCurrencyAmount = 0;
                break;
            case IAP_ID_08:
                currencyAmount = 0.99f;
                virtualCurrencyAmount = 0;
                break;
            case IAP_ID_RemoveAD:
                currencyAmount = 1.99f;
                virtualCurrencyAmount = 0;
                break;
           default:
                break;
        }
		
		KM3rdSDKManager.Instance.GAChargeRequest(productIdentifier, currencyAmount, virtualCurrencyAmount);

        currentIAPProduct = productIdentifier;
        // Request product purchase.
        IAP.purchaseConsumableProduct(productIdentifier, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + productIdentifier + " result: " + didSucceed );
            if (!didSucceed) {
                Debug.Log("purchase error: "+  error );
				this.PurchaseFailed();
            }
            
            if (didSucceed) {
               this.PurchaseSucceed(productIdentifier);
            }
        });
    }
	
	public void DoBuyRemoveADs()
	{
		DoBuyIAP(IAP_ID_RemoveAD);
	}
	
	
	/// <summary>
	/// Each restored product ID reaches the callback, which unlocks the matching episode (keys 05
	/// to 08 map to episodes 5 to 8), saves the config and shows a dialog that leads back to the
	/// menu.
	/// </summary>
	public void DoRestoreIAP()
	{
		this.ShowConnectingiTunesPanel();
		IAP.restoreCompletedTransactions(productId =>
		                                 {
			Debug.Log(@"restored purchased product: " + productId);
			int level = 5;
			switch(productId)
			{
				case IAP_ID_05:
					level=5;
					break;
				case IAP_ID_06:
					level=6;
					break;
				case IAP_ID_07:
					level=7;
					break;
				case IAP_ID_08:
					level=8;
					break;
				case IAP_ID_RemoveAD:
					PlayerPrefs.SetInt("KM_IS_REMOVE_ADS", 1);
					break;
			}
			ConfigManager.UnlockPurchasedBigLevel(level);
			ConfigManager.SaveAllConfig();
			
			KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Restored Purchased IAPs.", PurchaseSuccCallback);
		});

		// Logged as soon as the restore request is issued, before any restored product has come
		// back.
		Debug.Log("==================  Restore OK......");
	}


	public void checkIsPurchased(string prodID)
	{

	}
	
	/// <summary>
	/// The episode unlocked for any of the four key IDs comes from
	/// GlobalManager.purchasedBigLevelNum, not from the product ID, so that value must be set
	/// before the purchase starts. An unrecognized ID only records the analytics success and shows
	/// no dialog.
	/// </summary>
	public void PurchaseSucceed(string productIdentifier)
	{
		// 统计计费成功
		KM3rdSDKManager.Instance.GAChargeSuccess();
        switch (productIdentifier)
	    {
            case IAPController.IAP_ID_05:
		    case IAPController.IAP_ID_06:
            case IAPController.IAP_ID_07:
            case IAPController.IAP_ID_08:
         		ConfigManager.UnlockPurchasedBigLevel(GlobalManager.purchasedBigLevelNum);
                KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Purchase succeed. \nEpisode " + "<color=red>"+ GlobalManager.purchasedBigLevelNum + "</color>"+ " was unlocked.", PurchaseSuccCallback);
                break;
            case IAP_ID_RemoveAD:
                PlayerPrefs.SetInt("KM_IS_REMOVE_ADS", 1);
                KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Purchase succeed. \nAll ADs removed.", PurchaseSuccCallback);
            	break;
	    }
	}
	
	/// <summary>
	/// Runs when the success dialog is confirmed: it marks the return as coming back from a game,
	/// then loads the _Menu scene.
	/// </summary>
	void PurchaseSuccCallback()
	{
        GlobalManager.isBackFromGame = true;
        SceneManager.LoadScene("_Menu");
	}
	

    /// <summary>
    /// No callback is passed, so after a failure the player stays on the current scene.
    /// </summary>
    public void PurchaseFailed()
    {
        KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Purchase failed.");
    }

    public void PurchaseCancelled()
    {
        KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.OK, "Purchase cancelled.");
    }


    public void ShowIAPMainPanel()
    {
    }
	
	/// <summary>
	/// Shown at the start of a purchase or restore; the result dialog replaces it.
	/// </summary>
	private void ShowConnectingiTunesPanel()
	{
        KM3rdSDKManager.Instance.PopUpDialog(EKMDialogType.Connecting, "Connecting...");
	}
}
