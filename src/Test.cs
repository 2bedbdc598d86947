/*
 * On awake, sets English as the language. At start, instantiates the Example/Text prefab under
 * this object at its local origin.
 */
using UnityEngine;
using KMLanguage;


public class Test : MonoBehaviour {


	void Awake ()
	{
		KMLanguage.LanguageService.Instance.Language = new LanguageInfo("English");
	}


	void Start () 
	{

		GameObject prefab = (GameObject)Resources.Load("Example/Text");
		GameObject text = GameObject.Instantiate(prefab) as GameObject;
		text.transform.SetParent(transform);
		text.transform.localPosition = Vector3.zero;
	}
}
