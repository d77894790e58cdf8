/*
 * Turns touches into shots while the game is playing, and Escape into a pause. Classic and Timer
 * cast a ray through everything under the touch. Zombie spends one ammo per touch and hits all
 * colliders within 0.25 units of the touch point on the z = 0 plane. Each hit goes to the Swak on
 * the hit object's root, kills from one shot earn combo bonuses, and Classic tracks consecutive
 * spike hits for an achievement.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
	#region Constants and Fields
	
	Game game;
	ParticleSystem FxShot;
	ParticleSystem FxWave;
	ParticleSystem FxCombo1;
	ParticleSystem FxCombo2;
	ParticleSystem FxCombo3;
	
	int swakSpikeCount;
	
	#endregion

	#region Initializable Members

	void Start()
	{
		game = (Game)FindObjectOfType(typeof(Game));

		// The mode picks which named particle objects are used for shots; the combo effects are
		// shared by all modes.
		if(GameData.GameMode == GameMode.Classic || GameData.GameMode == GameMode.Timer)
		{
			FxShot = GameObject.Find("Shot").GetComponent<ParticleSystem>();
			FxWave = GameObject.Find("Wave").GetComponent<ParticleSystem>();
		}
		else if(GameData.GameMode == GameMode.Zombie)
		{
			FxShot = GameObject.Find("Shot2").GetComponent<ParticleSystem>();
			FxWave = GameObject.Find("Wave2").GetComponent<ParticleSystem>();
		}

		FxCombo1 = GameObject.Find("Combo1").GetComponent<ParticleSystem>();
		FxCombo2 = GameObject.Find("Combo2").GetComponent<ParticleSystem>();
		FxCombo3 = GameObject.Find("Combo3").GetComponent<ParticleSystem>();
	}
	
	#endregion

	#region Updatable Members	
	
	void Update()
	{
		if(game.IsPlaying)
		{
			// Each touch that begins is a separate shot, so several fingers in one frame fire
			// several shots.
			foreach(Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					Shot(touch.position);
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			game.Pause();
		}
	}

	void Shot(Vector3 screenPosition)
	{
		// Counts only swaks that were alive before the hit and dead after it.
		int kills = 0;
		
		switch(GameData.GameMode)
		{
			case GameMode.Classic:
			case GameMode.Timer:

				FxShot.transform.parent.transform.position = camera.ScreenToWorldPoint(screenPosition); 
				FxShot.Play();
				
				Ray ray = camera.ScreenPointToRay(screenPosition);
				Debug.DrawRay(ray.origin, ray.direction * 100, Color.red, 5);
				
				// RaycastAll returns every collider on the ray, so a swak with several colliders
				// can be hit more than once by one shot.
				foreach(RaycastHit hit in Physics.RaycastAll(ray))
				{
					Swak swak = hit.transform.root.GetComponent<Swak>();
					
					if(swak != null && swak.IsAlive)
					{
						FxWave.Play();
						swak.Hit(hit.point, hit.collider.name);
					
						if(!swak.IsAlive)
						{
							kills++;
						}
						
						// Runs for every swak hit, killed or not, so any other type breaks a spike
						// streak.
						CheckForSpike(swak.Type);
					}
				}
				break;
				
			case GameMode.Zombie:

				// With no ammo the touch does nothing, and no kills or bonus can follow.
				if(GameData.Ammo > 0)
				{
					FxShot.transform.parent.transform.position = camera.ScreenToWorldPoint(screenPosition); 
					FxShot.Play();
			
					Vector3 position = camera.ScreenToWorldPoint(screenPosition);
					position.z = 0;
			
					foreach(Collider collider in Physics.OverlapSphere(position, 0.25f))
					{
						Swak swak = collider.transform.root.GetComponent<Swak>();
					
						if(swak != null && swak.IsAlive)
						{
							FxWave.Play();
							// The touch point is passed instead of a contact point, so a Swako
							// body hit counts only if that point lies inside the body bounds.
							swak.Hit(position, collider.name);

							if(!swak.IsAlive)
							{
								kills++;
							}
						}
					}

					GameData.Ammo--;
				}
				break;
		}

		// Two kills give 10 bonus, three give 25 and four or more give 50; a single kill gives
		// none.
		if(kills == 2)
		{
			FxCombo1.Play();
			GameData.IncreaseBonus(10);
		}
		else if(kills == 3)
		{
			FxCombo2.Play();
			GameData.IncreaseBonus(25);
		}
		else if(kills >= 4)
		{
			FxCombo3.Play();
			GameData.IncreaseBonus(50);
		}
	}

	/// <summary>
	/// Only in Classic outside fury: spikes raise the streak, and from the third in a row each one
	/// unlocks achievement 20. Other modes and fury leave the streak unchanged.
	/// </summary>
	void CheckForSpike(GameObjectType type)
	{
		if(GameData.GameMode == GameMode.Classic && !GameData.IsFury)
		{
			if(type == GameObjectType.SwakSpike)
			{
				swakSpikeCount++;
				
				if(swakSpikeCount >= 3)
				{
					AchievementManager.Instance.UnlockAchievement(20);
				}
			}
			else
			{
				swakSpikeCount = 0;
			}
		}
	}
	
	#endregion
}
