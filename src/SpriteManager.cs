/*
 * Batches up to SpritesNumber identical textured quads into one mesh that is refreshed each frame.
 * Build allocates every array once, fixes the triangle list and the base quad's shape, anchor and
 * UVs, and uploads a first mesh. During the frame, each drawSprite call places a quad into the
 * next free slot. LateUpdate then runs clearQueue, which parks unused slots at x 500, uploads
 * vertices and UVs, and resets the slot counter; normals, colours and triangles are only written
 * in Build.
 */
using UnityEngine;

[AddComponentMenu("Util/SpriteManager")]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]
public class SpriteManager : MonoBehaviour
{
	public enum eZaczepienie
	{
		LewyGorny,
		PrawyGorny,
		LewyDolny,
		PrawyDolny,
		Center
	}; 
	 
	/// <summary>
	/// Chooses which corner, or the centre, of the quad sits at the position passed to drawSprite.
	/// </summary>
	public eZaczepienie Zaczepienie = eZaczepienie.LewyGorny;
	
	public int SpritesNumber = 1;
	
	public Vector2 UvStart = new Vector2();
	public Vector2 UvEnd = new Vector2();
	
	private Vector3[] baseVertices;
	private Vector3[] newVertices;
	private Vector3[] newNormals;
	private Color[] newColors;
	private int[] newTriangles;
	
	private Vector2[] baseUVs;
	private Vector2[] newUVs;
	
	private Quaternion rotation = new Quaternion();
	
	// cache
	private Mesh mesh;
	
	
	// cache sprites
	int queue_sprite_id;
	void Awake()
	{
		queue_sprite_id = 0;
		Build();
	}
		
	// creating sprites
	void Build()
	{
		// The base quad is 0.5 by 0.2 units, spanning x 0 to 0.5 and z 0 to -0.2 before the anchor
		// shift.
		Vector2 size = new Vector2(0.5f,0.2f);
		
		// creating containers
		baseVertices = new Vector3[4];
		baseUVs = new Vector2[4];
		newVertices = new Vector3[4 * SpritesNumber];
		newNormals = new Vector3[4 * SpritesNumber];
		newColors = new Color[4 * SpritesNumber];
		newUVs = new Vector2[4 * SpritesNumber];
		newTriangles = new int[2 * SpritesNumber * 3];
		
		for(int i = 0; i != 4*SpritesNumber; ++i)
			newColors[i] = new Color(1.0f, 1.0f, 1.0f, 0.03f);
		
		// set the first 4 verticies of the base(terrain) mesh
		baseVertices[0] = new Vector3(0, 0, 0);
		baseVertices[1] = new Vector3(size.x, 0, 0);
		baseVertices[2] = new Vector3(size.x, 0, -size.y);
		baseVertices[3] = new Vector3(0, 0, -size.y);
		
		// replace point
		Vector2 base_replace = new Vector2(0, 0); // [x = 0; y = 0]
		// The shift moves the chosen point of the quad to the origin; Center gives -0.25 on x and
		// +0.1 on z.
		if(Zaczepienie == eZaczepienie.Center)
		{
			base_replace.x -= size.x/2;
			base_replace.y += size.y/2;
		}
		
		if(Zaczepienie == eZaczepienie.PrawyGorny)
			base_replace.x -= size.x;
		
		if(Zaczepienie == eZaczepienie.LewyDolny)
			base_replace.y += size.y;
		
		if(Zaczepienie == eZaczepienie.PrawyDolny)
		{
			base_replace.x -= size.x;
			base_replace.y += size.y;
		}
		
		baseVertices[0].x += base_replace.x;
		baseVertices[0].z += base_replace.y;
		baseVertices[1].x += base_replace.x;
		baseVertices[1].z += base_replace.y;
		baseVertices[2].x += base_replace.x;
		baseVertices[2].z += base_replace.y;
		baseVertices[3].x += base_replace.x;
		baseVertices[3].z += base_replace.y;
		
		// v is flipped as 1 - y, so UvStart and UvEnd measure y from the top of the texture.
		baseUVs[0] = new Vector2(UvStart.x,1-UvStart.y);
		baseUVs[1] = new Vector2(UvEnd.x,1-UvStart.y);
		baseUVs[2] = new Vector2(UvEnd.x,1-UvEnd.y);
		baseUVs[3] = new Vector2(UvStart.x,1-UvEnd.y);
			
		createTriangles();
		
		if(mesh == null)
		{
			mesh = new Mesh();
			GetComponent<MeshFilter>().mesh = mesh;
		}
		
		mesh.Clear();
		mesh.vertices = newVertices;
		mesh.normals = newNormals;
		mesh.uv = newUVs;
		mesh.colors = newColors;
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds();
	}
	
	void LateUpdate()
	{
		clearQueue();
	}
	
	public void clearQueue()
	{
		// Fills every slot not used this frame, so only the sprites drawn since the last clear
		// stay in view.
		for(int i = queue_sprite_id; i != SpritesNumber;++i)
		{
			// ghosting
			drawSprite(new Vector3(500, 0, 0), 1.0f, 0);
		}
		
		mesh.vertices = newVertices;
		mesh.uv = newUVs;
		mesh.RecalculateBounds();
		
		// reset to zero for next round
		queue_sprite_id = 0;
	}
	
	// draws a standard billboard
	public void drawSprite(Vector3 pos, float size, float angle)
	{
		// creating rotation matrix
		rotation = Quaternion.AngleAxis(angle, Vector3.up);
		
		// Calling this more than SpritesNumber times before the next clearQueue indexes past the
		// arrays and throws.
		int vertexIndex = queue_sprite_id*4;
		
		// sets in world space each verticie
		for(int i = 0; i != 4; ++i)
		{
			// Size scales the rotated, anchor-shifted corner, so the anchor stays at pos while the
			// quad turns and grows around it.
			newVertices[vertexIndex] = rotation*baseVertices[i]*size+pos;
			newUVs[vertexIndex] = baseUVs[i];
			vertexIndex++;
		}
		
		queue_sprite_id += 1;
	}
	
	private void createTriangles()
	{
		int idx = 0, vidx = 0;
		
		for(int i = 0; i != SpritesNumber;++i)
		{
			// setting triangles
			newTriangles[idx++] = vidx;
			newTriangles[idx++] = vidx+1;
			newTriangles[idx++] = vidx+3;
			
			newTriangles[idx++] = vidx+1;
			newTriangles[idx++] = vidx+2;
			newTriangles[idx++] = vidx+3;
			
			// 2 triangles = 4 verticies
			vidx+=4;
		}
	}
	
	private void OnDrawGizmos()
	{
		
	}
}
