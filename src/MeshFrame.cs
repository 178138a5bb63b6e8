/*
 * Builds a flat frame mesh with a tab hanging below it and assigns it to the MeshFilter, on Start
 * or from the Refresh context menu. The vertices form a grid of six columns by four rows plus two
 * tab tips, so the first 24 follow index = row * 6 + column. The UVs stretch the middle rows and
 * columns and map the frame to the upper half of the texture and the tab to the lower half. With
 * _SubmeshInside set, the inner panel goes to a second submesh so it can take its own material.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshFrame : MonoBehaviour
{
	public float _Width;

	public float _Height;

	public float _Margin;

	public float _AppendixWidth;

	public float _AppendixHeight;

	public float _AppendixPosition;

	public Vector3 _Offset;

	public bool _SubmeshInside;

	[ContextMenu("Refresh")]
	private void Start()
	{
		Mesh mesh = new Mesh();
		mesh.Clear();

		Vector3[] newVertices = new Vector3[26];

		// Columns run left edge, left edge + margin, tab start, tab end, right edge - margin,
		// right edge. For example, _Width 4, _Margin 0.5, _AppendixPosition -0.25 and
		// _AppendixWidth 0.5 give x -2, -1.5, -0.25, 0.25, 1.5, 2. The tab must lie between the
		// margins for the columns to stay in order.
		newVertices[0x0] = _Offset + new Vector3(-_Width/2, _Height/2, 0.0f);
		newVertices[0x1] = _Offset + new Vector3(-_Width/2 + _Margin, _Height/2, 0.0f);
		newVertices[0x2] = _Offset + new Vector3(_AppendixPosition, _Height/2, 0.0f);
		newVertices[0x3] = _Offset + new Vector3(_AppendixPosition + _AppendixWidth, _Height/2, 0.0f);
		newVertices[0x4] = _Offset + new Vector3(_Width/2 - _Margin, _Height/2, 0.0f);
		newVertices[0x5] = _Offset + new Vector3(_Width/2, _Height/2, 0.0f);

		// The second row sits _Margin below the top; rows 2 and 3 mirror rows 1 and 0 at the
		// bottom.
		newVertices[0x6] = _Offset + new Vector3(-_Width/2, _Height/2 - _Margin, 0.0f);
		newVertices[0x7] = _Offset + new Vector3(-_Width/2 + _Margin, _Height/2 - _Margin, 0.0f);
		newVertices[0x8] = _Offset + new Vector3(_AppendixPosition, _Height/2 - _Margin, 0.0f);
		newVertices[0x9] = _Offset + new Vector3(_AppendixPosition + _AppendixWidth, _Height/2 - _Margin, 0.0f);
		newVertices[0xA] = _Offset + new Vector3(_Width/2 - _Margin, _Height/2 - _Margin, 0.0f);
		newVertices[0xB] = _Offset + new Vector3(_Width/2, _Height/2 - _Margin, 0.0f);

		newVertices[0xC] = _Offset + new Vector3(-_Width / 2, -_Height / 2 + _Margin, 0.0f);
		newVertices[0xD] = _Offset + new Vector3(-_Width/2 + _Margin, -_Height/2 + _Margin, 0.0f);
		newVertices[0xE] = _Offset + new Vector3(_AppendixPosition, -_Height/2 + _Margin, 0.0f);
		newVertices[0xF] = _Offset + new Vector3(_AppendixPosition + _AppendixWidth, -_Height/2 + _Margin, 0.0f);
		newVertices[0x10] = _Offset + new Vector3(_Width/2 - _Margin, -_Height/2 + _Margin, 0.0f);
		newVertices[0x11] = _Offset + new Vector3(_Width/2, -_Height/2 + _Margin, 0.0f);

		newVertices[0x12] = _Offset + new Vector3(-_Width / 2, -_Height / 2, 0.0f);
		newVertices[0x13] = _Offset + new Vector3(-_Width/2 + _Margin, -_Height/2, 0.0f);
		newVertices[0x14] = _Offset + new Vector3(_AppendixPosition, -_Height/2, 0.0f);
		newVertices[0x15] = _Offset + new Vector3(_AppendixPosition + _AppendixWidth, -_Height/2, 0.0f);
		newVertices[0x16] = _Offset + new Vector3(_Width/2 - _Margin, -_Height/2, 0.0f);
		newVertices[0x17] = _Offset + new Vector3(_Width/2, -_Height/2, 0.0f);

		// Tab tips sit below columns 2 and 3, _AppendixHeight under the bottom edge.
		newVertices[0x18] = _Offset + new Vector3(_AppendixPosition, -_Height/2 - _AppendixHeight, 0.0f);
		newVertices[0x19] = _Offset + new Vector3(_AppendixPosition + _AppendixWidth, -_Height/2 - _AppendixHeight, 0.0f);

		mesh.vertices = newVertices;

		Vector2[] newUV = new Vector2[0x1A];
		// The repeated u values 0.25 and 0.75 make the tab columns stretch with the centre, and
		// rows 1 and 2 share v 0.75, so only the margin strips keep fixed texture areas; the tab
		// tips reach v 0.
		newUV[0x0] = new Vector2(0.0f, 1.0f);
		newUV[0x1] = new Vector2(0.25f, 1.0f);
		newUV[0x2] = new Vector2(0.25f, 1.0f);
		newUV[0x3] = new Vector2(0.75f, 1.0f);
		newUV[0x4] = new Vector2(0.75f, 1.0f);
		newUV[0x5] = new Vector2(1.0f, 1.0f);
		newUV[0x6] = new Vector2(0.0f, 0.75f);
		newUV[0x7] = new Vector2(0.25f, 0.75f);
		newUV[0x8] = new Vector2(0.25f, 0.75f);
		newUV[0x9] = new Vector2(0.75f, 0.75f);
		newUV[0xA] = new Vector2(0.75f, 0.75f);
		newUV[0xB] = new Vector2(1.0f, 0.75f);
		newUV[0xC] = new Vector2(0.0f, 0.75f);
		newUV[0xD] = new Vector2(0.25f, 0.75f);
		newUV[0xE] = new Vector2(0.25f, 0.75f);
		newUV[0xF] = new Vector2(0.75f, 0.75f);
		newUV[0x10] = new Vector2(0.75f, 0.75f);
		newUV[0x11] = new Vector2(1.0f, 0.75f);
		newUV[0x12] = new Vector2(0.0f, 0.5f);
		newUV[0x13] = new Vector2(0.25f, 0.5f);
		newUV[0x14] = new Vector2(0.25f, 0.5f);
		newUV[0x15] = new Vector2(0.75f, 0.5f);
		newUV[0x16] = new Vector2(0.75f, 0.5f);
		newUV[0x17] = new Vector2(1.0f, 0.5f);
		newUV[0x18] = new Vector2(0.25f, 0.0f);
		newUV[0x19] = new Vector2(0.75f, 0.0f);
		mesh.uv = newUV;

		Vector3[] newNormals = new Vector3[0x1A];
		for (int i = 0; i < newNormals.Length; i++)
		{
			// Every normal points along -Z, as for a flat panel.
			newNormals[i] = new Vector3(0f, 0f, -1f);
		}
		mesh.normals = newNormals;
		mesh.RecalculateBounds();

		if (_SubmeshInside)
		{
			mesh.subMeshCount = 2;
			// Border strips plus the tab quad make 26 triangles; the 6 triangles of the inner
			// quads bounded by vertices 7 to 16 go to submesh 1.
			int[] appendix = new int[]{
				0x0, 0x1, 0x6, 0x6, 0x1, 0x7, 0x7, 0x1, 0x2, 0x2, 
				0x8, 0x7, 0x8, 0x2, 0x3, 0x8, 0x3, 0x9, 0x9, 0x3, 
				0x4, 0x4, 0xa, 0x9, 0x5, 0xa, 0x4, 0x5, 0xb, 0xa, 
				0x6, 0x7, 0xc, 0xc, 0x7, 0xd, 0x10, 0xa, 0xb, 0x10, 
				0xb, 0x11, 0x12, 0xc, 0xd, 0xd, 0x13, 0x12, 0x13, 0xd, 
				0xe, 0xe, 0x14, 0x13, 0x14, 0xe, 0xf, 0xf, 0x15, 0x14, 
				0x15, 0xf, 0x10, 0x10, 0x16, 0x15, 0x16, 0x10, 0x11, 0x11, 
				0x17, 0x16, 0x18, 0x14, 0x15, 0x15, 0x19, 0x18
			};
			mesh.SetTriangles(appendix, 0);
			int[] panel = new int[]
			{
				0x7, 0x8, 0xd, 0xd, 0x8, 0xe, 0xe, 0x8, 0x9, 0x9, 
				0xf, 0xe, 0x9, 0xa, 0xf, 0xf, 0xa, 0x10
			};
			mesh.SetTriangles(panel, 1);
		}
		else
		{
			// All 32 triangles: the 15 grid quads plus the tab quad, two triangles each.
			int[] inOneSubmesh = new int[]{
				0x0, 0x1, 0x6, 0x6, 0x1, 0x7, 0x7, 0x1, 0x2, 0x2, 
				0x8, 0x7, 0x8, 0x2, 0x3, 0x8, 0x3, 0x9, 0x9, 0x3, 
				0x4, 0x4, 0xa, 0x9, 0x5, 0xa, 0x4, 0x5, 0xb, 0xa, 
				0x6, 0x7, 0xc, 0xc, 0x7, 0xd, 0x7, 0x8, 0xd, 0xd, 
				0x8, 0xe, 0xe, 0x8, 0x9, 0x9, 0xf, 0xe, 0x9, 0xa, 
				0xf, 0xf, 0xa, 0x10, 0x10, 0xa, 0xb, 0x10, 0xb, 0x11, 
				0x12, 0xc, 0xd, 0xd, 0x13, 0x12, 0x13, 0xd, 0xe, 0xe, 
				0x14, 0x13, 0x14, 0xe, 0xf, 0xf, 0x15, 0x14, 0x15, 0xf, 
				0x10, 0x10, 0x16, 0x15, 0x16, 0x10, 0x11, 0x11, 0x17, 0x16, 
				0x18, 0x14, 0x15, 0x15, 0x19, 0x18
			};
			mesh.triangles = inOneSubmesh;
		}

		mesh.Optimize();
		// Each run creates a new Mesh; the random value only gives it a name.
		mesh.name = UnityEngine.Random.value.ToString();
		gameObject.GetComponent<MeshFilter>().mesh = mesh;

	}

}
