/*
 * Builds a quad that covers the camera's whole view at nine tenths of its far clip distance,
 * parented to the camera so it moves with it.
 */
using UnityEngine;

// A quad filling the camera's view far behind the level, carried with the camera.
public class Background : MonoBehaviour
{
	public void Create(Camera cam, Material material)
	{
		transform.SetParent(cam.transform, false);
		float depth = cam.farClipPlane * 0.9f;
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		for (int i = 0; i < 4; i++)
		{
			// For i = 0..3 the uv is (0,0), (1,0), (0,1), (1,1); each viewport corner at that
			// depth is put into local space, so the quad keeps the view's shape as it was at
			// Create.
			uvs[i] = new Vector2(i % 2, i / 2);
			vertices[i] = transform.InverseTransformPoint(cam.ViewportToWorldPoint(new Vector3(uvs[i].x, uvs[i].y, depth)));
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = new int[] { 0, 2, 3, 0, 3, 1 };
		mesh.RecalculateBounds();
		gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
	}
}
