/*
 * Runs one round as a state machine. Awake resets the shared GameData and starts in Transition.
 * Start wires the scene objects, loads textures and subscribes to the GameData events the current
 * mode needs. Update then steps through the countdown, Play, the GameOver shake and Win. During
 * Play it queues growing waves through FillSpawner, counts down the timed effects that Bonus
 * switches on, and ends the round in the mode's own way through GameOver. GameData is the shared
 * state: its setters raise events that the handlers here turn into bar widths and stage textures,
 * and OnDestroy unsubscribes them.
 */
using UnityEngine;

/// <summary>
/// Every GameObject.Find result in Start is used without a null check, so the scene must contain
/// objects with each of those names.
/// </summary>
public class Game : MonoBehaviour { 
    #region Private variables
    /// <summary>
    /// Count of regular enemies queued per wave. The first wave uses 1, and each later refill adds
    /// swakIncreasePerLevel before filling, so waves run 1, 3, 5, 7.
    /// </summary>
    private int    swakNumber            = 1; 	
	private int    swakIncreasePerLevel  = 2;
	/// <summary>
	/// Doubles each time a boss is spawned, so bosses appear at 2000, 4000, 8000 and so on. The
	/// threshold is only checked when FillSpawner runs.
	/// </summary>
	private int    bossSpawnScore        = 2000;
	/// <summary>
	/// Only counted down in Timer mode; a BonusTime pickup adds 5 seconds.
	/// </summary>
	private float  remainingGameTime     = 60.0f;
	private float  transitionTime        = 0.5f;
	/// <summary>
	/// Seconds to wait, once both side spawners are empty and no boss fight is running, before the
	/// next wave is queued.
	/// </summary>
	private float  fillTime              = 2f; 
    /// <summary>
    /// Length of the countdown that OnGUI shows as 3, 2, 1 before Play begins.
    /// </summary>
    private float  startTime             = 3f;    
	/// <summary>
	/// How long the camera shakes after GameOver before the GameOver scene loads.
	/// </summary>
	private float  endTime               = 2f;
	private float  furyTime              = 5f;
    private float  focusTime             = 5f;
	/// <summary>
	/// Interval between the +50 bonus payouts while Perfect is active.
	/// </summary>
	private float  perfectTime           = 1.0f;
	/// <summary>
	/// Zombie mode regains one ammo per this many seconds.
	/// </summary>
	private float  reloadTime            = 1.0f;
    private float  pumpkinTime           = 5.0f;
    /// <summary>
    /// Poison lasts this long and adds one zombie health at each whole second it has run.
    /// </summary>
    private float  poisonTime            = 4.0f;
	/// <summary>
	/// Shake offset per second elapsed: after 2 s the camera can be pushed up to 0.5 units on x and
	/// y.
	/// </summary>
	private float  shakeForce            = 0.25f;
    /// <summary>
    /// Time.time when Perfect turned on, used by CheckPerfectBonus to measure how long it was held.
    /// </summary>
    private float  perfectActivationTime = 0.0f;
    /// <summary>
    /// Elapsed poison time at which the next tick fires. It starts at 0, so the first tick lands on
    /// the first frame. With frames shorter than a second, ticks land at 0, 1, 2, 3 and 4 s, five
    /// in all, because the tick check runs before the end check in the same frame.
    /// </summary>
    private float  poisonTick = 0.0f;
	
	/// <summary>
	/// These accumulate scaled Time.deltaTime, so they stop while paused and run slower under
	/// Focus. The timed-effect counters are zeroed when Bonus or CheckPerfectBonus starts the
	/// effect.
	/// </summary>
	private float  elapsedTransitionTime = 0.0f;
    private float  elapsedFillTime       = 0.0f;
    private float  elapsedStartTime      = 0.0f;    
	private float  elapsedEndTime        = 0.0f;	
	private float  elapsedFuryTime       = 0.0f;
    private float  elapsedFocusTime      = 0.0f;
	private float  elapsedPerfectTime    = 0.0f;
	private float  elapsedReloadTime     = 0.0f;
    private float  elapsedPumpkinTime    = 0.0f;
    private float  elapsedPoisonTime     = 0.0f;
    #endregion
	
	#region Private referenced objects
    /// <summary>
    /// Left and right take the types that walk in from the sides, bottom takes the rest, and top
    /// receives the boss and the gold enemy.
    /// </summary>
    private Spawner       SpawnerLeft;
    private Spawner       SpawnerRight;
    private Spawner       SpawnerTop;
    private Spawner       SpawnerBottom;
	/// <summary>
	/// Destroyed once it reports isDone; after that the state has moved past Transition, so it is
	/// not read again.
	/// </summary>
	private Transition    transition;
    #endregion
	
	#region Private resources
    private Texture2D pauseBackground;
	/// <summary>
	/// Four health stages, chosen by quarter of LifeMax in GameData_LifeChanged.
	/// </summary>
	private Texture2D life0, life1, life2, life3;	
	private Texture2D zombie0, zombie1, zombie2, zombie3;
    #endregion
    #region Private referenced gameObjects
    private GameObject Focus;
    private GameObject Fury;
    private GameObject Poison;
    private GameObject Pumpkin;
	private GameObject Zombify;
    private GameObject Score;
    private GameObject SuccessBar;
    private GameObject Timer;
    private GameObject AmmoBar;
    private GameObject ZombieBar;
    private GameObject FxCombo4;
    private GameObject FxCombo5;
    #endregion
	#region Local gui variables
    /// <summary>
    /// OnGUI rewrites its text alpha every frame to fade each countdown digit.
    /// </summary>
    private GUIStyle countStyle          = new GUIStyle();
	private GUIStyle homeButton          = new GUIStyle(); 
	private GUIStyle playButton          = new GUIStyle(); 
	private GUIStyle replayButton        = new GUIStyle();
	#endregion	
	
    private GameState  State             { get; set; }
    public  bool       IsPlaying         { get { return State == GameState.Play; } }	
    /// <summary>
    /// Where Pause returns to; only Play or Start are ever stored here.
    /// </summary>
    private GameState  previousState;
	/// <summary>
	/// Restoring the saved value on unpause keeps a running Focus at 0.75 rather than snapping to
	/// 1.
	/// </summary>
	private float      previousTimeScale;
	/// <summary>
	/// Number of music variants. Random.Range with ints excludes the upper bound, hence the +1 that
	/// yields 1 or 2.
	/// </summary>
	private int        backgroundSound = 2;
	
	//--------------------------------------------------------------------
    private void  Awake() {
		
        // GameData is static, so its values survive scene reloads and must be reset here before
        // Start subscribes handlers or anything reads it.
        GameData.Initialize();
        GameObjectManager.Instance.Initialize();
        // Update holds here until the transition reports isDone.
        State = GameState.Transition;
    }

	//--------------------------------------------------------------------
    private void  Start() {
		
		//load background sound		
		if (GameData.GameMode == GameMode.Classic || GameData.GameMode == GameMode.Timer) {
			// Sound 1 or 2
			GameObject.Find("Background").renderer.material = (Material)Resources.Load("Background/Materials/" + PlayerPrefs.GetString("CurrentBackground"  , "Background1"), typeof(Material));
			// Random.Range(1, 3) picks track 1 or 2.
			SoundManager.Instance.SetBackgroundClip("Sounds/Music/Ingame" + Random.Range(1, backgroundSound+1));		
		} else if (GameData.GameMode == GameMode.Zombie) {			
			GameObject.Find("Background").renderer.material = (Material)Resources.Load("Background/Materials/Background6", typeof(Material));
			SoundManager.Instance.SetBackgroundClip("Sounds/Music/ZombieMode" + Random.Range(1, backgroundSound+1));			
		}
		
		// This tests the material name rather than the mode, so a saved CurrentBackground of
		// Background6 also moves the background to z = 5 in Classic or Timer.
		if (GameObject.Find("Background").renderer.material.name.Contains("Background6")) {
			GameObject.Find("Background").transform.position = new Vector3(0, 0, 5);
		}
				
        // Get spawners
        SpawnerLeft   = GameObject.Find("SpawnerLeft").GetComponent<Spawner>();
        SpawnerRight  = GameObject.Find("SpawnerRight").GetComponent<Spawner>();
        SpawnerTop    = GameObject.Find("SpawnerTop").GetComponent<Spawner>();
        SpawnerBottom = GameObject.Find("SpawnerBottom").GetComponent<Spawner>();
		
        // Load resources	
        pauseBackground = (Texture2D)Resources.Load("GUI/pause"  , typeof(Texture2D));

		// Each of these Resources.Load casts yields null if the asset is missing, which would only
		// show when the texture is assigned.
		life0 = (Texture2D)Resources.Load("GUI/life0", typeof(Texture2D));
		life1 = (Texture2D)Resources.Load("GUI/life1", typeof(Texture2D));
		life2 = (Texture2D)Resources.Load("GUI/life2", typeof(Texture2D));
		life3 = (Texture2D)Resources.Load("GUI/life3", typeof(Texture2D));
		
		zombie0 = (Texture2D)Resources.Load("GUI/zombie0", typeof(Texture2D));
		zombie1 = (Texture2D)Resources.Load("GUI/zombie1", typeof(Texture2D));
		zombie2 = (Texture2D)Resources.Load("GUI/zombie2", typeof(Texture2D));
		zombie3 = (Texture2D)Resources.Load("GUI/zombie3", typeof(Texture2D));

		// Define Gui styles
		countStyle.font                   = (Font)Resources.Load("Fonts/Medium/SHOWG50" , typeof(Font));
		countStyle.normal.textColor       = new Color32(255,62,62,255);
		countStyle.alignment			  = TextAnchor.MiddleCenter;			
		homeButton.normal.background      = (Texture2D)Resources.Load("Buttons/Textures/Home"    , typeof(Texture2D));
		playButton.normal.background      = (Texture2D)Resources.Load("Buttons/Textures/Play"    , typeof(Texture2D));
		replayButton.normal.background    = (Texture2D)Resources.Load("Buttons/Textures/Replay"  , typeof(Texture2D));

        // Get Gui GameObjects
        Focus      = GameObject.Find("Focus");
        Fury       = GameObject.Find("Fury");
        Poison     = GameObject.Find("Poison");
        Pumpkin    = GameObject.Find("Pumpkin");
		Zombify    = GameObject.Find("Zombify");
        Score      = GameObject.Find("Score");
        SuccessBar = GameObject.Find("SuccessBar");
        Timer      = GameObject.Find("Timer");
        AmmoBar    = GameObject.Find("AmmoBar");
        ZombieBar  = GameObject.Find("ZombieBar");
        FxCombo4   = GameObject.Find("Combo4");
        FxCombo5   = GameObject.Find("Combo5");
		
		// Screen y counts up from the bottom edge, so the combo effects sit centred horizontally
		// 80 and 60 pixels above the bottom.
		FxCombo4.transform.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f, 80));
		FxCombo5.transform.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f, 60));
		
		// Get References
		transition  = GameObject.Find("Transition").GetComponent<Transition>();

        // Only Classic subscribes to LifeChanged, so the life bar and Perfect detection (run from
        // that handler) work only in Classic. Zombie alone follows ammo and zombie health, and
        // every mode follows the score.
        switch (GameData.GameMode)
        {
            case GameMode.Classic   :
				SuccessBar.SetActiveRecursively(true);				
                GameData.LifeChanged += new System.EventHandler(GameData_LifeChanged);
                break;
            case GameMode.Timer:
                Timer.SetActiveRecursively(true);
                break;
            case GameMode.Zombie:
                AmmoBar.SetActiveRecursively(true);
                ZombieBar.SetActiveRecursively(true);
                GameData.AmmoChanged += new System.EventHandler(GameData_AmmoChanged);
                GameData.ZombieHealthChanged += new System.EventHandler(GameData_ZombieHealthChanged);
                Zombify.guiTexture.enabled = true;
                break;
        }
        GameData.ScoreChanged += new System.EventHandler(GameData_ScoreChanged);
		
		Global.ScaleGui();
		Tool.ScaleFont();
    }

	//--------------------------------------------------------------------
    private void  Update() {
							
        // Win and Pause do nothing here; Pause also sets timeScale to 0, which freezes every
        // deltaTime-based timer below.
        switch (State)
        {

            case GameState.Transition:

                if (transition.isDone)
                    { State = GameState.Start; Destroy(transition.gameObject); }
                break;

            case GameState.Start:
                elapsedStartTime  += Time.deltaTime;
                // After 3 s the first wave, of swakNumber 1, is queued the same frame Play begins.
                if (elapsedStartTime >= startTime)
                    { State = GameState.Play; FillSpawner(); }
                break;

            case GameState.Play:

                //-------------------------------------------------------------

                if (SpawnerLeft.IsEmpty && SpawnerRight.IsEmpty && !GameData.IsBossFight)
                {
                    // The wait only advances while both side spawners are empty; the top and
                    // bottom spawners are not checked. During a boss fight no wave is queued at
                    // all.
                    elapsedFillTime += Time.deltaTime;
                    if (elapsedFillTime >= fillTime)
                    {
                        // swakNumber is raised before filling: after the first wave of 1, the next
                        // is 3.
                        elapsedFillTime = 0f; swakNumber += swakIncreasePerLevel; FillSpawner();
                    }
                }

                // Fury
                //-------------------------------------------------------------
                if (GameData.IsFury)
                {
                    // While IsFury holds, GameData.IncreaseScore copies every score gain into
                    // Bonus as well. The counter is left at its value on expiry and is zeroed by
                    // Bonus on the next pickup.
                    elapsedFuryTime  += Time.deltaTime;
                    if (elapsedFuryTime >= furyTime)
                    {
                        Fury.guiTexture.enabled = false;
                        GameData.IsFury         = false;
                    }
                }

                // Focus
                //-------------------------------------------------------------
                if (GameData.IsFocus)
                {
                    // Because deltaTime is scaled by the 0.75 timeScale set in Bonus, 5 s of Focus
                    // lasts about 6.7 real seconds.
                    elapsedFocusTime += Time.deltaTime;
                    
                    if (elapsedFocusTime >= focusTime)
                    {
                        Time.timeScale          = 1f;
                        Focus.guiTexture.enabled = false;
                        GameData.IsFocus        = false;
                    }
                }


                // Perfect
                //-------------------------------------------------------------
                if (GameData.IsPerfect && !GameData.IsBossFight)
                {
                    // Pays 50 bonus each perfectTime seconds while life stays full, paused during
                    // boss fights. IncreaseBonus raises ScoreChanged, so the score text updates.
                    elapsedPerfectTime += Time.deltaTime;

                    if (elapsedPerfectTime >= perfectTime)
                    {
                        elapsedPerfectTime = 0f;
                        FxCombo4.particleSystem.Play();
                        GameData.IncreaseBonus(50);
                    }
                }

                // Pumpkin
                //-------------------------------------------------------------
                if (GameData.IsPumpkin)
                {
                    elapsedPumpkinTime += Time.deltaTime;
                   
                    // Fades the overlay linearly: at 2.5 s of 5 its alpha is 0.5.
                    Pumpkin.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1 - elapsedPumpkinTime / pumpkinTime);

                    if (elapsedPumpkinTime >= pumpkinTime)
                    {
                        Pumpkin.guiTexture.enabled = false;
                        GameData.IsPumpkin = false;
                    }
                }

                // Poison
                //-------------------------------------------------------------
                if (GameData.IsPoison)
                {
                    elapsedPoisonTime += Time.deltaTime;
                    
                   // Raising poisonTick by 1 spaces the ticks one second apart from the restart
                   // that Bonus sets.
                   if (elapsedPoisonTime >= poisonTick)
                    {
                        poisonTick++;
                        FxCombo5.particleSystem.Play();
                        // Goes through the clamped setter, so each tick raises
                        // ZombieHealthChanged. This runs in every mode, since spike enemies can
                        // spawn in any of them.
                        GameData.ZombieHealth++;
                    }

                    if (elapsedPoisonTime >= poisonTime)
                    {                       
                        Poison.guiTexture.enabled = false;
                        GameData.IsPoison = false;
                    }
                }

                // Game Mode
                //-------------------------------------------------------------
                switch (GameData.GameMode)
                {
                    case GameMode.Classic:
                        // The Life setter clamps at 0, so this catches the exact moment life runs
                        // out.
                        if (GameData.Life <= 0)
                            GameOver();
                        break;

                    case GameMode.Timer:
                        remainingGameTime                   -= Time.deltaTime;
                        // The "00" format rounds, so 59.6 remaining shows as 60.
                        Timer.GetComponentInChildren<GUIText>().text = remainingGameTime.ToString("00");
                        if (remainingGameTime <= 0)
                            GameOver();
                        break;
                    case GameMode.Zombie:
                        elapsedReloadTime += Time.deltaTime;
                        // Resetting to 0 rather than subtracting reloadTime drops the frame's
                        // overshoot. The Ammo setter caps the result at AmmoMax.
                        if (elapsedReloadTime >= reloadTime)
                            { elapsedReloadTime = 0f; GameData.Ammo++; }

                        // The setter clamps to ZombieHealthMax, so reaching the cap is what
                        // ends the round.
                        if (GameData.ZombieHealth >= GameData.ZombieHealthMax)
                            GameOver();                       
                        break;
                }
                break;
                    
			case GameState.GameOver:
				
				// Offsets are random in [0, elapsed × shakeForce) on both axes, so the shake grows
				// over time and only pushes toward positive x and y.
				elapsedEndTime += Time.deltaTime;
				
				//Shake camera
				Camera.main.transform.position = new Vector3(Random.value * elapsedEndTime * shakeForce, 
                                                             Random.value * elapsedEndTime * shakeForce, 
					                                                  Camera.main.transform.position.z);
				if (elapsedEndTime >= endTime) {
					Application.LoadLevel("GameOver");
					// Moving to Win keeps the scene load from being issued again on later frames.
					State = GameState.Win;
				}
				break;
            case GameState.Win:
                break;
			case GameState.Pause:
				break;
        }
    }

    //--------------------------------------------------------------------
    private void FillSpawner() {

		// Boss waves exist only in Classic and Zombie. The threshold doubles only once per
		// trigger, so a score of 9000 against 2000 starts a boss and raises the threshold just to
		// 4000. Once IsBossFight is set, the regular wave below and the refill in Update are
		// skipped. Game never clears it itself.
		if ((GameData.GameMode == GameMode.Classic)||(GameData.GameMode == GameMode.Zombie)) {
			if (GameData.Score >= bossSpawnScore) {
				GameData.IsBossFight = true;
				bossSpawnScore *= 2;
				SpawnerTop.Fill(GameObjectType.Swako);						
		    }
		}
        // Spawn gold Swak
		if (GameData.GameMode == GameMode.Classic) {
			if (!GameData.GoldSpawned) {
				// Random.Range(0, 100) with ints returns 0..99, so each fill has a 1 in 100
				// chance. GoldSpawned limits gold to one per round, and the roll happens even
				// during a boss fight.
				if (UnityEngine.Random.Range(0, 100) == 0) {
					GameData.GoldSpawned = true;
					SpawnerTop.Fill(GameObjectType.SwakGold);
				}
			}
		}
        
		if (!GameData.IsBossFight) {			
			for (int i = 0; i < swakNumber; i++) {
				
				GameObjectType type = GameObjectType.SwakGreen;
				// Bands: 30% green, 20% blue, 10% red, 15% spike, 10% bomb, 5% fury, then 5%
				// mode-dependent, then 5% heal or time. For example, a roll of 92.4 gives Focus in
				// Classic or Timer and Ammo in Zombie.
				float typeRoll = Random.Range(0f,100f);
				
				if (typeRoll < 30f) {
					type = GameObjectType.SwakGreen;
				} else if (typeRoll < 50f) {
					type = GameObjectType.SwakBlue;
				} else if (typeRoll < 60f) {
					type = GameObjectType.SwakRed;
				} else if (typeRoll < 75f) {
					type = GameObjectType.SwakSpike;
				} else if (typeRoll < 85f) {
					type = GameObjectType.SwakBomb;
				} else if (typeRoll < 90f) {
					type = GameObjectType.BonusFury;
				} else if (typeRoll < 95f) {
					if ((GameData.GameMode == GameMode.Classic)||(GameData.GameMode == GameMode.Timer)) {
						type =  GameObjectType.BonusFocus;
					} else if (GameData.GameMode == GameMode.Zombie) {
						type =  GameObjectType.BonusAmmo;
					}
				} else {
					if ((GameData.GameMode == GameMode.Classic)||(GameData.GameMode == GameMode.Zombie)) {
						type = GameObjectType.BonusHeal;
					} else if (GameData.GameMode == GameMode.Timer) {
						type = GameObjectType.BonusTime;
					}
				}
				
				// The order of the enum values matters here. Types before SwakGold walk in from the
				// sides, and the rest rise from the bottom.
				if (type < GameObjectType.SwakGold) {
					Spawner spawner = (Random.value > 0.5f) ? SpawnerLeft : SpawnerRight;
					spawner.Fill(type);
				} else {
					SpawnerBottom.Fill(type);
				}
			}
			SpawnerLeft.RandomMode();
			SpawnerRight.RandomMode();
		}
    }

    //--------------------------------------------------------------------
    public void  Pause() {
		
        // Toggles. Only Play and Start can be paused, so calls during Transition or GameOver are
        // ignored. The OnGUI play button calls this again to resume.
        if (State == GameState.Play || State == GameState.Start) {
			
			SoundManager.Instance.PauseBackgroundSound();
			
			previousTimeScale = Time.timeScale;
            Time.timeScale    = 0f; previousState = State;
            State             = GameState.Pause;
			
        } else if (State == GameState.Pause) {
			
			SoundManager.Instance.PlayBackgroundSound();

			Time.timeScale    = previousTimeScale;
            State = previousState;
        }
    }
	
	//--------------------------------------------------------------------
	public void  GameOver() {				
        // Resets the time scale so a Focus slow-motion doesn't carry into the shake. Leaving Play
        // also freezes every effect timer.
        Time.timeScale = 1f;
		State = GameState.GameOver;
		
		Handheld.Vibrate();
		
		// timeSinceLevelLoad is scaled time since the scene loaded, so it includes the transition
		// and countdown but not time spent paused.
		GameData.PlayTime = Time.timeSinceLevelLoad;
		
		// Each threshold is checked separately, so 130 s unlocks the first three. Timer mode
		// unlocks none here.
		if (GameData.GameMode == GameMode.Classic) {
			if (GameData.PlayTime >= 30f) {
				AchievementManager.Instance.UnlockAchievement (26);			
			}
			if (GameData.PlayTime >= 60f) {
				AchievementManager.Instance.UnlockAchievement (4);			
			}
			if (GameData.PlayTime >= 120f) {
				AchievementManager.Instance.UnlockAchievement (5);			
			}
			if (GameData.PlayTime >= 180f) {
				AchievementManager.Instance.UnlockAchievement (6);			
			}
			if (GameData.PlayTime >= 300f) {
				AchievementManager.Instance.UnlockAchievement (7);			
			}		
		} else if (GameData.GameMode == GameMode.Zombie) {
			if (GameData.PlayTime >= 30f) {
				AchievementManager.Instance.UnlockAchievement (85);			
			}
			if (GameData.PlayTime >= 60f) {
				AchievementManager.Instance.UnlockAchievement (86);			
			}
			if (GameData.PlayTime >= 120f) {
				AchievementManager.Instance.UnlockAchievement (87);			
			}
			if (GameData.PlayTime >= 180f) {
				AchievementManager.Instance.UnlockAchievement (88);			
			}
			if (GameData.PlayTime >= 300f) {
				AchievementManager.Instance.UnlockAchievement (89);			
			}			
		}
	}
	
    //--------------------------------------------------------------------
    public void Bonus(GameObjectType type)
    {
        // Timed effects zero their counters, so a second pickup while one is running restarts the
        // full duration rather than adding to it. Types not listed do nothing.
        switch (type)
        {
            case GameObjectType.BonusFury      : elapsedFuryTime = 0f;       Fury.guiTexture.enabled       = true;  GameData.IsFury        = true;  break;
            // Update restores timeScale to 1 when the focus time runs out.
            case GameObjectType.BonusFocus     : elapsedFocusTime = 0f; Time.timeScale = 0.75f; Focus.guiTexture.enabled = true; GameData.IsFocus = true; break;
            // Both setters clamp and raise their events, so in Classic this also re-runs the
            // Perfect check.
            case GameObjectType.BonusHeal      : GameData.Life += 10; GameData.ZombieHealth -= 5;  break;
		    case GameObjectType.BonusTime      : remainingGameTime += 5;                                          break;
            case GameObjectType.BonusAmmo      : GameData.Ammo += 5;                                              break;
            // Zeroing poisonTick makes the first tick of the new poison fire on the next Play
            // frame.
            case GameObjectType.SwakSpike      : elapsedPoisonTime = 0; poisonTick = 0; Poison.guiTexture.enabled = true; GameData.IsPoison = true; break;
            case GameObjectType.SwakBomb       : elapsedPumpkinTime = 0; Pumpkin.guiTexture.enabled = true; GameData.IsPumpkin = true; break;    
        }
    }

    //--------------------------------------------------------------------
    private void OnGUI() {			
		if (State == GameState.Start)
        {
            // With startTime 3: at 0.4 s elapsed, (int)3.6 shows 3; at 2.9 s, (int)1.1 shows 1. At
            // exactly 0 the value is 4, which the check below hides. The alpha then fades each
            // digit over its second.
            int  displayTime = (int)(startTime - elapsedStartTime + 1f);
			if (displayTime <= 3) {
				countStyle.normal.textColor = new Color(countStyle.normal.textColor.r, countStyle.normal.textColor.g, countStyle.normal.textColor.b, Mathf.Clamp01(1f - (elapsedStartTime % 1f)));
				GUI.Label(new Rect(0, 0, Screen.width, Screen.height), displayTime.ToString(), countStyle); 
			}
        }
		
		if (State == GameState.Pause) {
			// The pause menu draws over the frozen scene; button offsets are relative to the
			// screen centre.
			Global.ShadowBackground(0.5f);
			Global.Scale();
			Global.DrawTextureCentered(new Rect(-(pauseBackground.width/2f), -(pauseBackground.height/2f), pauseBackground.width, pauseBackground.height), pauseBackground);			
			
			// timeScale is still 0 when leaving from pause; OnDestroy restores it as this scene
			// unloads.
			if (Global.ButtonCentered(new Vector2(0, 30), homeButton)) { Application.LoadLevel("Menu"); }
			if (Global.ButtonCentered(new Vector2(-90, -90), playButton)) { Pause(); }
			// Background sound was paused by Pause, so it is resumed before reloading the current
			// scene.
			if (Global.ButtonCentered(new Vector2(90, -90), replayButton)) { SoundManager.Instance.PlayBackgroundSound(); Application.LoadLevel(Application.loadedLevel); }
        }

    }
	
	// Executed just before destroying this Game Object - Remove all event handlers
	//--------------------------------------------------------------------
	private void OnDestroy() {
	    
		// Resets timeScale so a pause (0) or Focus (0.75) doesn't carry into the next scene.
		Time.timeScale = 1f;

        // The events are static and outlive this component. Removing a new delegate works because
        // delegates compare by target and method, and removing one that was never added for this
        // mode is harmless.
        GameData.LifeChanged             -= new System.EventHandler(GameData_LifeChanged);
        GameData.AmmoChanged             -= new System.EventHandler(GameData_AmmoChanged);
        GameData.ZombieHealthChanged     -= new System.EventHandler(GameData_ZombieHealthChanged);
		GameData.ScoreChanged            -= new System.EventHandler(GameData_ScoreChanged);
	}
	

	
	// Perfect bonnus System
	//--------------------------------------------------------------------
	private void CheckPerfectBonus() {
       
	   // Activate Perefect Bonus
        if (!GameData.IsPerfect && GameData.Life == GameData.LifeMax)
        {
            // Perfect turns on when life reaches LifeMax and turns off on the first change that
            // leaves it below. From the starting 25, three heals (35, 45, then 50 clamped) switch
            // it on.
            GameData.IsPerfect = true;
            SuccessBar.transform.Find("PerfectText").guiText.enabled = true;
            elapsedPerfectTime = 0f;
            perfectActivationTime = Time.time;
        }
        else if (GameData.IsPerfect && GameData.Life != GameData.LifeMax)
        {
            GameData.IsPerfect = false;
            SuccessBar.transform.Find("PerfectText").guiText.enabled = false;

            // Duration is measured in scaled Time.time since activation, and every threshold is
            // checked separately, so holding Perfect for 12 s unlocks the first two.
            if (Time.time - perfectActivationTime >= 5)
            {
                AchievementManager.Instance.UnlockAchievement(51);
            }
            

            if (Time.time - perfectActivationTime >= 10)
            {
                AchievementManager.Instance.UnlockAchievement(52);
            }
            
            
            if (Time.time - perfectActivationTime >= 15)
            {
                AchievementManager.Instance.UnlockAchievement(15);
            }
            
            
            if (Time.time - perfectActivationTime >= 20)
            {
                AchievementManager.Instance.UnlockAchievement(53);
            }
            
            
            if (Time.time - perfectActivationTime >= 25)
            {
                AchievementManager.Instance.UnlockAchievement(54);
            }
            
        } 		
	}
	
	
	//--------------------------------------------------------------------
    private void GameData_LifeChanged(object sender, System.EventArgs e) {
        // Stages split at 12.5, 25 and 37.5 for LifeMax 50, so life 12 shows life0, 30 shows life2
        // and 40 shows life3.
        if (GameData.Life < (GameData.LifeMax / 4f))
            SuccessBar.transform.Find("Life").guiTexture.texture = life0;

        else if (GameData.Life < (GameData.LifeMax / 4f) * 2)
            SuccessBar.transform.Find("Life").guiTexture.texture = life1;

        else if (GameData.Life < (GameData.LifeMax / 4f) * 3)
            SuccessBar.transform.Find("Life").guiTexture.texture = life2;
        else
            SuccessBar.transform.Find("Life").guiTexture.texture = life3;

		// Full width is 260 scaled pixels, so life 25 gives 130 × ScreenScale.
		GUITexture bar = SuccessBar.transform.Find("Bar").guiTexture;
        bar.pixelInset = new Rect(
		    bar.pixelInset.x,
		    bar.pixelInset.y,  
		    (GameData.Life / (float)GameData.LifeMax) * 260f * Global.ScreenScale, 
		    bar.pixelInset.height		
		);				
        // Runs on every life change, which is what both starts and ends Perfect.
        CheckPerfectBonus();
    }
    
	//--------------------------------------------------------------------
    private void GameData_AmmoChanged(object sender, System.EventArgs e){
        // Full width is 110 scaled pixels, so 5 ammo gives 55 × ScreenScale.
        GUITexture bar = AmmoBar.transform.Find("Bar").guiTexture;
        bar.pixelInset = new Rect(
            bar.pixelInset.x,
            bar.pixelInset.y,
            (GameData.Ammo / (float)GameData.AmmoMax) * 110f * Global.ScreenScale,
            bar.pixelInset.height
        );
    }

	//--------------------------------------------------------------------
    private void GameData_ZombieHealthChanged(object sender, System.EventArgs e){
        // 20 / 4 is integer division giving 5, so stages split at 5, 10 and 15, and 20 shows
        // zombie3.
        if (GameData.ZombieHealth < (GameData.ZombieHealthMax / 4))
            ZombieBar.transform.Find("Life").guiTexture.texture = zombie0;

        else if (GameData.ZombieHealth < (GameData.ZombieHealthMax / 4) * 2)
            ZombieBar.transform.Find("Life").guiTexture.texture = zombie1;

        else if (GameData.ZombieHealth < (GameData.ZombieHealthMax / 4) * 3)
            ZombieBar.transform.Find("Life").guiTexture.texture = zombie2;

        else
            ZombieBar.transform.Find("Life").guiTexture.texture = zombie3;
		
        GUITexture bar = ZombieBar.transform.Find("Bar").guiTexture;
        bar.pixelInset = new Rect(
		    bar.pixelInset.x,
		    bar.pixelInset.y,  
		    (GameData.ZombieHealth / (float)GameData.ZombieHealthMax) * 260f * Global.ScreenScale, 
		    bar.pixelInset.height		
		);		
		
		// The overlay reaches alpha 0.5 at maximum health, so health 10 gives 0.25.
		Zombify.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, (GameData.ZombieHealth / (float)GameData.ZombieHealthMax) * 0.5f );
    }
	
	//--------------------------------------------------------------------
	private void GameData_ScoreChanged(object sender, System.EventArgs e) { 
		// Shows the same sum as GameData.TotalScore.
		Score.guiText.text = (GameData.Score + GameData.Bonus).ToString(); 
	}
}
