/*
 * Holds one round's shared state in static members, so any script can read or change it without a
 * reference. Life, Ammo and ZombieHealth clamp every assignment to their range and raise a
 * matching event, and both score methods raise ScoreChanged, which is how HUD handlers learn to
 * redraw. Initialize must run at the start of each round, because static values persist across
 * scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameData {

    /// <summary>
    /// Upper clamp for Life, and the value that counts as a perfect state.
    /// </summary>
    public const int LifeMax = 50;
    public const int AmmoMax = 10;
    public const int ZombieHealthMax = 20;

	private static int life;
	private static int ammo;
    private static int zombieHealth;
	
	//Initialize non-static variables in the scene
	//--------------------------------------------------------------------
	public static void Initialize() {
		// Life starts at half of LifeMax. These setters raise their events to whatever handlers
		// are subscribed when this runs.
		Life          = 25;
        Ammo          = AmmoMax;
        ZombieHealth  = 0;
		Score         = 0;
        Bonus         = 0;
		IsFury        = false;
        IsFocus       = false;
        IsPerfect     = false;
        IsBossFight   = false;
        IsPumpkin     = false;
        IsPoison      = false;
		GoldSpawned   = false;
  	    PlayTime      = 0.0f;

        // A fresh dictionary with a zero entry for every GameObjectType, so a lookup by any type
        // finds a key.
        Counter = new Dictionary<GameObjectType, int>();
        foreach (GameObjectType type in Enum.GetValues(typeof(GameObjectType)))
        {
            Counter.Add(type, 0);
        }
	}
	
    
    // Events
    //--------------------------------------------------------------------
    public static event EventHandler LifeChanged;

    //--------------------------------------------------------------------
    public static event EventHandler AmmoChanged;

    // Event that notify back when zombies's health change
    //--------------------------------------------------------------------
    public static event EventHandler ZombieHealthChanged;

    //--------------------------------------------------------------------
    public static event EventHandler ScoreChanged;

    
    // Properties
    //--------------------------------------------------------------------
    public static GameMode GameMode {get;set;}

    //--------------------------------------------------------------------
    public static int Life {
		
        get { return life; }
		
        set {
			// Clamps, so -3 stores 0 and 60 stores 50. The event is raised even when the stored
			// value doesn't change, as with Life += 10 at 50.
			life = Mathf.Clamp(value, 0, LifeMax);
			
			// Skips the raise when nobody is subscribed. Handlers receive a null sender.
			if (LifeChanged != null)
                LifeChanged(null, new EventArgs());
        }
    }

    //--------------------------------------------------------------------
    public static int Ammo {
		
        get { return ammo; } 
		
        set {
            ammo = Mathf.Clamp(value, 0, AmmoMax);

            if (AmmoChanged != null)
                AmmoChanged(null, new EventArgs());
        }
    }

    //--------------------------------------------------------------------
    public static int ZombieHealth {
        
        get { return zombieHealth; }
        
        set {
            zombieHealth = Mathf.Clamp(value, 0, ZombieHealthMax);
            
            if (ZombieHealthChanged != null)
                ZombieHealthChanged(null, new EventArgs());
        }
    }

    //--------------------------------------------------------------------
    public static int Score { get; private set; }

    //--------------------------------------------------------------------
    public static int Bonus { get; private set; }

    //--------------------------------------------------------------------
    public static bool IsFury { get; set; }

    //--------------------------------------------------------------------
    public static bool IsFocus { get; set; }

    //--------------------------------------------------------------------
    public static bool IsPerfect { get; set; }

    //--------------------------------------------------------------------
    public static bool IsBossFight { get; set; }

    //--------------------------------------------------------------------
    public static bool IsPumpkin { get; set; }

    //--------------------------------------------------------------------
    public static bool IsPoison { get; set; }

    //--------------------------------------------------------------------
    public static bool GoldSpawned { get; set; }

    //--------------------------------------------------------------------
    public static float PlayTime  { get; set; }
	
	//--------------------------------------------------------------------
	public static void IncreaseScore(int value) { 
		Score += value;
		
		if (ScoreChanged != null) 
		    ScoreChanged(null, new EventArgs()); 
		
		// During Fury the same value is also added to Bonus, so 100 points raises TotalScore by
		// 200 and raises ScoreChanged twice.
		if (IsFury) 
			IncreaseBonus(value);
	}
	
	//--------------------------------------------------------------------
	public static void IncreaseBonus(int value) { 
		// Kept apart from Score so extras such as Fury copies and Perfect payouts can be told
		// apart from earned points.
		Bonus += value;

        if (ScoreChanged != null) 
		    ScoreChanged(null, new EventArgs()); 
	}

    //--------------------------------------------------------------------     
    public static int TotalScore {
        get {
            return Score + Bonus;
        }
    }

    public static Dictionary<GameObjectType, int> Counter { get; set; }
}
