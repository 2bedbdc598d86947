using UnityEngine;

/// <summary>
/// An unscaled clock, so UI animation keeps running while Time.timeScale is zero.
/// </summary>
public class RealTime : MonoBehaviour
{

	/// <summary>
	/// Unscaled time since the game started. Ignores time scale (pauses).
	/// </summary>

	public static float time { get { return Time.unscaledTime; } }

	/// <summary>
	/// Unscaled delta time between the last and the current frame. Ignores time scale (pauses).
	/// </summary>

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
