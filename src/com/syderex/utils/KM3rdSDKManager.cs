/*
 * Scene singleton that wraps the analytics SDK and the game's modal dialog. The GA methods forward
 * level, purchase, currency and event data to GA, and most of them return early when
 * KMGlobalVar.isMobile is false. GAStart and GAEnd are tied to this object's Start and OnDestroy.
 * PopUpDialog loads the dialog prefab once, then destroys the dialog it showed earlier and creates
 * a new one under rootCanvasObj, so this manager shows one dialog at a time. ShareByNative runs a
 * coroutine that captures a screenshot to persistent storage and reads it back.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Umeng;
using UnityEngine.Events;

namespace com.syderex.utils
{
	public class KM3rdSDKManager : MonoBehaviour
	{
		public enum ESocialPlatform
		{
			Facebook,
			Twitter
		}

		public delegate void DialogCallback();




		/// <summary>
		/// Cached by Instance after the first scene lookup.
		/// </summary>
		private static KM3rdSDKManager instance=null;
		private GameObject dialogPrefab;
		private GameObject dialogObj;
		/// <summary>
		/// Parent of each dialog created by PopUpDialog; it is public and nothing here assigns it,
		/// so it is set from outside this class.
		/// </summary>
		public GameObject rootCanvasObj;

		/// <summary>
		/// Written by GAChargeRequest and only logged here.
		/// </summary>
		private string curOrderID = string.Empty;
		
		private string screenShotName = string.Empty;


		public static KM3rdSDKManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = (KM3rdSDKManager) FindObjectOfType(typeof(KM3rdSDKManager));
				}
				if(!instance)
				{
					Debug.LogError("KM3rdSDKManager could not find himself!");
				}
				return instance;
			}
		}
		
		void Start()
		{
			GAStart();
		}

		void OnDestroy()
		{
			GAEnd();
		}


		#region Game Analysis

		public void GAStart ()
		{
			if(!KMGlobalVar.isMobile)
			{
				return;
			}

			Debug.Log("Game Analysis Start....");
		}

		public void GAEnd ()
		{
			if(!KMGlobalVar.isMobile)
			{
				return;
			}
		}

		public void GALevelStart (string level_id)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			GA.StartLevel (level_id);
			Debug.LogWarning("*********  GAStart: " + level_id);
		}

		public void GALevelCompleted (string level_id)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			GA.FinishLevel (level_id);
		}

		public void GALevelFailed (string level_id)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			GA.FailLevel (level_id);
		}

		public void GASetUserLevel (int level_num)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			GA.SetUserLevel (level_num);
		}

		/// <summary>
		/// Both hint methods check the platform but send no event.
		/// </summary>
		public void GAUseHintOneAtLevel (int level_num)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
		}

		public void GAUseHintClearAtLevel (int level_num)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
		}


		// ----------------------------------- Game Buy -----------------------------

		public void GAChargeRequest (string iap_name, double currencyAmount, double virtualCurrencyAmount)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			// The order ID joins the device identifier with whole seconds since the level loaded.
			// After 12.7 seconds it ends in "_12", so two requests within the same second get the
			// same ID.
			this.curOrderID = "Order_" + SystemInfo.deviceUniqueIdentifier + "_" + (int)Time.timeSinceLevelLoad;
			Debug.Log("Order ID: " + this.curOrderID);

			// Records a payment for quantity 1 with AppStore as the source on every mobile
			// platform.
			GA.Pay(currencyAmount, GA.PaySource.AppStore, iap_name, 1, virtualCurrencyAmount);
		}
		
		public void GAChargeSuccess ()
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
		}

		public void GABuyGold (int amount, float price)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}

			GA.Buy("Gold", amount, price);
		}

		public void GABuyCoins (int gold_count)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
			// Passes gold_count as both the amount and the price.
			GA.Use("Gold", gold_count, gold_count);
		}

		public void GAExchangeGodJades (int gold_count)
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
			GA.Use("Gold", gold_count, gold_count);
			// Also records a purchase of 5 GodJade, priced at gold_count.
			GA.Buy ("GodJade", 5, gold_count);
		}

		public void GAShareToSocial ()
		{
			if (!KMGlobalVar.isMobile) {
				return;
			}
			GA.Event("ShareToSocial");
		}

		/// <summary>
		/// This method and the two bonus methods below have no isMobile check, so they send events
		/// on every platform.
		/// </summary>
		public void GASendALiveMessage ()
		{
			GA.Event ("SendALiveMessage");
		}


		public void GABonousGold (int amount)
		{
			GA.Bonus(amount, GA.BonusSource.Source2);
		}

		public void GABonousGodJade (int amount)
		{
			GA.Bonus("GodJade", amount, 1, GA.BonusSource.Source2);
		}


		#endregion



		#region Dialog

		/// <summary>
		/// The optional callback is handed to KMDialog.InitDialog; when it is null the dialog runs
		/// no extra action.
		/// </summary>
		public void PopUpDialog(EKMDialogType dialog_type, string txt_msg, UnityAction callback=null)
		{

			// 载入Dialog
			if(dialogPrefab == null)
			{
				// Loaded from Resources on the first call and cached in dialogPrefab for later
				// calls.
				dialogPrefab = Resources.Load("KMDialog/_KMDialog", typeof(GameObject)) as GameObject;
			}

			// 创建对话框
			if(dialogObj != null)
			{
				// DestroyImmediate removes the previous dialog at once, before the new one is
				// added under the same canvas.
				UnityEngine.Object.DestroyImmediate(this.dialogObj);
				dialogObj = null;
			}
			dialogObj = KMTools.AddChild(rootCanvasObj, dialogPrefab);
			
			Debug.Log("dialog name: ======== " + dialogObj.name);
			
			KMDialog dialogScript = dialogObj.GetComponent<KMDialog>();
			// If the prefab lacks a KMDialog component, only an error is logged and the callback
			// is never wired.
			if(dialogScript)
			{
				// call dialog function
				dialogScript.InitDialog(dialog_type, txt_msg, callback);
			}
			else
			{
				Debug.LogError("dialogScript not created.");
			}
		}
		#endregion


		public void ValidateIAP(string productId, decimal price, string currency, string receipt = null, string signature = null)
		{
		}



		public void ShareByNative ()
		{
			StartCoroutine (CaptureScreenshotAndShare ());
		}

		private IEnumerator CaptureScreenshotAndShare ()
		{
			// Set the name of image file and where to save the screenshot
			this.screenShotName = "TapTapWealthScreen_" + (int)Time.time;
			Debug.Log("Capturing : " + this.screenShotName);
			string screenshotCompletePath = this.CompletePathForScreenshot (screenShotName);
			
			// Delete existing same name (if any image previously saved with the same name)
			if (File.Exists (screenshotCompletePath)) {
				File.Delete (screenshotCompletePath);
			}
			
			// Wait until all frame rendering is done
			yield return new WaitForEndOfFrame();
			
			// Capture screenshot
			Application.CaptureScreenshot (this.screenShotName);
			
			// Check if screenshot is available at specified persistant data path
			float startTime = Time.time;
			// Polls once per frame for the file at the persistentDataPath location; after 5
			// seconds without it the coroutine stops without reading anything.
			while(!File.Exists(screenshotCompletePath))
			{
				// If screenshot is not available at persistant data path within 5 seconds, abort the process and don't do any bg task
				if(Time.time - startTime > 5)
				{
					yield break;
				}
				
				yield return null;
			}
			
			// Read the screenshot and encode it as Base64
			byte[] bytes = File.ReadAllBytes(screenshotCompletePath);
			string bytesString = System.Convert.ToBase64String(bytes);
		}

		public string CompletePathForScreenshot (string screenshotName)
		{
			// Combines the name with persistentDataPath, the same path the coroutine deletes and
			// polls.
			return Path.Combine (Application.persistentDataPath, screenshotName);
		}
	}

}
