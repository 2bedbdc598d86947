/*
 * Keeps one object alive across scene loads, resumes the Umeng session at start, switches between
 * pause and resume reporting on app pause events, and reports process exit on quit.
 */
using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    /// <summary>
    /// Starts true so that the first pause event reports a pause, and it then flips on each call
    /// instead of reading Unity's pause argument.
    /// </summary>
    private bool isPause = true;  

    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
    }

    void OnApplicationPause()
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
        }
        isPause = !isPause;
    }

    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
