/*
 * A boss enemy built on Swak that drifts toward the origin with a wobble, fires its two guns on a
 * fixed cycle and blends random idle morph poses. Each firing cycle drains the player's Life and
 * raises ZombieHealth for every gun still alive. Hits are routed by collider name to the guns
 * first. Only after both guns are destroyed do hits inside the body collider's bounds count. Body
 * death drops the boss under gravity, awards score and a counter, clears the boss-fight flag and
 * unlocks an achievement. Start caches the child transforms, and Initialize sets per-mode life and
 * resets all timers.
 */
using UnityEngine;

public class Swako : Swak 
{
	#region Constants and Fields

	/// <summary>
	/// Remaining hits per part; the body takes no damage until both gun counts reach zero.
	/// </summary>
	private int gunLeftLife;
	private int gunRightLife;
	private int bodyLife;

	private Transform gunLeft;
	private Transform gunRight;
	private Transform body;

	private MeshMorpher morpher;

	/// <summary>
	/// Carried between frames by SmoothDamp so the approach to the origin eases instead of
	/// restarting each frame.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Seconds per firing cycle; spin-up starts at a quarter of it (2 s) and the shot lands at 8 s.
	/// </summary>
	private float fireTime = 8;
	private float elapsedFireTime;

	bool isAnimating;
	float animationTime;
	float elapsedAnimationTime;
	/// <summary>
	/// Wait after a blend finishes before the next random idle pose; 0 makes the first pick
	/// immediate.
	/// </summary>
	float animationIdleTime;

	/// <summary>
	/// The morph blends from previousAnimation to currentAnimation, both used directly as morph
	/// target indices.
	/// </summary>
	Animation previousAnimation;
	Animation currentAnimation;
	
	#endregion

	#region Initializable Members
	
	void Start()
	{
		// The child paths below must exist on the prefab, or the cached transforms stay null and
		// later calls fail.
		this.body = this.transform;
		this.gunLeft = this.transform.FindChild("guns/gunLeft");
		this.gunRight = this.transform.FindChild("guns/gunRight");
		this.morpher = this.transform.FindChild("swak").GetComponent<MeshMorpher>();
		this.audio.mute = SoundManager.Instance.MuteFxSound;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// The boss floats while alive; gravity is only switched back on at death.
		this.rigidbody.useGravity = false;
		GameData.IsBossFight = true;

		// Classic and Timer give 5/5/5 hits, and Zombie gives 2/2/3; any other mode keeps whatever
		// values were left over.
		if(GameData.GameMode == GameMode.Classic || GameData.GameMode == GameMode.Timer)
		{
			this.gunLeftLife = 5;
			this.gunRightLife = 5;
			this.bodyLife = 5;
		}
		else if(GameData.GameMode == GameMode.Zombie)
		{
			this.gunLeftLife = 2;
			this.gunRightLife = 2;
			this.bodyLife = 3;
		}
		
		// Timers and morph state are reset so a reused object starts a fresh cycle.
		this.elapsedFireTime = 0.0f;
		this.velocity = Vector3.zero;

		this.isAnimating = false;
		this.animationTime = 0;
		this.elapsedAnimationTime = 0;
		this.animationIdleTime = 0;
		this.previousAnimation = Animation.Idle1;
		this.currentAnimation = Animation.Idle1;
	}

	/// <summary>
	/// Restores the left gun with 2 hits whatever the mode, and re-shows the meshes that Hit hid.
	/// </summary>
	private void ResetLeft()
	{
		this.gunLeftLife = 2;
		foreach(MeshRenderer mesh in gunLeft.GetComponentsInChildren<MeshRenderer>())
		{
			mesh.enabled = true;
		}
	}

	private void ResetRight()
	{
		this.gunRightLife = 2;
		foreach(MeshRenderer mesh in gunRight.GetComponentsInChildren<MeshRenderer>())
		{
			mesh.enabled = true;
		}
	}
	
	#endregion
	
	#region Updatable Members
	
	void Update()
	{
		if(this.IsAlive)
		{
			// Eases toward the origin over about one second. The next line then adds a small
			// cos/sin drift, scaled by deltaTime, on x and y.
			this.transform.position = Vector3.SmoothDamp(this.transform.position, Vector3.zero, ref velocity, 1.0f);
			this.transform.position = new Vector3(this.transform.position.x + Mathf.Cos(Time.time) * Time.deltaTime, this.transform.position.y + Mathf.Sin(Time.time * 2.0f) * Time.deltaTime, this.transform.position.z);

			// Small oscillating turns about three axes at different frequencies give an idle sway.
			this.transform.RotateAround(Vector3.forward, Mathf.Cos(Time.time * 4.0f) / 2.0f * Time.deltaTime);
			this.transform.RotateAround(Vector3.right, Mathf.Cos(Time.time * 2.0f) / 4.0f * Time.deltaTime);
			this.transform.RotateAround(Vector3.up, Mathf.Cos(Time.time * 3.0f) / 2.0f * Time.deltaTime);

			// Firing continues while at least one gun survives.
			if(this.gunLeftLife > 0 || this.gunRightLife > 0)
			{
				elapsedFireTime += Time.deltaTime;
				
				// From 2 s, if no clip is playing, the gun clips are queued and the loop sound
				// starts after 88200 samples, which is two seconds at 44.1 kHz.
				if(elapsedFireTime >= fireTime / 4 && !this.animation.isPlaying)
				{
					this.animation.PlayQueued("GunsStart");
					this.animation.PlayQueued("GunsRotation");
					this.animation.PlayQueued("GunsEnd");
					
					this.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Fx/MachinegunStart", typeof(AudioClip)));
					this.audio.Play(44100 * 2);
				}
				
				// At 8 s the cycle resets: shots fire, the spinning clip and loop sound stop, and
				// the wind-down sound plays.
				if(elapsedFireTime >= fireTime)
				{
					elapsedFireTime = 0.0f;
					
					Fire();

					this.animation.Stop("GunsRotation");
					this.audio.Stop();

					this.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Fx/MachinegunEnd", typeof(AudioClip)));
				}
			}
			else if(GameData.GameMode == GameMode.Zombie && !this.animation.isPlaying)
			{
				this.animation.Play("Swako");
			}
			
			AnimationUpdate();
		}
	}

	/// <summary>
	/// Each live gun costs 20 Life and adds 2 ZombieHealth, so with both alive one volley gives
	/// Life -40 and ZombieHealth +4.
	/// </summary>
	private void Fire()
	{
		if(gunLeftLife > 0)
		{
			gunLeft.FindChild("Shot").particleSystem.Play();
			GameData.Life -= 20;
			GameData.ZombieHealth += 2;
		}
		
		if(gunRightLife > 0)
		{
			gunRight.FindChild("Shot").particleSystem.Play();
			GameData.Life -= 20;
			GameData.ZombieHealth += 2;
		}

		SoundManager.Instance.PlayFxSound("Sounds/Fx/MachinegunShoot");
	}

	/// <summary>
	/// When not animating, picks a random morph target from Idle1..Eyes every 0.5 to 1 second.
	/// Random.Range with ints excludes the maximum, so it never selects Touch.
	/// </summary>
	private void AnimationUpdate()
	{
		// The same timer measures blend progress while animating and the idle wait otherwise.
		this.elapsedAnimationTime += Time.deltaTime;
		
		if(this.isAnimating)
		{
			switch(this.currentAnimation)
			{
				// Idle poses blend linearly from the previous target and then stay at the new one.
				case Animation.Idle1:
				case Animation.Idle2:
				case Animation.Idle3:
				case Animation.Idle4:
					
					if(this.elapsedAnimationTime <= this.animationTime)
					{
						this.morpher.SetMorph((int)this.previousAnimation, (int)this.currentAnimation, Mathf.Clamp01(this.elapsedAnimationTime / this.animationTime));
					}
					else
					{
						this.isAnimating = false;
						this.elapsedAnimationTime = 0;
					}
					break;
				
				// PingPong on twice the progress goes 0→1→0; with 0.25 s the peak is at 0.125 s.
				// Afterwards current reverts to previous, so the next blend starts from the pose
				// actually shown.
				case Animation.Eyes:
				case Animation.Touch:
					
					if(this.elapsedAnimationTime <= this.animationTime)
					{
						this.morpher.SetMorph((int)this.previousAnimation, (int)this.currentAnimation, Mathf.PingPong(this.elapsedAnimationTime / this.animationTime * 2, 1));
					}
					else
					{
						this.isAnimating = false;
						this.elapsedAnimationTime = 0;
						this.currentAnimation = this.previousAnimation;
					}
					break;

				default:
					this.isAnimating = false;
					this.elapsedAnimationTime = 0;
					break;
			}
		}
		else if(this.elapsedAnimationTime >= this.animationIdleTime)
		{
			// The wait is counted from the end of the blend, because elapsed time is reset when
			// the blend completes.
			PlayAnimation((Animation)Random.Range(0, (int)Animation.Touch), 0.25f);
			this.animationIdleTime = Random.Range(0.5f, 1);
		}
	}
	
	/// <summary>
	/// Interrupts any running blend and starts from the current target; Hit uses it to flash Touch.
	/// </summary>
	public void PlayAnimation(Animation animation, float time)
	{
		this.isAnimating = true;
		this.previousAnimation = currentAnimation;
		this.currentAnimation = animation;
		this.elapsedAnimationTime = 0;
		this.animationTime = time;
	}
	
	#endregion
	
	#region IHittable Members

	public override void Hit(Vector3 hitPosition, string colliderName = "")
	{
		// While any gun is alive, no hit reaches the body, whatever collider was struck.
		if(this.gunLeftLife > 0 || this.gunRightLife > 0)
		{
			if(this.gunLeftLife > 0 && colliderName == "gunLeft")
			{
				gunLeftLife--;
				
				if(this.gunLeftLife <= 0)
				{
					gunLeft.FindChild("Explosion").particleSystem.Play();
					PlayAnimation(Animation.Touch, 0.25f);

					foreach(MeshRenderer mesh in gunLeft.GetComponentsInChildren<MeshRenderer>())
					{
						mesh.enabled = false;
					}

					SoundManager.Instance.PlayFxSound("Sounds/Fx/GunExplosion");
					SoundManager.Instance.PlayFxSound("Sounds/Fx/SwakoPop");

					// Once both guns are gone, the gun clips and the loop sound stop for good.
					if(gunRightLife <= 0)
					{
						this.animation.Stop();
						this.audio.Stop();
					}
				}
			}

			if(this.gunRightLife > 0 && colliderName == "gunRight")
			{
				gunRightLife--;
				
				if(this.gunRightLife <= 0)
				{
					gunRight.FindChild("Explosion").particleSystem.Play();
					PlayAnimation(Animation.Touch, 0.25f);

					foreach(MeshRenderer mesh in gunRight.GetComponentsInChildren<MeshRenderer>())
					{
						mesh.enabled = false;
					}

					SoundManager.Instance.PlayFxSound("Sounds/Fx/GunExplosion");
					SoundManager.Instance.PlayFxSound("Sounds/Fx/SwakoPop");

					if(gunLeftLife <= 0)
					{
						this.animation.Stop();
						this.audio.Stop();
					}
				}
			}
		}
		else if(this.bodyLife > 0)
		{
			// Checks the body collider's axis-aligned bounds against the hit point passed in by
			// the caller.
			if(this.body.collider.bounds.Contains(hitPosition))
			{
				bodyLife--;
				
				if(this.bodyLife <= 0)
				{
					this.IsAlive = false;

					this.animation.Stop();
					this.transform.FindChild("Splash").particleSystem.Play();
					this.transform.FindChild("Blood").particleSystem.Play();
					this.transform.FindChild("swak").renderer.enabled = false;
					// The body is made non-kinematic with gravity so the explosion impulse throws
					// it and it falls.
					this.rigidbody.isKinematic = false;
					this.rigidbody.useGravity = true;
					this.rigidbody.AddExplosionForce(10, hitPosition, 1, 1, ForceMode.Impulse);
					SoundManager.Instance.PlayFxSound("Sounds/Fx/SwakoDeath");
					SoundManager.Instance.PlayFxSound("Sounds/Fx/SwakoSproutch");
					GameData.IncreaseScore(this.Value);
					GameData.Counter[this.Type]++;
					GameData.IsBossFight = false;

					AchievementManager.Instance.UnlockAchievement(23);
				}
			}
		}
	}
	
	#endregion
}
