/*
 * Starts Umeng analytics with the literal key and channel strings, turns logging on, and draws two
 * buttons that report a level start and a level finish.
 */
using UnityEngine;
using Umeng;

public class Example : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
        Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Analytics.SetLogEnabled(true);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel"))
        {
            GA.StartLevel("your level name");
        }

        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
        {
            GA.FinishLevel("your level name");
        }
    }
}
