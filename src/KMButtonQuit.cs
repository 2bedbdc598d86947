/*
 * Logs and quits the application on any frame Escape goes down.
 */
using UnityEngine;

public class KMButtonQuit : MonoBehaviour 
{
	
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
				Debug.Log("Quit Button");
				Application.Quit();
		}
	}	
	
}
