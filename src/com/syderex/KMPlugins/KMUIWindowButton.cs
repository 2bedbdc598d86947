/*
 * Wires its Button to KMUIWindow. Each click plays the click sound, looks up the named window and
 * applies the chosen action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace com.syderex.KMPlugins
{
	public class KMUIWindowButton : MonoBehaviour {
		
		
		public enum Action{
			Show,
			Hide,
			GoBack,
			Popup,
			PopupClose
		};
		
		
		
		public string windowName;
		public bool eraseHistory;
		public Action action = Action.Hide;
		
		void Start(){
			gameObject.GetComponent<Button> ().onClick.AddListener (DoOnClick);
		}
		
		void DoOnClick() {
			Debug.Log ("OnClick pressed." + this.gameObject.name);

			SoundController.Instance.PlaySoundUIButtonClick ();

			// The lookup runs before the switch, so GoBack and Hide also do nothing when
			// windowName does not resolve.
			GameObject window = KMUIWindow.getWindowByName(windowName);
			if (window == null)
			{
				Debug.Log ("Window not found");
				return;
			}
			
			
			switch (action){
			case Action.Show:
				if (window != null)
				{
					// Close empties the history, so GoBack cannot return from this window to
					// earlier ones.
					if(eraseHistory){
						KMUIWindow.Close();
					}
					KMUIWindow.Show(window);
				}
				break;
				
			case Action.Hide: 
				KMUIWindow.Close();
				break;
				
			case Action.GoBack: 
				KMUIWindow.GoBack();
				break;
				
			case Action.Popup: 
				KMUIWindow.Popup(window);
				break;
				
			case Action.PopupClose: 
				KMUIWindow.PopupClose(window);
				break;
			}
		}
	}
}
