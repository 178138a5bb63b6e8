/*
 * Builds a cubic Hermite spline through the positions of this object's child transforms, in
 * sibling order, and maps a normalized time from 0 to 1 onto it. Init reads each child and shifts
 * it along its own yaw by GlobalOffset plus any per-node offset. AddNode stores each point and
 * sums the straight-line distances, then BuildSpline derives a tangent for every node. GetPosition
 * turns a time into a distance along those chords, picks the segment and evaluates it with
 * GetPositionOnCubic. Generate samples the curve into a strip mesh, and InsertNodeAt reorders and
 * renames children; Init must run again after children change.
 */
using UnityEngine;

using System.Xml.Serialization;

[AddComponentMenu("Util/RNS")]
public class RNS : PathBase {
	// =================================================================================
	// CLASS: RNSData 
	// =================================================================================
	public class RNSData {
		public Vector3 position;
		// tmp variables
		public Vector3 velocity;
		/// <summary>
		/// Chord length from this node to the next one. AddNode fills it when the following node
		/// arrives, so the last node keeps 0.
		/// </summary>
		public float distance;
	}

	// =================================================================================
	// PUBLIC 
	// =================================================================================
	public Color ColorGizmos = Color.white;
	/// <summary>
	/// Time increment between gizmo samples; the default 0.001 draws about 1000 line segments.
	/// </summary>
	public float Step = 0.001f;

	/// <summary>
	/// GetAngle interpolates from StartAngle at time 0 to EndAngle at time 1, independently of the
	/// curve's own direction.
	/// </summary>
	public float StartAngle;
	public float EndAngle;

	// =================================================================================
	// PRIVATE 
	// =================================================================================
	private RNSData[] m_Nodes = new RNSData[0];

	public float GlobalOffset; // odległość od środka spline
	public float[] NodesOffsets; // offset każdego z node'ów dodawany do GlobalOffset

	/// <summary>
	/// Sum of chord distances between consecutive nodes, not the true curve length; GetPosition and
	/// Generate both measure along it.
	/// </summary>
	private float m_fLength;
	private float m_fLengthInv;
	private int m_nNodesCount;
	/// <summary>
	/// Hermite basis filled in Init; its rows give the t³, t², t and constant weights of start
	/// point, end point, start tangent and end tangent.
	/// </summary>
	private Matrix4x4 m_mHermite;
	public int pathID;

	[NullIsOK]
	//debugtest
	public Transform DebugTestObject;
	public bool DebugTestRotation;

	private float m_fDebugTestPosition;

	// =================================================================================
	// CONSTRUCTORS / DESTRUCTORS 
	// =================================================================================
	private void Awake()
	{
		Init();	
	}
				
	// =================================================================================
	// METHODS
	// =================================================================================
	void OnDrawGizmosSelected()
	{
		// Rebuilt on every gizmo draw so edits to child transforms or offsets show at once in the
		// editor.
		Init();
		
		Gizmos.color = ColorGizmos;

		if (m_nNodesCount > 1) 
		{
			Vector3 A = GetPosition (0f), B;
			// Sampling stops at the last time below 1, so the drawn line can end up to one Step
			// short of the last node.
			float time = 0f + 0.0001f;
			do 
			{
				B = GetPosition(time);
				Gizmos.DrawLine (A, B);
				time += Step;
				A = B;
			} while(time < 1f);
		}
	}

	void Reset()
	{
		// Unity calls Reset when the component is added or reset, giving each new path a random
		// gizmo colour.
		ColorGizmos = new Color( Random.Range( 0f, 1f ), Random.Range( 0f, 1f ), Random.Range( 0f, 1f ) );
	}

	public override Vector3 GetPosition(float time) {
		
		// Times at or past 1 return the last node, and times at or below 0 return the first, so
		// callers may pass unclamped values.
		if(time >= 1.0f){
			return m_Nodes[m_Nodes.Length - 1].position;
		}

		// standard checks; a single node is the whole path
		if( time <= 0f || m_Nodes.Length == 1 )
			return m_Nodes[0].position;

		
		// ====================================
		// czas na który zostanie policzona poz
		float outTime = time * m_fLength;

		// czas spliny - połączenia dotychcz 
		float curTime = 0f;
		int index = 0;

		
		// Walks segments until the accumulated chord length would pass outTime. Example: distances
		// 2 and 3 give length 5; time 0.6 gives outTime 3; segment 0 is skipped since 0+2<3;
		// segment 1 stops the loop; normTime becomes (3-2)/3 ≈ 0.33.
		while( (curTime + m_Nodes[index].distance) < outTime && index < m_Nodes.Length)
		{
			curTime += m_Nodes[index].distance;
			index++;
					
		}

		// Keeps index on a segment that has a following node, since index+1 is read below.
		if(index >= m_Nodes.Length - 1)
				index = m_Nodes.Length - 2;

		float normTime = outTime - curTime;
		normTime /= m_Nodes[index].distance;

		// Both tangents are scaled by this segment's chord length because the cubic is evaluated
		// over a local 0 to 1 parameter rather than over distance.
		Vector3 velocityA = m_Nodes[index].velocity*m_Nodes[index].distance;
		Vector3 velocityB = m_Nodes[index + 1].velocity*m_Nodes[index].distance;

		return GetPositionOnCubic(m_Nodes[index].position, velocityA, m_Nodes[index + 1].position, velocityB, normTime);
	}

	public override float GetAngle(float time) {
		// Mathf.Lerp clamps time to 0..1; with StartAngle 0 and EndAngle 90, time 0.5 gives 45
		// degrees.
		return Mathf.Lerp(StartAngle, EndAngle, time);
	}

	public override Mesh Generate(float fWidth, float fLenght, int nDotsAfter, Rect rLineUV, Rect rDotUV) 
	{
		Init();
		// outputs
		if (m_Nodes.Length < 2)
			return null;

		// Quad count is the chord length divided by the piece length, truncated: length 10 with
		// fLenght 3 gives 3 quads and 12 vertices.
		int iLenghtParts = (int)(m_fLength / fLenght);
		int nVertexCount = iLenghtParts * 4;
		int nTriangleCount = nVertexCount * 6;
		Vector3[] vertices = new Vector3[nVertexCount];
		Vector2[] uvs = new Vector2[nVertexCount];
		int[] tris = new int[nTriangleCount];

		// creating
		Vector3[] baseVertices = new Vector3[2];
		baseVertices[0] = new Vector3(-fWidth / 2f, 0f, 0f);
		baseVertices[1] = new Vector3(fWidth / 2f, 0f, 0f);

		// standard@line UV mapping
		Vector2[] UVsLine = new Vector2[4];
		// Vertex slots 0 and 1 are the left and right edge at the previous sample, and 2 and 3 at
		// the current one. So u runs across the width and v along the path.
		UVsLine[0].x = rLineUV.xMin;
		UVsLine[0].y = rLineUV.yMin;

		UVsLine[1].x = rLineUV.xMax;
		UVsLine[1].y = rLineUV.yMin;

		UVsLine[2].x = rLineUV.xMin;
		UVsLine[2].y = rLineUV.yMax;

		UVsLine[3].x = rLineUV.xMax;
		UVsLine[3].y = rLineUV.yMax;

		// standard@dot UV mapping
		Vector2[] UVsDot = new Vector2[4];
		UVsDot[0].x = rDotUV.xMin;
		UVsDot[0].y = rDotUV.yMin;

		UVsDot[1].x = rDotUV.xMax;
		UVsDot[1].y = rDotUV.yMin;

		UVsDot[2].x = rDotUV.xMin;
		UVsDot[2].y = rDotUV.yMax;

		UVsDot[3].x = rDotUV.xMax;
		UVsDot[3].y = rDotUV.yMax;

		// counting
		Vector3 lastPos, actPos, dir, newPos;
		Quaternion rot;
		
		float time = 0f;
		float lenInc = 1f / (float)iLenghtParts;
		int dotIndex = 0, triIndex = 0;

		// Positions are offset by this object's world position only; its rotation and scale are
		// not taken out.
		lastPos = GetPosition(0f) - this.transform.position;
		time += lenInc;
		for (int i = 0; i < iLenghtParts; i++)
		{
			// Clamps the last sample, which float accumulation of lenInc can push slightly past 1.
			if(time > 1f)
				time = 1f;
			actPos = GetPosition(time) - this.transform.position;

			dir = actPos;
			dir -= lastPos;
			
			// Vector3.Angle is unsigned, so the sign of the cross product's y picks the turn
			// direction. The rotation is about world up only, so height changes in dir do not tilt
			// the strip.
			if(Vector3.Cross(dir, Vector3.forward).y > 0f)
				rot = Quaternion.AngleAxis( -Vector3.Angle(dir, Vector3.forward), Vector3.up);
			else
				rot = Quaternion.AngleAxis( Vector3.Angle(dir, Vector3.forward), Vector3.up);

			// dodaje pierwsze verticies
			if(i == 0)
			{
				vertices[0] = rot*baseVertices[0]+lastPos;
				vertices[1] = rot*baseVertices[1]+lastPos;
			}
			else
			// skopiuj vertex-y z poprzedniego do panela
			{
				// Each quad gets its own four vertices, copying the previous quad's end edge, so
				// neighbouring quads can carry different UVs.
				vertices[dotIndex] = vertices[dotIndex-2];
				vertices[dotIndex+1] = vertices[dotIndex-1];
			}

			dotIndex += 2;

			
			for (int j = 0; j < baseVertices.Length; j++)
			{
				// set dots
				newPos = rot * baseVertices[j] + actPos;
				vertices[dotIndex] = newPos;
				dotIndex++;
			}
			
			Vector2[] dotsUV;

			// normal dots
			if(nDotsAfter == 0)
				dotsUV = UVsLine;
			else
			{
				// Every nDotsAfter-th quad, counting from the first, uses the dot UVs. With 3 that
				// is quads 0, 3, 6…; a value of 0 turns dots off.
				if(i%nDotsAfter == 0)
					dotsUV = UVsDot;
				else
					dotsUV = UVsLine;
			}

			// assign any UVs to created dot
			for (int j = 0; j < 4; j++)
			{
				uvs[dotIndex-4 + j] = dotsUV[j];
			}

			
			/*** TRIS ***/
			// 0 2
			// 1 3
			// sets tri geometry

			tris[triIndex++] = dotIndex - 4;
			tris[triIndex++] = dotIndex - 1;
			tris[triIndex++] = dotIndex - 3;

			// The first triangle is previous-left, current-right, previous-right; this one is
			// current-left, current-right, previous-left.
			tris[triIndex++] = dotIndex - 2;
			tris[triIndex++] = dotIndex - 1;
			tris[triIndex++] = dotIndex - 4;

			lastPos = actPos;
			time += lenInc;
		}

		// create mesh
		Mesh mesh = new Mesh();
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.subMeshCount = 1;
		mesh.SetTriangles(tris,0);
		mesh.Optimize();

		return mesh;
	}

	public Mesh Generate(float fWidth, float fLenght, int nDotsAfter) {
		// Default atlas: the lower half of the texture (v 0 to 0.5) is used for line quads and the
		// upper half for dot quads.
		Rect defLine = new Rect(0f, 0f, 1f, 0.5f);
		Rect defDot = new Rect(0f, 0.5f, 1f, 0.5f);

		return Generate(fWidth, fLenght, nDotsAfter, defLine, defDot);
	}

	public void InsertNodeAt(Transform node, int idx)
	{
		// The node must be unparented. idx may equal childCount, which appends the node at the
		// end.
		if(node.parent != null)
		{
			// # Node has parent - skip inserting
			throw new System.InvalidOperationException("Węzeł ma rodzica!");
		}

		if(idx < 0 || idx > this.transform.childCount)
		{
			// # Throw index out of range exception
			throw new System.IndexOutOfRangeException();
		}

		// # Insert node into specified index
		string format = "{0:000}{1}{2}"; // 0 - index, 1 - separator, 2 - name
		string separator = "$";

		Transform parent = this.transform;
		Transform[] nodeList = new Transform[parent.childCount+1];

		int nIndex = 0;

		// Detaches children from the front so GetChild(0) yields the next one in sibling order,
		// skipping slot idx; children A, B with idx 1 give A, node, B.
		while(parent.childCount != 0)
		{
			if(nIndex == idx)
				nIndex++;

			Transform trans = parent.GetChild(0);
			nodeList[nIndex] = trans;
			trans.parent = null;
			nIndex++;
		}

		nodeList[idx] = node;

		// Reparenting in list order rebuilds the sibling order Init reads, and names get an index
		// prefix: 000$A, 001$node, 002$B.
		for(int i = 0; i < nodeList.Length; i++)
		{
			Transform trans = nodeList[i];

			FormatNodeName(trans, format, separator, i);

			trans.parent = parent;
		}
	}
	// =================================================================================
	// ACCESS MEMBERS 
	// =================================================================================
	public override float Length {
		get {
			return m_fLength;
		}
	}

	public override float LengthInv {
		get {
			return m_fLengthInv;
		}
	}

	public float DebugTestPosition
	{
		get{ return m_fDebugTestPosition; }
		set
		{
			m_fDebugTestPosition = value;
			if(DebugTestObject != null)
			{
				// Moves DebugTestObject to that point on the path and, when DebugTestRotation is
				// set, gives it GetAngle's yaw.
				DebugTestObject.position = GetPosition(m_fDebugTestPosition);
				if(DebugTestRotation)
					DebugTestObject.rotation = Quaternion.Euler(0f, GetAngle(m_fDebugTestPosition), 0f);

			}
		}

	}
	// =================================================================================
	// HELPERS
	// =================================================================================

	private void FormatNodeName(Transform node, string format, string separator, int nIndex)
	{
		// Strips everything up to and including the first separator, so 000$A becomes 002$A. A
		// name with no separator is kept whole, because IndexOf gives -1 and Substring(0) keeps
		// all of it; a name starting with the separator is also kept whole.
		string oldName = node.name;

		int index = oldName.IndexOf(separator);
		if(index != 0)
		{
			if(index+1 == oldName.Length)
				oldName = string.Empty;
			else oldName = oldName.Substring(index+1);
		}

		node.name = string.Format(format, nIndex, separator, oldName);
	}

	// #PRIVATE METHODS

	private Vector3 GetPositionOnCubic(Vector3 startPos, Vector3 startVel, Vector3 endPos, Vector3 endVel, float time)
	{		
		// Vector3 rows get w = 0. The basis turns them into rows of polynomial coefficients, and
		// the transposed product with (t³, t², t, 1) sums them, so t = 0 yields startPos and t = 1
		// yields endPos.
		Matrix4x4 u = new Matrix4x4();
		u.SetRow(0, startPos);
		u.SetRow(1, endPos);
		u.SetRow(2, startVel);
		u.SetRow(3, endVel);
		
		
		u = m_mHermite * u;			
		
		Vector4 tVector = new Vector4( time*time*time, time*time, time, 1);
		
		return u.transpose * tVector;
	}

	private void Init()
	{
		m_mHermite.SetRow(0, new Vector4(  2, -2,  1,  1  ));
		m_mHermite.SetRow(1, new Vector4( -3,  3, -2, -1  ));
		m_mHermite.SetRow(2, new Vector4(  0,  0,  1,  0  ));
		m_mHermite.SetRow(3, new Vector4(  1,  0,  0,  0  ));
		
		// reset
		m_Nodes = new RNSData[this.transform.childCount];
		m_nNodesCount = 0;
		
		
		for (int i = 0; i < this.transform.GetChildCount(); i++)
		{
			Transform point = this.transform.GetChild(i);

			float fOffset = GlobalOffset;
			// Nodes beyond the end of NodesOffsets use GlobalOffset alone.
			if(NodesOffsets.Length > i)
				fOffset += NodesOffsets[i];
			// The offset follows the node's yaw in the horizontal plane; yaw 90 with offset 2
			// moves the node by (2, 0, 0).
			Vector3 vOffset = Quaternion.AngleAxis( point.eulerAngles.y, Vector3.up ) * Vector3.forward * fOffset;

			AddNode(point.position + vOffset);
		}

		// build spline
		if (m_nNodesCount > 1)
			BuildSpline();
	}
	
	private void AddNode(Vector3 pos)
	{
		RNSData newData = new RNSData();
		// add distance to last node
		if(m_nNodesCount == 0)
		{
			m_fLength = 0f;
		}
		else
		{
			m_Nodes[m_nNodesCount-1].distance = (m_Nodes[m_nNodesCount-1].position - pos).magnitude;
			m_fLength += m_Nodes[m_nNodesCount-1].distance ;
		}

		// Refreshed on every node so the final value matches the full length; with a single node
		// the length is 0 and the float division gives infinity.
		m_fLengthInv = 1f / m_fLength;
		
		// add node
		newData.position = pos;
		m_Nodes[m_nNodesCount] = newData;
		m_nNodesCount++;
	}
	
	private void BuildSpline()
	{
		Vector3 V1, V2;		
		// Interior tangents are the normalized difference of the unit vectors toward the next and
		// previous nodes, bisecting the turn. For (0,0,0), (1,0,0), (2,0,0) the middle tangent is
		// (1,0,0).
		for (int i = 1; i < m_nNodesCount-1; i++)
		{
			V1 = m_Nodes[i+1].position - m_Nodes[i  ].position;
			V2 = m_Nodes[i-1].position - m_Nodes[i  ].position;
			
			V1.Normalize();
			V2.Normalize();

			m_Nodes[i].velocity = V1 - V2;
			m_Nodes[i].velocity.Normalize();
		}
 
		// calculate velocities of extreme points
		m_Nodes[0].velocity = GetStartVelocity(0);
        m_Nodes[m_nNodesCount-1].velocity = GetEndVelocity(m_nNodesCount-1);
	}
	
	private Vector3 GetStartVelocity(int index)
	{
	    // Three times the unit chord direction minus the next tangent, halved, and not normalized.
	    // For two nodes (0,0,0) and (4,0,0) the next tangent is still zero, giving (1.5,0,0); the
	    // end tangent then becomes ((3,0,0)−(1.5,0,0))/2 = (0.75,0,0).
	    Vector3 initialVelocity = 3f * (m_Nodes[index+1].position - m_Nodes[index].position) / m_Nodes[index].distance;
	    return (initialVelocity - m_Nodes[index+1].velocity) * 0.5f;
	}
	
	private Vector3 GetEndVelocity(int index)
	{
	    // Mirror of the start rule, using the previous node's chord and tangent.
	    Vector3 finalVelocity = 3f * (m_Nodes[index].position - m_Nodes[index-1].position) / m_Nodes[index-1].distance;
	    return (finalVelocity - m_Nodes[index-1].velocity) * 0.5f;
	}
}
