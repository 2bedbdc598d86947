using UnityEngine;

/// <summary>
/// Build-wide settings.
/// </summary>
public class KMGlobalVar
{
    /// <summary>
    /// The game is built for phones, so purchases and analytics go through the store and SDKs.
    /// </summary>
    public static bool isMobile = true;

    public static string more108kmGamesUrl = "http://www.108km.com";
}
