using UnityEngine;

/// <summary>
/// The world that flocks live in: the flock the others flee from and the sprite batch that draws
/// every boid.
/// </summary>
public class Boids : MonoBehaviour
{
	/// <summary>
	/// The predators' flock, which the flocks that react to predators flee from; may be empty.
	/// </summary>
	[NullIsOK]
	public Flock Predators;
	
	/// <summary>
	/// Draws one sprite per boid each frame.
	/// </summary>
	public SpriteManager spriteManaga;
	
	/// <summary>
	/// Scales v to the given length; a negative length turns it around. A zero vector stays zero.
	/// </summary>
	public static void ChangeMagnitude(ref Vector2 v, float magnitude)
	{
		float fLength = v.magnitude;
		if (fLength > 0)
		{
			v = v * (magnitude / fLength);
		}
	}
}
