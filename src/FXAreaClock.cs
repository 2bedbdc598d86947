using UnityEngine;

/// <summary>
/// The look of a time zone: its normal material, or the overlapping one while it touches another
/// zone.
/// </summary>
public class FXAreaClock : MonoBehaviour
{
    public Renderer mainRenderer;
    public Material matNormal;
    public Material matHitOther;

    public bool isHitOtherAreaClock;

    public void UpdateMainMat(bool is_hit)
    {
        isHitOtherAreaClock = is_hit;
        mainRenderer.material = is_hit ? matHitOther : matNormal;
    }
}
