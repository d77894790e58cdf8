/// <summary>
/// Shared enumerations for spawning, object kinds, game flow and modes; Animation values are cast
/// to morph indices, so their order matters.
/// </summary>
public enum SpawnMode	{ None, Random, Continuous, Burst, Blast }
public enum GameObjectType { SwakGreen, SwakBlue, SwakRed, SwakSpike, SwakBomb, SwakGold, BonusFury, BonusFocus, BonusHeal, BonusTime, Swako, BonusAmmo } 
public enum GameState { Transition, Start, Play, GameOver, Win, Pause }
public enum GameMode { Classic, Timer, Zombie }
public enum Animation{ Idle1, Idle2, Idle3, Idle4, Eyes, Touch}
