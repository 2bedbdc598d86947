/*
 * Tints every vertex of this object's mesh with one shared color each frame. Red, green and blue
 * follow sine waves of time at different speeds, each shifted by the object's distance from the
 * world origin.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour {

	//
	private Mesh mesh;
	private Color[] meshColors;

	//
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		mesh = this.GetComponent<MeshFilter>().mesh;
		// Sized once from the vertex count, because mesh.colors takes one entry per vertex.
		meshColors = new Color[mesh.vertices.Length];
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// make random colors depended on position
		float red = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + this.transform.position.magnitude / 3));
		// Green runs at 0.45 times red's speed and blue at 1.2 times; Abs folds each sine into 0
		// to 1.
		float green = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 0.45f + this.transform.position.magnitude / 3));
		float blue = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 1.2f + this.transform.position.magnitude / 3));
		Color col = new Color(red, green, blue);
		
		for (int i = 0; i < meshColors.Length; i++)
		{
			meshColors[i] = col;
		}
		mesh.colors = meshColors;
	}
}
