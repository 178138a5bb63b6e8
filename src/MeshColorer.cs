using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
public class MeshColorer : MonoBehaviour
{
	public Color Color = Color.white;

	/// <summary>
	/// Colors the given mesh.
	/// </summary>
	/// <param name="meshFilter">Mesh filter.</param>
	/// <param name="color">Color.</param>
	public static void ColorMesh (MeshFilter meshFilter, Color color)
	{
		if (meshFilter == null)
			throw new System.NullReferenceException("meshFilter == null");

		// Both branches use .mesh, which gives this renderer its own mesh instance rather than
		// editing the shared asset.
		Mesh origMesh = Application.isEditor ? meshFilter.mesh : meshFilter.mesh;
		Color[] buffer = null;

		ColorMesh(origMesh, color, ref buffer);
	}

	/// <summary>
	/// Colors the skinned mesh renderer.
	/// </summary>
	/// <param name="renderer">Renderer.</param>
	/// <param name="color">Color.</param>
	public static void ColorMesh (SkinnedMeshRenderer renderer, Color color)
	{
		if (renderer == null)
			throw new System.NullReferenceException("renderer == null");

		Color[] buffer = null;

		// This writes to sharedMesh, so every renderer using that mesh changes colour.
		ColorMesh(renderer.sharedMesh, color, ref buffer);
	}

	/// <summary>
	/// Colors the mesh.
	/// Internal method - reusing the arrays for better perfomance on method calls
	/// </summary>
	/// <param name="mesh">Mesh.</param>
	/// <param name="color">Color.</param>
	/// <param name="colorsBuffer">Colors buffer.</param>
	public static void ColorMesh (Mesh mesh, Color color, ref Color[] colorsBuffer)
	{
		if (mesh == null)
			throw new System.ArgumentException("mesh == null");

		if (colorsBuffer == null)
		{
			colorsBuffer = mesh.colors;

			if (colorsBuffer.Length == 0)
				colorsBuffer = new Color[mesh.vertexCount];
		}

		// Fill stuff up
		for (int i = 0; i < colorsBuffer.Length; i++)
			colorsBuffer[i] = color;

		// The whole array is assigned back to the mesh, since editing the array alone does not
		// update it.
		mesh.colors = colorsBuffer;
	}

	/// <summary>
	/// Colors the mesh now.
	/// </summary>
	[ContextMenu("Color mesh now")]
	public void ColorMesh ()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		ColorMesh(filter, Color);
	}

	void Awake ()
	{
		// Colours the mesh on Awake, so the Color set in the inspector applies at load.
		ColorMesh();
	}
}
