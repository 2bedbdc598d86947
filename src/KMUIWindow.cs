using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static screen stack: one active window, a history for GoBack and a list of windows fading out. A
/// hidden instance is made on demand so Update can drive the fades.
/// </summary>
public class KMUIWindow : MonoBehaviour {

	public static Dictionary<string, GameObject> allWindows=new Dictionary<string, GameObject>();//all game object, which will open on menu.
	static KMUIWindow mInst;

	static BetterList<GameObject> mHistory = new BetterList<GameObject>();
	static BetterList<GameObject> mFading = new BetterList<GameObject>();
	static GameObject mActive;

	public static GameObject current { get { return mActive; } }

	static void CreateInstance ()
	{
		if (mInst == null)
		{
			GameObject go = new GameObject("_KMUIWindow");
			mInst = go.AddComponent<KMUIWindow>();
			// DontDestroyOnLoad keeps the fade driver alive across scene loads, as the static
			// lists are.
			DontDestroyOnLoad(go);
		}
	}

	/// <summary>
	/// Init all settings
	/// </summary>
	public static void InitAll()
	{
		allWindows.Clear ();
		mHistory.Clear ();
		mFading.Clear ();
	}

	/// <summary>
	/// Add the specified window.
	/// </summary>
	/// <param name="window">Window.</param>
	public static void Add(GameObject window)
	{
		// Nothing to do if the window is already active
		if (mActive == window) return;
		CreateInstance();

		// Automatically activate the first window added
		if (window != null && !allWindows.ContainsKey (window.name)) {
			allWindows.Add(window.name, window);
		}
		if (mActive == null) mActive = window;//popup the first window
	}

	public static GameObject getWindowByName(string name)
	{
		GameObject window;
		if (name != null && allWindows.TryGetValue (name, out window) && window != null)
			return window;
		return null;
	}

	public static void showAllWindowsNames()
	{
		Debug.Log ("All windows size: " + allWindows.Count);
		foreach (KeyValuePair <string, GameObject> pair in allWindows) {

			Debug.Log (pair.Key + "-->" + pair.Value);
		}
		foreach (GameObject window in mHistory) {
			if(window!=null)
				Debug.Log ("---------foreach panel: " + window.name + "         " + window);
		}
	}

	public void  OnDestroy(){
	}

	/// <summary>
	/// Show the specified window.
	/// </summary>
	/// <param name="window">Window.</param>
	public static void Show (string winName)
	{
		Show (getWindowByName (winName));
	}

	/// <summary>
	/// Show the specified window.
	/// </summary>
	/// <param name="window">Window.</param>
	public static void Show (GameObject window)
	{
		// Nothing to do if the window is already active
		if ( mActive == window)
		{	
			return;
		}
		
		CreateInstance();

		// The outgoing window is both faded out and remembered for GoBack.
		if (mActive != null)
		{
			mFading.Add(mActive);
			mHistory.Add(mActive);
		}

		// A window taken back out of history stops fading and keeps its current alpha, so it fades
		// back in; a new window needs a CanvasGroup and starts fully opaque.
		if (mHistory.Remove(window))
		{
			mFading.Remove(window);
		}
		else if (window != null)
		{
			window.GetComponent<CanvasGroup>().alpha = 1f;
		}
		
		mActive = window;

		if (mActive != null){
			mActive.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Popup. no history. when followed close, just hide window and show the pervious window
	/// </summary>
	/// <param name="winName">Window name.</param>
	public static void Popup (string winName)
	{
		Popup (getWindowByName (winName));
	}
	
	/// <summary>
	/// Popup. no history. when followed close, just hide window and show the pervious window
	/// </summary>
	/// <param name="window">Window.</param>
	public static void Popup (GameObject window)
	{
		// Popup leaves mActive and history untouched; the window stays up until PopupClose hides
		// it.
		CreateInstance();
		
		if (window != null){
			window.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// popup with pattern close.
	/// just close the aimed window, and show the peivous windows
	/// </summary>
	/// <param name="winName">Window name.</param>
	public static void PopupClose (string winName)
	{
		PopupClose (getWindowByName (winName));
	}
	
	/// <summary>
	/// popup with pattern close.
	/// just close the aimed window, and show the peivous windows
	/// </summary>
	/// <param name="window">Window.</param>
	public static void PopupClose (GameObject window)
	{
		if ( window != null){
			window.SetActive(false);
		}
	}
	
	public static void Hide (string winName)
	{
		Hide (getWindowByName (winName));
	}
	
	/// <summary>
	/// Hide the specified window if it is the active one and go back to the previous window.
	/// </summary>
	/// <param name="window">Window.</param>
	public static void Hide (GameObject window)
	{
		// Only the active window is hidden; any other window is ignored.
		if ( mActive == window)
		{
			GoBack();
		}
	}

	/// <summary>
	/// Go back to the previously opened window.
	/// </summary>
	public static void GoBack ()
	{
		CreateInstance();

		if (mHistory.size > 0)
		{
			if (mActive != null)
			{
				// mActive is cleared so the loop below pops at least once.
				mFading.Add(mActive);
				mActive = null;
			}

			// Entries destroyed since they were pushed come back null and are skipped; when none is
			// left, no window is active.
			while (mActive == null && mHistory.size > 0)
			{
				mActive = mHistory.Pop();

				if (mActive != null)
				{
					// Restored to full alpha at once and removed from the fade list so Update does
					// not hide it.
					mActive.GetComponent<CanvasGroup>().alpha = 1f;
					mActive.gameObject.SetActive(true);
					mFading.Remove(mActive);
					break;
				}
			}
		}
	}
	
	public static void Close ()
	{
		if (mActive != null)
		{
			CreateInstance();
			mFading.Add(mActive);
			mHistory.Add(mActive);
			mActive = null;
		}
		
		// History is dropped after the active window starts fading, so GoBack then has nothing to
		// return to.
		mHistory.Clear();
	}
	
	public static void ClearAll()
	{
		allWindows.Clear ();
		mHistory.Clear();
		mFading.Clear();
	}
	
	/// <summary>
	/// Windows are deactivated at once without fading; history and the fade list are left as they
	/// are.
	/// </summary>
	public static void HideAll()
	{
		foreach (KeyValuePair <string, GameObject> pair in allWindows) {
			if(pair.Value!=null)
			pair.Value.SetActive(false);
		}
		
		mActive = null;
	}


	void Update ()
	{
		// Nothing to do while no window is active or fading.
		if (mActive == null && mFading.size == 0)
		{
			return;
		}
		
		int count = mFading.size;
		// Walks backwards so RemoveAt does not shift entries still to visit.
		while (count > 0)
		{
			GameObject w = mFading[--count];
			if (w != null)
			{
				if (w == mActive) continue;
				// Alpha drops by 6 per second of unscaled time, so a full fade takes about 1/6 s
				// and still runs while timeScale is 0.
				w.GetComponent<CanvasGroup>().alpha = Mathf.Clamp01(w.GetComponent<CanvasGroup>().alpha - RealTime.deltaTime * 6f);
				w.transform.localScale = Vector3.Lerp(Vector3.one * 1f,Vector3.one,w.GetComponent<CanvasGroup>().alpha);
				// Check to see if the window has completely faded away
				if (w.GetComponent<CanvasGroup>().alpha > 0f) continue;

				// Remove the window from the list
				mFading.RemoveAt(count);

				// Window is still not visible -- deactivate it
				w.gameObject.SetActive(false);
			}
			// A window destroyed while fading leaves a null entry, which is dropped too.
			else mFading.RemoveAt(count);
		}
		
		// The active window fades in only once every outgoing window is gone, growing from 0.8 to
		// full scale; at alpha 0.5 the scale is 0.9.
		if (mFading.size == 0 && mActive!=null && mActive.GetComponent<CanvasGroup>().alpha < 1f)
		{
			// Fade in active alpha
			mActive.GetComponent<CanvasGroup>().alpha = Mathf.Clamp01(mActive.GetComponent<CanvasGroup>().alpha + RealTime.deltaTime * 6f);
			Transform tc = mActive.transform;
			tc.localScale = Vector3.Lerp(Vector3.one * 0.8f,Vector3.one,mActive.GetComponent<CanvasGroup>().alpha);
			// Windows on layer 10 also turn about Y, from -18 degrees at alpha 0 to 6 at alpha 1.
			if (mActive.gameObject.layer == 10)
			{
				tc.localRotation = Quaternion.Euler(0f, -18f+mActive.GetComponent<CanvasGroup>().alpha*24f, 0f);
			}
		}
	}
}
