// Stand-in for the 2dxFX shader effects: a renderer, so these behaviours only keep the values the game sets.
using UnityEngine;

public class _2dxFX_Waterfall : MonoBehaviour
{
	public Color LightColor;
	public float Speed;
}

public class _2dxFX_ColorRGB : MonoBehaviour
{
	public float _ColorR;
	public float _ColorG;
	public float _ColorB;
}
