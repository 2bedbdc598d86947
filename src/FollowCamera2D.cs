/*
 * Moves an orthographic camera to follow a target in the XY plane while keeping the view inside a
 * rectangle, and builds walls around that rectangle. Start caches the rectangle's corners, turns
 * following on and grabs the Camera. It then creates one parent object that holds side and top box
 * colliders, with the side walls covered by a black quad from DrawABlackPlane. Each frame, Update
 * reads the target position, or uses the origin when following is off. It clamps that position so
 * the visible area stays within the cached limits and keeps the camera's own z. OnDrawGizmos draws
 * the rectangle in the editor.
 */
using UnityEngine;

public class FollowCamera2D : MonoBehaviour {

	//
	public bool isFollowing { get; set; }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	public void Start ()
	{
		// Copied once, so changing levelBounds later does not move the clamp limits or the walls
		// already built.
		_min = levelBounds.min;
		_max = levelBounds.max;
		isFollowing = true;
		mCamera = this.GetComponent<Camera>();
		this.CreateBoundColliders();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	public void Update ()
	{
		// With following off, the camera is pulled toward the origin, clamped into the bounds.
		float x = 0f, y = 0f;
		if (isFollowing)
		{
			x = target.transform.position.x;
			y = target.transform.position.y;
		}

		// Half the visible width is orthographicSize times the aspect ratio: size 5 on a 1920x1080
		// screen gives about 8.89, so x stays between _min.x + 8.89 and _max.x - 8.89.
		float camHalfWidth = mCamera.orthographicSize * (Screen.width / (float)Screen.height);
		x = Mathf.Clamp(x, _min.x + camHalfWidth, _max.x - camHalfWidth);
		y = Mathf.Clamp(y, _min.y + mCamera.orthographicSize, _max.y - mCamera.orthographicSize/2);

		transform.position = new Vector3(x, y, transform.position.z);
	}

	/// <summary>
	/// Creates the bound colliders.
	/// </summary>
	private void CreateBoundColliders()
	{
		// The parent and its children are created at the origin, so collider centers, given in
		// local space, land on the matching world coordinates.
		GameObject levelBoundariesMake = new GameObject("(Created Level Boundaries)");
		
		GameObject leftBoundary = new GameObject("Left Boundary");
		leftBoundary.transform.parent = levelBoundariesMake.transform;
		BoxCollider leftCollider = leftBoundary.AddComponent<BoxCollider>();
		// Side walls stretch past the level's height by 2 * colliderThickness plus fallOutBuffer:
		// with thickness 20 and buffer 0, a level 10 high gets a 50-high wall centered on the
		// level's vertical middle.
		leftCollider.size = new Vector3(colliderThickness, levelBounds.height + colliderThickness * 2 + fallOutBuffer, colliderThickness);
		// Center x is xMin minus half the thickness, so the wall's inner face lies on xMin.
		leftCollider.center = new Vector3(
			levelBounds.xMin - colliderThickness * 0.5f,
			levelBounds.y + levelBounds.height * 0.5f - fallOutBuffer * 0.5f,
		0f);
		
		DrawABlackPlane(leftBoundary, leftCollider.bounds);
		
		GameObject rightBoundary = new GameObject("Right Boundary");
		rightBoundary.transform.parent = levelBoundariesMake.transform;
		
		BoxCollider rightCollider = rightBoundary.AddComponent<BoxCollider>();
		rightCollider.size = new Vector3(colliderThickness, levelBounds.height + colliderThickness * 2 + fallOutBuffer, colliderThickness);
		rightCollider.center = new Vector3(
			levelBounds.xMax + colliderThickness * 0.5f,
			levelBounds.y + levelBounds.height * 0.5f - fallOutBuffer * 0.5f,
		0);
		
		DrawABlackPlane(rightBoundary, rightCollider.bounds);
		
		GameObject topBoundary = new GameObject("Top Boundary");
		topBoundary.transform.parent = levelBoundariesMake.transform;
		
		BoxCollider topCollider = topBoundary.AddComponent<BoxCollider>();
		// The top wall spans the width plus both side thicknesses, so it meets the side walls'
		// outer faces, and it sits 5 units above flush with yMax.
		topCollider.size = new Vector3(levelBounds.width + colliderThickness * 2, colliderThickness, colliderThickness);
		topCollider.center = new Vector3(
			levelBounds.x + levelBounds.width * 0.5f,
			levelBounds.yMax + colliderThickness * 0.5f + 5f,
		0);
		
		GameObject bottomBoundary = new GameObject("Bottom Boundary (Including Fallout Buffer)");
		bottomBoundary.transform.parent = levelBoundariesMake.transform;
	}
	
	/// <summary>
	/// Draw a black square around the level to cover-up the area behind the colliders.
	/// </summary>
	/// <param name="gObj">G object.</param>
	/// <param name="planeBounds">Plane bounds.</param>
	private void DrawABlackPlane(GameObject gObj, Bounds planeBounds)
	{
		Mesh mesh = new Mesh();
		mesh.name = "PlaneMesh";
		mesh.Clear();
		
		MeshFilter meshFilter;
		MeshRenderer meshRenderer;
		Material mat;
		
		// Builds a four-vertex quad over the XY extent of the given bounds at z -1.01, ignoring
		// the bounds' depth.
		Vector3[] vertices = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] triangles = new int[6];

		mesh.vertices = new Vector3[4];
		mesh.uv = new Vector2[4];
		mesh.triangles = new int[6];

		// Populate the arrays
		vertices[0] = new Vector3(planeBounds.min.x, planeBounds.min.y, -1.01f);
		vertices[1] = new Vector3(planeBounds.max.x, planeBounds.min.y, -1.01f);
		vertices[2] = new Vector3(planeBounds.min.x, planeBounds.max.y, -1.01f);
		vertices[3] = new Vector3(planeBounds.max.x, planeBounds.max.y, -1.01f);
		
		uv[0] = new Vector2(0.001f, 0.001f);
		uv[1] = new Vector2(0.999f, 0.001f);
		uv[2] = new Vector2(0.001f, 0.999f);
		uv[3] = new Vector2(0.999f, 0.999f);
		
		// Two triangles, 0-2-1 and 1-2-3, share the diagonal from vertex 1 to 2; both wind
		// clockwise as seen from negative z, the side Unity renders.
		triangles[0] = 0;
		triangles[1] = 2;
		triangles[2] = 1;
		triangles[3] = 1;
		triangles[4] = 2;
		triangles[5] = 3;
		
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		// Normals and bounds are derived from vertices and triangles, so they are recomputed only
		// after both are assigned.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		// Set up game object with mesh;
		meshFilter = (MeshFilter) gObj.AddComponent(typeof(MeshFilter));
		meshFilter.mesh = mesh;
		// Reading material on the renderer gives this object its own material instance, so tinting
		// it black affects only this quad.
		meshRenderer = (MeshRenderer)gObj.AddComponent(typeof(MeshRenderer));
		
		mat = null;
		if (mat)
			meshRenderer.GetComponent<Renderer>().material = mat;
		else
			meshRenderer.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f);
	}
	
	// A visual reference of the bounds, if you use this script in your level.
	void OnDrawGizmos()
	{
		// Editor-only outline at z 0, drawn from the live levelBounds rather than the cached
		// _min/_max.
		Gizmos.color = Color.yellow;
		Vector3 pos1 = new Vector3(levelBounds.xMin, levelBounds.yMax, 0);
		Vector3 pos2 = new Vector3(levelBounds.xMin, levelBounds.yMin, 0);
		Vector3 pos3 = new Vector3(levelBounds.xMax, levelBounds.yMax, 0);
		Vector3 pos4 = new Vector3(levelBounds.xMax, levelBounds.yMin, 0);
		
		Gizmos.DrawLine(pos1, pos2);
		Gizmos.DrawLine(pos2, pos4);
		Gizmos.DrawLine(pos4, pos3);
		Gizmos.DrawLine(pos3, pos1);
	}

	//
	//variables
	//
	public GameObject target;
	/// <summary>
	/// x and y are the lower-left corner in world units; Start, the walls and the gizmo all derive
	/// from this rectangle.
	/// </summary>
	public Rect levelBounds;
	/// <summary>
	/// Wall thickness in world units, also added to the wall lengths.
	/// </summary>
	private float colliderThickness = 20f;
	/// <summary>
	/// Grows the side walls downward: size gains the buffer while the center drops by half of it,
	/// so the top edge stays put.
	/// </summary>
	private float fallOutBuffer = 0.0f;
	
	private Vector3 _min, _max;
	private Camera mCamera;

}
