/*
 * Shows or hides a glow image on request; the glow starts hidden.
 */
using UnityEngine;

public class UIBtnGlowEffect : MonoBehaviour {

	public GameObject imgGrowObj;
	
	public void Start(){
		imgGrowObj.SetActive(false);
	}
	
	public void SetGlowOff(){
		imgGrowObj.SetActive(false);
	}
	
	public void SetGlowOn(){
		imgGrowObj.SetActive(true);
	}
}
