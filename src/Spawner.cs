using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Launches queued objects from its own position, in the order they were passed to Fill.
/// </summary>
public class Spawner : MonoBehaviour
{
	// Angle intervall for spawning
	public float MinAngle;
	public float MaxAngle;
	
	// Power intervall for spawning
	public float MinPower;
	public float MaxPower;
	
	// Spawn mode of the spawner
	public SpawnMode spawnMode;
	
	// Time scale used to speed up the spawning
	public float spawnTimeScale = 1f;
	
	// Elapsed time for spawning
	private float elapsedTime;
	// Spawn time for a next spawn
	private float spawnTime;	
	// Burst counter
	private int burstCount;
	
	// Angle and power of the next spawning
	private float angle;
	private float power;
	
	// The list of game objects to spawn
  	private Queue<GameObjectType> spawnQueue = new Queue<GameObjectType>();
	
	// Fly sounds count
	private int spawnSound = 8;
	
	public bool IsEmpty
	{
		get
		{
			return spawnQueue.Count == 0;
		}
	}

	private void Start ()
	{
		renderer.enabled = false;
	}

	private void Update ()
	{	
		// Don't work if the queue is empty
		if(spawnQueue.Count > 0)
		{		
			// The timer only runs while something is queued. spawnTime starts at 0, so the first
			// queued object leaves on the next frame.
			elapsedTime += Time.deltaTime;
			
			if(elapsedTime >= spawnTime)
			{
				elapsedTime = 0;
		
				switch(spawnMode)
				{
				    // Spawn a single swak
					case SpawnMode.None:
						// spawnTime stays 0 here, so one object leaves every frame while any are
						// queued, and Spawn applies no launch force in this mode.
						Spawn();
						break;
						
					// Spawn a single swak and sets a new spawn time
					case SpawnMode.Random:
						// The wait applies after this spawn: 2 to 10 seconds, or 1 to 5 with
						// spawnTimeScale 0.5.
						spawnTime = UnityEngine.Random.Range(2f, 10f) * spawnTimeScale;
						Spawn();
						break;
						
					// Spawn a single swak but at an higher speed
					case SpawnMode.Continuous:
						spawnTime = 0.5f * spawnTimeScale;
						Spawn();
						break;
				
					// Spawns multiple swaks in a burst with a 4 spawn delay
					case SpawnMode.Burst:
						// Groups of five: the first gets a fresh angle and power, and the next
						// four reuse them. At scale 1, spawns come at 0, 0.25, 0.5, 0.75 and 1.0
						// s, and the next group starts at 3.0 s.
						if(burstCount % 5 == 0)
							Spawn();
						else
							Spawn(false, false);
					
						if(++burstCount % 5 == 0)
							spawnTime = 2f * spawnTimeScale;
						else
							spawnTime = 0.25f * spawnTimeScale;
						break;
						
					// Spawns up to 5 swaks with a the same argument
					case SpawnMode.Blast:
						spawnTime = 2f * spawnTimeScale;
					
						// Caps the group at five so Dequeue never runs on an empty queue. The
						// first gets a random angle and power, and the rest share them while
						// fanning toward the wider side of the angle range.
						int swakCount = Mathf.Min(5, spawnQueue.Count);

						Spawn();
					
						float angleStep;	
						// The step is divided by the number the loop fans. With range 45 to 135,
						// angle 60 and 4 to fan, the step is 18.75 and the last lands on 135.
						// With none to fan the step is not finite, but the loop then runs no times.
						if((MaxAngle - angle) >= (angle - MinAngle))
							angleStep = (MaxAngle - angle) / (swakCount - 1);
						else
							angleStep = -(angle - MinAngle) / (swakCount - 1);
					
						for(int i = 0; i < swakCount - 1; i++)
						{
							angle += angleStep;
							Spawn(false, false);
						}
						break;
				}		
			}
		}	
	}
	
	// Spawns the next game object in the queue
	private void Spawn (bool randomAngle = true, bool randomPower = true)
	{
		// Gets the next game object to spawn
		GameObject spawnedObject = GameObjectManager.Instance.GetGameObject(spawnQueue.Dequeue());
		
		// Enable the renderer
		foreach(Renderer renderer in spawnedObject.GetComponentsInChildren<Renderer>())
			renderer.enabled = true;
		
		// Sets the position and rotation
		spawnedObject.transform.position = transform.position;
		spawnedObject.transform.rotation = Quaternion.identity;
		
		// Makes only the swaks to spawn with physics
		if(spawnMode != SpawnMode.None)
		{
			// Gets the force vectors parameters
			if(randomAngle)
				angle = UnityEngine.Random.Range(MinAngle, MaxAngle);
		
			if(randomPower)
				power = UnityEngine.Random.Range(MinPower, MaxPower);
			
			// Gets the force vector to apply
			Vector3 force = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * power, Mathf.Sin(angle * Mathf.Deg2Rad) * power, 0);
		
			// Sets the rigidbody kinematic and applies a force
			spawnedObject.rigidbody.isKinematic = false;
			// VelocityChange ignores mass, so power acts as a launch speed. Angle is in degrees
			// from the x axis, so 90 sends the object straight up.
			spawnedObject.rigidbody.AddForce(force, ForceMode.VelocityChange);
			
			// Applies a random rotation
			spawnedObject.rigidbody.AddTorque(UnityEngine.Random.onUnitSphere, ForceMode.VelocityChange);
		}
		
		
		// Send the initialize message
		spawnedObject.SendMessage("Initialize", SendMessageOptions.DontRequireReceiver);
		
		// Fly sound
		SoundManager.Instance.PlayFxSound("Sounds/Fx/Pop" + UnityEngine.Random.Range(1, spawnSound + 1));
	}
	
	public void Fill (GameObjectType type)
	{
		spawnQueue.Enqueue(type);
	}
	
	public void RandomMode ()
	{
		// The int overload of Random.Range excludes its maximum, so this yields values 2 through
		// the enum count minus 1, cast straight to SpawnMode.
		spawnMode = (SpawnMode)(UnityEngine.Random.Range(2, Enum.GetValues(typeof(SpawnMode)).Length));
	}
}
