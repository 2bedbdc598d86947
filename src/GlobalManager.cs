using UnityEngine;

/// <summary>
/// State kept between the menu and the level scenes.
/// </summary>
public class GlobalManager : MonoBehaviour
{
    /// <summary>
    /// The episode whose unlock the menu should announce, or 0 for none.
    /// </summary>
    public static int recentUnlockLevelNum;

    /// <summary>
    /// The episode whose key is being bought.
    /// </summary>
    public static int purchasedBigLevelNum;

    public static bool isBackFromGame;

    public static GameObject KM_UIRoot;
}
