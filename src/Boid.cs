using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One simulated bird. Positions and velocities live on the flock's 2D plane; x maps to world x and
/// y to world z.
/// </summary>
public class Boid {
	//A reference to the flock that the boid belongs to
	Flock currenctFlock; 
	// Position vector
	Vector2 position = Vector3.zero;
	// Velocity vector
	Vector2 velocity = Vector3.zero;

	// The actual angle of the boid on the unit circle.
	float oldYaw;
	// Will attempt to maintain the forward speed
	float speed;
	// The distance to the nearest flockmate
	float distanceToNearestFlockmate = Mathf.Infinity;
	// The nearest flockmate
	Boid nearestFlockmate = null;
	// The nearest attractor
	Transform nearestAttractor = null;

	/// <summary>
	/// While resting, flocking, cruising and attractor pull are skipped; fleeing still applies and
	/// clears this flag.
	/// </summary>
	bool isResting;
	float restingStartTime;
	/// <summary>
	/// Both distances are replaced in the constructor by the flock's separation scaled by a random
	/// 0.3 to 1.7, so each boid keeps its own spacing.
	/// </summary>
	float separationDist = 3f;
	float predatorDist = 3f;

	Vector2 nearestPredatorPosition = Vector2.zero;
	float nearestPredatorDist = Mathf.Infinity;

	/// <summary>
	/// Rebuilt every frame by SeeFriends; holds at most the flock's MaxFriendsVisible entries.
	/// </summary>
	List<Boid> visibleFriends = new List<Boid> ();


	// The perception range
	float perceptionRange = 8;


	/*
		Initialize flock parameters
	*/
	public Boid(Flock flock) {
		CurrentFlock = flock;
		perceptionRange = flock.DefaultPerceptionRange;
		separationDist = CurrentFlock.SeparationDist * Random.Range(0.3f, 1.7f);
		predatorDist = CurrentFlock.SeparationDist * Random.Range (0.3f, 1.7f);
		// Spawn spread: x in 30..70 and y in 0..40 before any world wrapping.
		position.x = 50 + Random.Range(-20f, 20f);
		position.y = 20 + Random.Range(-20f, 20f);
	}

	public Vector2 Position {
	    get { return position; }
	}

	public Vector2 Velocity {
	    get { return velocity; }
	}

	public Flock CurrentFlock {
		set { currenctFlock = value; }
		get { return currenctFlock; }
	}


/*
	Perform the animation and make sure the
	boids are headed to the right places
*/
	public void FlockIt()
	{
		Vector2 acceleration = Vector3.zero;
	
		// Advance our position
		position += velocity * Time.deltaTime * 30;
	
		// Make sure we are still resting
		CheckEndResting();
	
		SeeFriends();
		SeeAttractors();
	
		// KeepDistance and MatchHeading read nearestFlockmate, which is only set when at least one
		// friend is visible.
		if (visibleFriends.Count > 0 && !isResting)
		{
			//If there are flockmates around, avoid them
			AccumulateChanges(ref acceleration, KeepDistance());
	
			//Fly in formation
			AccumulateChanges(ref acceleration, MatchHeading());
	
			//Get though the crowd
			AccumulateChanges(ref acceleration, SteerToCenter());
		}
	
		// The predator flock itself never flees.
		if (CurrentFlock.ReactToPredators && CurrentFlock != CurrentFlock.World.Predators )
		{
			//See predators
			SeePredators();
			AccumulateChanges(ref acceleration, FleePredators());
		}
	
		if (!isResting)
		{
			//Fly around cleanly
			AccumulateChanges(ref acceleration, Cruising());
	
			//Slowly drift towards the attractors
			AccumulateChanges(ref acceleration, MoveToAttractor());
		}
	
		// Clamp the summed steering to MaxChange, e.g. an acceleration of length 4 with MaxChange
		// 1 is scaled by 0.25.
		if (acceleration.magnitude > CurrentFlock.MaxChange)
		{
			acceleration *= CurrentFlock.MaxChange / acceleration.magnitude;
		}
	
		//Modify velocity
		velocity += acceleration;
		// Speed is stored here for the next frame's Cruising, after clamping to MaxSpeed.
		if ((speed = velocity.magnitude) > CurrentFlock.MaxSpeed)
		{
			velocity *= CurrentFlock.MaxSpeed / velocity.magnitude;
			speed = CurrentFlock.MaxSpeed;
		}
	
		// Wrap before drawing so the sprite never shows outside the bounds.
		WorldBound();
	
		UpdateGameObject();
	}



	void UpdateGameObject()
	{
		//Update our instance of game object
		Boids boids = CurrentFlock.World;
		Vector3 pos = Vector3.zero;
		pos.x = position.x;
		pos.y = CurrentFlock.FlockHeight;
		pos.z = position.y;

		// Atan2(x, y) measures the heading from the +y (world z) axis; the lerp at 0.07 smooths
		// turning over several frames.
		float actualYaw = Mathf.Atan2 (velocity.x, velocity.y);
		oldYaw = Mathf.LerpAngle (oldYaw, actualYaw * Mathf.Rad2Deg, 0.07f);

		boids.spriteManaga.drawSprite(pos, 10, -90+oldYaw);
	}

	void WorldBound()
	{
		Flock f = currenctFlock;
		Vector3 s = f.ConstraintSize;
		float mx = s.x;
		float my = s.y;
		float mnx = -mx;
		float mny = -my;

		// Only one axis wraps per frame because of the else-if chain; a boid past two edges is
		// fixed over two frames. Leaving at +mx re-enters at -mx.
		if (Position.x > mx) {
			position.x = mnx;
		}
		else if (Position.x < mnx)
		{
			position.x = mx;
		}
		else if (Position.y > my)
		{
			position.y = mny;
		}
		else if (Position.y < mny)
		{
			position.y = my;
		}
	}

	/*
		Update the boid list with visible boids and
		return the number of visible boids. Visible boids
		are added up to the flock's limit, otherwise
		the function exits with the current count.
	*/
	int SeeFriends()
	{
		ClearVisibleList();
		List<Boid> boids = currenctFlock.Boids;
		for (int i = boids.Count - 1; i >= 0; i--) {
			Boid b = boids[i];
			float distance = CanISee(b);
			if (distance != Mathf.Infinity) {
				// Once the limit is hit the scan stops, so the nearest flockmate is only the
				// nearest among those already seen.
				if (visibleFriends.Count < CurrentFlock.MaxFriendsVisible)
					visibleFriends.Add(b);
				else
					return visibleFriends.Count;

				if (distance<distanceToNearestFlockmate)
				{
					distanceToNearestFlockmate = distance;
					nearestFlockmate = b;
				}
			}
		}
		return visibleFriends.Count;
	}



	/*
		Reset the visible list and the nearest flockmate
	*/
	void ClearVisibleList()
	{
		visibleFriends.Clear();
		nearestFlockmate = null;
		distanceToNearestFlockmate = Mathf.Infinity;
	}

	/*
		Can boid see the current boid
	*/
	float CanISee(Boid boid)
	{
		if (this == boid)
			return Mathf.Infinity;
		return CanISee(boid.Position);
		}
		
	float CanISee(Vector2 position)
	{
		float distance = Vector2.Distance(Position, position);
		if (CurrentFlock.SeeAll)
			return distance;
		if (perceptionRange>distance)
			return distance;
		return Mathf.Infinity;
	}


	/*
		Accumulate the effect of each rule
	*/
	float AccumulateChanges(ref Vector2 accumulator, Vector2 changes)
	{
		accumulator = accumulator + changes;
		return accumulator.magnitude;
	}

	/*
		This vector N attempts to keep the boid from flying into
		the closest neighbor
	*/
	Vector2 KeepDistance()
	{
		// Urgency is the distance as a fraction of the preferred spacing, clamped; e.g. 1.5 units
		// at spacing 3 gives 0.5 before clamping.
		float urgent = distanceToNearestFlockmate / separationDist;
		Vector2 direction = nearestFlockmate.Position - Position;
		urgent = Mathf.Clamp(urgent, CurrentFlock.MinUrgency, CurrentFlock.MaxUrgency);

		// Urgency is a mesure of how close the flock is to this one
		if (distanceToNearestFlockmate < separationDist)
		{
			Boids.ChangeMagnitude(ref direction, -urgent);
		}
		else if (distanceToNearestFlockmate > separationDist)
		{
			Boids.ChangeMagnitude(ref direction, urgent);
		}
		else
		{
			direction = Vector2.zero;
		}
		return direction;
	}

	/*
		This vector N attempts to match the heading of 
		the closest neighbor
	*/
	Vector2 MatchHeading() 
	{
		Vector2 direction = nearestFlockmate.Velocity;
		Boids.ChangeMagnitude(ref direction, CurrentFlock.MinUrgency);
		return direction;
	}

	/*
		This vector N attempts to aim the boid in the 
		direction of the local area 
	*/
	Vector2 SteerToCenter() 
	{
		Vector2 center = Vector2.zero;
		Vector2 direction = Vector2.zero;

		int number = visibleFriends.Count;
		for (int i=0; i<number; i++)
		{
			Boid t = visibleFriends[i];
			center += t.Position;
		}

		// Safe only because the caller checks that at least one friend is visible.
		center *= 1f / number;
		direction = center - Position;
		Boids.ChangeMagnitude(ref direction, CurrentFlock.MinUrgency);
		return direction;
	}

	/*
		This vector N attempts to keep the embrace the flock model
		by producing a curve in the trajectory
	*/
	Vector2 Cruising()
	{
		Vector2 direction = Velocity;
		// Variation is the signed speed error as a fraction of MaxSpeed; e.g. speed 6, desired 4,
		// max 10 gives 0.2, so the vector is scaled to slow down.
		float variation = (speed - CurrentFlock.DesiredSpeed) / CurrentFlock.MaxSpeed;
		float urgency = Mathf.Abs(variation);
		urgency = Mathf.Clamp(urgency, CurrentFlock.MinUrgency, CurrentFlock.MaxUrgency);
		// Apply a small emphasis on the change
		float dice = Random.Range (0.0f, 1.0f);
		if (dice < 0.45f) {
			direction.x += CurrentFlock.MinUrgency * Mathf.Sign(variation);
		} else if (dice < 0.9f) {
			direction.y += CurrentFlock.MinUrgency * Mathf.Sign(variation);
		}

		float sign = (variation > 0.0f ? -1 : 1);
		float urgent = urgency * sign;
		Boids.ChangeMagnitude(ref direction, urgent);

		return direction;
	}

	/*
		Move the boid vector N towards the attractor one
	*/
	Vector2 MoveToAttractor() 
	{
		Vector2 direction = Vector2.zero;
		if (nearestAttractor != null) {
			direction.x = nearestAttractor.position.x - position.x;
			// The attractor's world z maps onto the boid's y.
			direction.y = nearestAttractor.position.z - position.y;
			Boids.ChangeMagnitude(ref direction, CurrentFlock.MinUrgency);
		}
		return direction;
	}

	/*
		Find the nearest attractors
		Adjust the boid to flock to the rest position
	*/
	void SeeAttractors()
	{
		Vector2 attractorPosition = Vector2.zero;
		Transform[] attractors = CurrentFlock.Attractors;
		float min_distance = Mathf.Infinity;
		nearestAttractor = null;
		for (int i = attractors.Length - 1; i >= 0; i--)
		{
			attractorPosition.x = attractors[i].position.x;
			attractorPosition.y = attractors[i].position.z;
			float distance = CanISee(attractorPosition);
			if (distance<min_distance)
			{
				min_distance = distance;
				nearestAttractor = attractors[i];
			}
		}
		// Resting only starts within the flock's separation distance of an attractor and only
		// after five resting periods have passed since the last rest started.
		if (min_distance<CurrentFlock.SeparationDist && !isResting && CurrentFlock.RestingPossible==true)
		{
			float restingTime = Time.time - restingStartTime;
			//Wait
			if (restingTime>CurrentFlock.RestingTime * 5) 
			{
				isResting = true;
				restingStartTime = Time.time;
				// Zeroing velocity makes the boid hover in place until CheckEndResting clears the
				// flag.
				velocity = Vector3.zero;
			}
		}
	}

	/*
		Check if the boids should end resting
	*/
	void CheckEndResting() 
	{
		// restingStartTime starts at 0, so the flag is cleared whenever RestingTime has passed
		// since the last rest began.
		float restingTime = Time.time - restingStartTime;
		if (restingTime > CurrentFlock.RestingTime)
		{
			isResting = false;
		}
	}

	/*
		Search the boids predators, find the nearest one
	*/
	void SeePredators() 
	{
		List<Boid> predatorBoids = CurrentFlock.BoidsPredators;
		nearestPredatorPosition = Vector2.zero;
		nearestPredatorDist = Mathf.Infinity;
		float min_distance = Mathf.Infinity;
		int size = predatorBoids.Count;
		for (int i=size-1; i>=0; i--)
		{
			Boid b = predatorBoids[i];
			float distance = CanISee(b);
			if (distance<min_distance)
			{
				nearestPredatorPosition = b.Position;
				nearestPredatorDist = distance;
				min_distance = distance;
			}
		}

		Transform[] rPredators = CurrentFlock.RemotePredators;
		int size_remotePredators = rPredators.Length;

		// If there is remote predators, aggregate their positions
		if (size_remotePredators>0)
		{
			Vector2 remotePredatorPosition = Vector2.zero;
			for (int i = size_remotePredators-1; i >= 0; i--)
			{
				remotePredatorPosition.x = rPredators[i].position.x;
				remotePredatorPosition.y = rPredators[i].position.z;
				float distance = CanISee(remotePredatorPosition);
				if (distance < min_distance)
				{
					nearestPredatorPosition = remotePredatorPosition;
					nearestPredatorDist = distance;
					min_distance = distance;
				}
			}
		}
	}

	/*
		This vector N moves the boid away from the 
		nearest predator, out of the its reach
	*/
	Vector2 FleePredators() 
	{
		Vector2 FleeVector = Vector2.zero;

		// The flee vector is not normalised; it grows with distance up to predatorDist before the
		// MaxChange clamp.
		if (nearestPredatorDist < predatorDist)
		{
			FleeVector = position - nearestPredatorPosition;
			isResting = false;
		}

		return FleeVector;
	}
}
