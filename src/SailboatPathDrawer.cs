/*
 * Builds a path mesh from an RNS whenever Path is assigned or the Generate context menu runs, and
 * puts it in the MeshFilter. A null path clears the mesh.
 */
using UnityEngine;

/// <summary>
/// SailboatPathDrawer - script that generates the path mesh
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SailboatPathDrawer : MonoBehaviour
{
  public int DotsAfter;
  public float SegmentWidth;
  public float SegmentLenght;
  public Rect LineUV;
  public Rect DotUV;
  public Vector3 _PathTranslation;
  RNS m_Path;
  public RNS Path
  {
    get { return m_Path; }
    set
    {
      m_Path = value;
      GenerateMesh(m_Path);
    }
  }

  [ContextMenu("Generate")]
  void Generate()
  {
    GenerateMesh(m_Path);
  }

  void GenerateMesh(RNS rns)
  {
    if (rns != null)
    {
      Mesh mesh = rns.Generate(SegmentWidth, SegmentLenght, DotsAfter, LineUV, DotUV);
      Util.MeshFilter(this).mesh = mesh;
      renderer.enabled = false;
      renderer.enabled = true;
      // Each generation also moves the transform by _PathTranslation, so repeated generations add
      // up. For example, two assignments with (0,1,0) move it up 2 units.
      transform.Translate(_PathTranslation);
    }
    else
    {
      Util.MeshFilter(this).mesh = null;
    }
  }

  void ApplyRNS(Transform nodes)
  {
  }
} // SailboatPathDrawer
