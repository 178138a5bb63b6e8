using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flock of boids: it makes them on Awake and flocks each of them every frame, with the rules
/// tuned by its fields.
/// </summary>
public class Flock : MonoBehaviour
{
	/// <summary>
	/// How many boids the flock makes.
	/// </summary>
	public int BoidsCount = 20;
	
	/// <summary>
	/// The world the flock lives in.
	/// </summary>
	public Boids World;
	
	public float SeparationDist = 3;
	public float DefaultPerceptionRange = 8;
	public int MaxFriendsVisible = 10;
	public bool SeeAll;
	
	public float MinUrgency = 0.05f;
	public float MaxUrgency = 0.1f;
	public float MaxSpeed = 1;
	public float DesiredSpeed = 0.5f;
	public float MaxChange = 0.1f;
	
	/// <summary>
	/// The height above the world origin at which the boids are drawn.
	/// </summary>
	public float FlockHeight = 10;
	
	/// <summary>
	/// Half the size of the area the boids wrap around in, in x and y (world z).
	/// </summary>
	public Vector3 ConstraintSize = new Vector3(100, 100, 0);
	
	public bool ReactToPredators;
	public bool RestingPossible;
	public float RestingTime = 5;
	
	/// <summary>
	/// Places that draw the boids and where they may rest.
	/// </summary>
	public Transform[] Attractors = new Transform[0];
	
	/// <summary>
	/// Scene objects that the boids flee from as from predators.
	/// </summary>
	public Transform[] RemotePredators = new Transform[0];
	
	/// <summary>
	/// The flock's boids.
	/// </summary>
	[HideInInspector]
	public List<Boid> Boids = new List<Boid>();
	
	/// <summary>
	/// The boids of the world's predator flock; empty when there is none.
	/// </summary>
	[HideInInspector]
	public List<Boid> BoidsPredators = new List<Boid>();
	
	void Awake()
	{
		for (int i = 0; i < BoidsCount; i++)
		{
			Boids.Add(new Boid(this));
		}
	}
	
	void Start()
	{
		// Taken in Start, when the predator flock has made its boids in Awake.
		if (World.Predators != null)
		{
			BoidsPredators = World.Predators.Boids;
		}
	}
	
	void Update()
	{
		for (int i = 0; i < Boids.Count; i++)
		{
			Boids[i].FlockIt();
		}
	}
}
