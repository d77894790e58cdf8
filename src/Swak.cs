using UnityEngine;
using System;

/// <summary>
/// One launched object of any GameObjectType, whether a swak, spike, bomb or bonus. Type decides
/// its value, its hit response and its miss penalty. Objects are reused: Initialize readies one for
/// launch and Remove hands it back.
/// </summary>
public class Swak : MonoBehaviour
{
	// Swak values
	public const int GreenValue = 10;
	public const int BlueValue = 30;
	public const int RedValue = 50;
	public const int SpikeValue = 50;
	public const int GoldValue = 1000;
	public const int SwakoValue = 500;
	
	// Swak type
	public GameObjectType Type;	
	
	// Swapping animations
	public Mesh[] Animations;
	
	// Animation to display when touched
	public Mesh TouchAnimation;
    
	// If the swak is still alive or it's going to be destroyed
	public bool IsAlive { get; protected set; }
	
	// Single hit value
   	public int Value { get; protected set; }
	
	// Sproutch sounds count
	private int sproutchSound = 3;
	
	// Bonus sounds count
	private int bonusSound = 4;
	
	
	/// <summary>
	/// Value is set once here from Type, so Type must be set before Awake, and changing it later
	/// leaves Value stale. Bombs and bonuses get 0.
	/// </summary>
	private void Awake ()
	{
		// Sets the single hit value of the swak
		switch (Type)
        {
			case GameObjectType.SwakGreen:
			    Value = GreenValue;
			    break;
			
			case GameObjectType.SwakBlue:
			    Value = BlueValue;
			    break;
			
			case GameObjectType.SwakRed:
			    Value = RedValue;
			    break;
        
            case GameObjectType.SwakSpike:
			    Value = SpikeValue;
			    break;
			
			case GameObjectType.SwakGold:
			    Value = GoldValue;
			    break;

			case GameObjectType.Swako:
			    Value = SwakoValue;
			    break;

			default:
				Value = 0;
				break;
		}
	}
	
	public virtual void Initialize ()
	{
		// Reset on every launch because Remove leaves an object with IsAlive false and a kinematic
		// body.
		IsAlive = true;
		rigidbody.isKinematic = false;

		// Play effects if the spwan is a bomb or a gold
		if(Type == GameObjectType.SwakGold)
			particleSystem.enableEmission = true;
		
		if (Type == GameObjectType.SwakBomb)
			transform.Find("Smoke").particleSystem.enableEmission = true;
			
		if(Type == GameObjectType.SwakBomb || Type == GameObjectType.SwakGold)
		{
			// This plays on the object's own AudioSource rather than through SoundManager, so the
			// effects mute is checked here by hand.
			if (!SoundManager.Instance.MuteFxSound)
				audio.Play();
		}
		
		// Random animation in reset
		if(Animations.Length > 0)
			transform.Find("swak").GetComponent<MeshFilter>().mesh = Animations[UnityEngine.Random.Range(0, Animations.Length)];
	}
	
	// The swak has been hit
	public virtual void Hit (Vector3 hitPosition, string colliderName = "")
	{
		// Updates only if it hasn't been already hit
		if(IsAlive)
		{
			// Every branch sets IsAlive to false, so any later hit does nothing and an object
			// scores at most once.
			switch(Type)
			{
				// Explosion
				case GameObjectType.SwakGreen:
				case GameObjectType.SwakBlue:
				case GameObjectType.SwakRed:
				case GameObjectType.SwakGold:
					IsAlive = false;
					// Scoring types must have a TrailRenderer and Splash, Blood and swak children,
					// because each of these lookups assumes they exist.
					GetComponent<TrailRenderer>().enabled = false;
					
					// Stops gold sparkle
					if(particleSystem)
						particleSystem.enableEmission = false;
					
					// Play effects
					transform.FindChild("Splash").particleSystem.Play();
					transform.FindChild("Blood").particleSystem.Play();
					transform.FindChild("swak").renderer.enabled = false;
					
					// Applies an explosion force
					rigidbody.AddExplosionForce(10, hitPosition, 1, 1f, ForceMode.VelocityChange);
					
					// Sproutch sound
					SoundManager.Instance.PlayFxSound("Sounds/Fx/Sproutch" + UnityEngine.Random.Range(1, sproutchSound + 1));
					
					// Removes the swak and updates the player information
					GameData.IncreaseScore(Value);
					GameData.Counter[Type]++;
					// Each kill gives 1 life. A miss in Remove costs 3.
					GameData.Life++;
					
					if(Type == GameObjectType.SwakGold)
						AchievementManager.Instance.UnlockAchievement(24);
					
					break;
					
				// Spike impact
				case GameObjectType.SwakSpike:
					IsAlive = false;
					
					// During fury a spike scores like a swak: 50 points and 2 life. Otherwise it
					// costs 15 life in Classic, 100 bonus in Timer (50 × -2), and in Zombie it is
					// passed to Game.Bonus.
					if(GameData.IsFury)
					{
						GetComponent<TrailRenderer>().enabled = false;
						
						// Play effects
						transform.FindChild("Splash").particleSystem.Play();
						transform.FindChild("Blood").particleSystem.Play();
						transform.FindChild("swak").renderer.enabled = false;
						
						// Sproutch sound
						SoundManager.Instance.PlayFxSound("Sounds/Fx/Sproutch" + UnityEngine.Random.Range(1, sproutchSound + 1));	
						
						GameData.IncreaseScore(Value);
						GameData.Counter[Type]++;
						GameData.Life+=2;
					}
					else
					{
						// Removes all forces
						rigidbody.velocity = Vector3.zero;
						
						// Different animation from shurikens
						if(TouchAnimation)
							transform.Find("swak").GetComponent<MeshFilter>().mesh = TouchAnimation;
						
						// Effects
						transform.FindChild("Pike").particleSystem.Play();
						
						// Spike impact sound
						SoundManager.Instance.PlayFxSound("Sounds/Fx/SpikeImpact");
						
						// Life penalties
						if(GameData.GameMode == GameMode.Classic)
							GameData.Life -= 15;
						else if(GameData.GameMode == GameMode.Timer)
							GameData.IncreaseBonus(Value * -2);
						else if(GameData.GameMode == GameMode.Zombie)
							FindObjectOfType<Game>().Bonus(Type);
					}
					break;
				
				// Boom
				case GameObjectType.SwakBomb:
					IsAlive = false;
					
					// Outside Zombie mode a bomb ends the game. In Zombie it is hidden, passed to
					// Game.Bonus and unlocks achievement 121.
					if(GameData.GameMode != GameMode.Zombie)
					{
						// Stops all forces
						rigidbody.isKinematic = true;
						
						// Fx sound
						if(audio)
							audio.Stop();
						
						// Different animation from shurikens
						if(TouchAnimation)
							transform.Find("swak").GetComponent<MeshFilter>().mesh = TouchAnimation;
						
						// Starts explosion
						transform.FindChild("Explosion").transform.eulerAngles = Vector3.zero;
						transform.FindChild("Explosion").animation.Play();
						
						// Boom sound
						SoundManager.Instance.PlayFxSound("Sounds/Fx/Boom");
						
						// Ends the game
						FindObjectOfType<Game>().GameOver();
					}
					else
					{
						// Removes all forces
						rigidbody.velocity = Vector3.zero;
						
						// Makes the bomb invisible
						foreach(Renderer renderer in GetComponentsInChildren<Renderer>())
							renderer.enabled = false;
						
						// Fx sound
						if(audio)
							audio.Stop();
						
						// Boom sound
						SoundManager.Instance.PlayFxSound("Sounds/Fx/Boom");
						
						FindObjectOfType<Game>().Bonus(Type);
						
						AchievementManager.Instance.UnlockAchievement(121);
					}
					break;
					
				// Bonuses
				case GameObjectType.BonusFury:
				case GameObjectType.BonusFocus:
				case GameObjectType.BonusHeal:
				case GameObjectType.BonusTime:
				case GameObjectType.BonusAmmo:
					IsAlive = false;
					
					// Effects
					transform.FindChild("Blood").particleSystem.Play();
					transform.FindChild("TextFx").particleSystem.Play();
					
					// Hides the bonus
					transform.FindChild("bonus").renderer.enabled = false;
					
					// Bonus sound
					SoundManager.Instance.PlayFxSound("Sounds/Fx/Bonus" + UnityEngine.Random.Range(1, bonusSound + 1));
					
					// Apply the bonus bonus 
					FindObjectOfType<Game>().Bonus(Type);

					// Increases the bonus counter
					GameData.Counter[Type]++;
					
					// Checks for achivements
					if(GameData.GameMode == GameMode.Classic)
					{
						// Achievement 11 needs fury, focus and heal all counted in
						// GameData.Counter. Achievement 95 needs fury, ammo and heal in Zombie
						// mode.
						if(GameData.Counter[GameObjectType.BonusFury] > 0 && GameData.Counter[GameObjectType.BonusFocus] > 0 && GameData.Counter[GameObjectType.BonusHeal] > 0)
							AchievementManager.Instance.UnlockAchievement(11);
					}
					else if(GameData.GameMode == GameMode.Zombie)
					{
						if(GameData.Counter[GameObjectType.BonusFury] > 0 && GameData.Counter[GameObjectType.BonusAmmo] > 0 && GameData.Counter[GameObjectType.BonusHeal] > 0)
							AchievementManager.Instance.UnlockAchievement(95);
					}
					break;
			}
		}
	}
	
	// Removes the Swak and calls the destroy event 
	protected virtual void Remove ()
	{
		// Player look life penalities
		if(IsAlive)
		{
			// A miss is an object removed while still alive. Only the scoring types count, and
			// spikes count only during fury. Each miss costs 3 life and adds 1 to ZombieHealth.
			if(Type == GameObjectType.SwakGreen || Type == GameObjectType.SwakBlue || Type == GameObjectType.SwakRed || Type == GameObjectType.SwakGold || (GameData.IsFury && Type == GameObjectType.SwakSpike))
			{
				GameData.Life -= 3;
				GameData.ZombieHealth++;
			}
		}
		
		// Cleared before requeueing so a recycled object can't be hit until Initialize runs again.
		IsAlive = false;
		
		// Stops all forces
		rigidbody.isKinematic = true;
		
		// Stops the smoke
		if(Type == GameObjectType.SwakBomb)
			transform.Find("Smoke").particleSystem.enableEmission = false;
		
		// Fx sound
		if(audio)
			audio.Stop();
	
		// Handed back to GameObjectManager under its own Type for reuse.
		GameObjectManager.Instance.Requeue(gameObject, Type);
	}
}
