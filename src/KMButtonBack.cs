using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class KMButtonBack : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Escape is the Android back key; pressing it clicks this object's Button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Button bt = this.GetComponent<Button>();
			if(bt!=null){
				bt.onClick.Invoke();
				
			}
		}
	}
}
