/*
 * Builds one textured quad for this object's MeshFilter from Wymiary, Pozycja, Zaczepienie and a
 * UV rectangle. Build allocates the arrays, creates the mesh the first time, and then fills it.
 * UpdateUVs and UpdateSize rewrite only the UVs or only the vertices on that mesh, and call Build
 * instead if it has not run yet. Awake builds at start, and OnDrawGizmos rebuilds each time gizmos
 * draw.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIRect")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class GUIRectC : MonoBehaviour
	{
	public bool DontDrawGizmos;
	/// <summary>
	/// Chooses which corner of the quad, or its centre, lands on Pozycja; the offset steps in Build
	/// apply it.
	/// </summary>
	public eZaczepienie Zaczepienie = eZaczepienie.LewyGorny;
	public enum eZaczepienie { LewyGorny, PrawyGorny, LewyDolny, PrawyDolny, Center};
	/// <summary>
	/// Rectangle on the texture with y measured down from the top, because Build stores 1 minus
	/// each y.
	/// </summary>
	public Vector2 UvStart = new Vector2(0.0F, 0.0F), UvEnd = new Vector2(0.0F,0.0F);
	public Vector2 Pozycja = new Vector2(0.0F, 0.0F), Wymiary= new Vector2(0.0F, 0.0F);
	
	Vector3[] newVertices;
	Vector3[] newNormals;
	int[] newTriangles;
	Vector2[] newUVs;
	Mesh mesh;

	void Awake()
	{
		Build();
	}
	
	public void Build ()
	{
		newVertices = new Vector3[4];
		newNormals = new Vector3[4];
		newUVs= new Vector2[4];
		newTriangles = new int[6];
	
		//z lewej gora
		newVertices[0]= new Vector3(0,0,0);
		newVertices[1]= new Vector3(Wymiary.x,0,0);
		newVertices[2]= new Vector3(Wymiary.x,-Wymiary.y,0);
		newVertices[3]= new Vector3(0,-Wymiary.y,0);
	
		//przesuniecie w lewo gora wzgledem
		Vector2 ofssets= Pozycja;
		// Example: Wymiary (100, 40), Pozycja (0, 0) and Center give offsets (-50, 20). The
		// corners then run from (-50, 20) to (50, -20), so the quad is centred on Pozycja.
		// LewyGorny leaves the offsets at Pozycja.
		if(Zaczepienie == eZaczepienie.Center )
		{
			ofssets.x-= Wymiary.x/2.0F;
			ofssets.y+= Wymiary.y/2.0F;
		}
		if(Zaczepienie == eZaczepienie.PrawyGorny )
			ofssets.x-=Wymiary.x;
		if(Zaczepienie == eZaczepienie.LewyDolny )
			ofssets.y+=Wymiary.y;
		if(Zaczepienie == eZaczepienie.PrawyDolny )
		{
			ofssets.x-=Wymiary.x;
			ofssets.y+=Wymiary.y;
		}
		newVertices[0].x+= ofssets.x;
		newVertices[0].y+= ofssets.y;
		newVertices[1].x+= ofssets.x;
		newVertices[1].y+= ofssets.y;
		newVertices[2].x+= ofssets.x;
		newVertices[2].y+= ofssets.y;
		newVertices[3].x+= ofssets.x;
		newVertices[3].y+= ofssets.y;
		
		// V is flipped. UvStart (0, 0) and UvEnd (0.5, 0.25) give vertex 0 the UV (0, 1) and
		// vertex 2 the UV (0.5, 0.75), which is the left half of the texture's top quarter.
		newUVs[0]= new Vector2( UvStart.x,1.0F- UvStart.y);
		newUVs[1]= new Vector2( UvEnd.x,1.0F-UvStart.y);
		newUVs[2]= new Vector2( UvEnd.x,1.0F-UvEnd.y);
		newUVs[3]= new Vector2( UvStart.x,1.0F-UvEnd.y);

		//g1
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
		
		//g2
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
		

		
		if(mesh == null)
		{
			mesh = new Mesh();		
			GetComponent<MeshFilter>().mesh = mesh;
		}
	
		// Clear drops the old data before the new arrays go in. RecalculateBounds below keeps
		// culling in step with the moved corners.
		mesh.Clear();
		mesh.vertices = newVertices;
		mesh.normals = newNormals;
		mesh.uv = newUVs;
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds ();
	}
	
	/// <summary>
	/// The live medal sprites send these three messages to pick the medal's part of the texture.
	/// </summary>
	public void SetUvStart (Vector2 uv)
	{
		UvStart = uv;
	}

	public void SetUvEnd (Vector2 uv)
	{
		UvEnd = uv;
	}

	public void RefreshUV ()
	{
		UpdateUVs();
	}

	public void UpdateUVs ()
	{
		if(newUVs == null)
			Build();
		else
		{	
		newUVs[0]= new Vector2( UvStart.x,1.0F- UvStart.y);
		newUVs[1]= new Vector2( UvEnd.x,1.0F-UvStart.y);
		newUVs[2]= new Vector2( UvEnd.x,1.0F-UvEnd.y);
		newUVs[3]= new Vector2( UvStart.x,1.0F-UvEnd.y);
		mesh.uv = newUVs;
		}	
	}
	
	public void UpdateSize ()
	{	
		if(newVertices == null)
			Build();
		else
		{	//z lewej gora
			newVertices[0]= new Vector3(0,0,0);
			newVertices[1]= new Vector3(Wymiary.x,0,0);
			newVertices[2]= new Vector3(Wymiary.x,-Wymiary.y,0);
			newVertices[3]= new Vector3(0,-Wymiary.y,0);
		
			//przesuniecie w lewo gora wzgledem
			Vector2 ofssets= Pozycja;
			if(Zaczepienie == eZaczepienie.Center )
			{
				ofssets.x-= Wymiary.x/2.0F;
				ofssets.y+= Wymiary.y/2.0F;
			}
			if(Zaczepienie == eZaczepienie.PrawyGorny )
				ofssets.x-=Wymiary.x;
			if(Zaczepienie == eZaczepienie.LewyDolny )
				ofssets.y+=Wymiary.y;
			if(Zaczepienie == eZaczepienie.PrawyDolny )
			{
				ofssets.x-=Wymiary.x;
				ofssets.y+=Wymiary.y;
			}
			
			newVertices[0].x+= ofssets.x;
			newVertices[0].y+= ofssets.y;
			newVertices[1].x+= ofssets.x;
			newVertices[1].y+= ofssets.y;
			newVertices[2].x+= ofssets.x;
			newVertices[2].y+= ofssets.y;
			newVertices[3].x+= ofssets.x;
			newVertices[3].y+= ofssets.y;		
			
			mesh.vertices = newVertices;
		}
	}
	
	void  OnDrawGizmos ()
	{
		if(DontDrawGizmos == false)
			Build();
	}
}
