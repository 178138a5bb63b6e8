// Stand-in for the Standard Assets water script (Water, with the game's wave_speed field): keeps its settings, renders nothing.
using UnityEngine;

/// <summary>Water surface settings: reflection texture size and the wave speeds.</summary>
public class Water : MonoBehaviour
{
	public int m_TextureSize = 256;
	public Vector4 wave_speed;
}
