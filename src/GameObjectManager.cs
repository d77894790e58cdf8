/*
 * Keeps one pool of reusable GameObjects per GameObjectType, reached through a lazily created
 * singleton. Each pool is a queue found by the enum's integer value, so the enum values must run
 * from 0 upward without gaps. Callers take objects with GetGameObject and hand them back with
 * Requeue under the same type. A new object is built only when that type's queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectManager
{
    private static GameObjectManager instance;
    /// <summary>
    /// Index i holds the queue for the type whose integer value is i; the constructor creates
    /// exactly one queue per enum value.
    /// </summary>
    private List<Queue<GameObject>> Queues = new List<Queue<GameObject>>();

    private GameObjectManager()
    {
        for (int i = 0; i < Enum.GetValues(typeof(GameObjectType)).Length; ++i)
            Queues.Add(new Queue<GameObject>());
    }

    public static GameObjectManager Instance
    {
        get
        {
            // Creation is lazy and unguarded, so the first access from any caller builds the
            // pools.
            if (instance == null)
                instance = new GameObjectManager();
            return instance;
        }
    }

    /// <summary>
    /// Empties every queue and then preloads one fresh instance per type. Call this whenever
    /// GameData.GameMode changes, because a pooled object keeps the prefab of the mode it was built
    /// in.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < Enum.GetValues(typeof(GameObjectType)).Length; ++i)
        {
            // Clearing only drops the queued references; the objects that were queued are not
            // destroyed here.
            Queues[i].Clear();
            Requeue(GetNewInstance((GameObjectType)i), (GameObjectType)i);
        }
    }

    /// <summary>
    /// Builds an object from a Resources prefab path. Five Swak colours and Swako switch to a
    /// Zombie prefab when GameData.GameMode is Zombie, while Gold and the bonuses use one prefab in
    /// every mode. Any unlisted type gives null.
    /// </summary>
    private GameObject GetNewInstance(GameObjectType type)
    {
        switch (type)
        {
            case GameObjectType.SwakGreen: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/GreenZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Green"));
            case GameObjectType.SwakBlue: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/BlueZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Blue"));
            case GameObjectType.SwakRed: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/RedZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Red"));
            case GameObjectType.SwakSpike: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/SpikeZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Spike"));
            case GameObjectType.SwakBomb: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/BombZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Bomb"));
            case GameObjectType.SwakGold: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Gold"));
            case GameObjectType.BonusFury: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Bonus/Prefabs/Fury"));
            case GameObjectType.BonusFocus: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Bonus/Prefabs/Focus"));
            case GameObjectType.BonusHeal: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Bonus/Prefabs/Heal"));
            case GameObjectType.BonusTime: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Bonus/Prefabs/Time"));
            case GameObjectType.BonusAmmo: return (GameObject)MonoBehaviour.Instantiate(Resources.Load("Bonus/Prefabs/Ammo"));
            case GameObjectType.Swako: return GameData.GameMode == GameMode.Zombie ? (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/SwakoZombie")) : (GameObject)MonoBehaviour.Instantiate(Resources.Load("Swak/Prefabs/Swako"));
            default: return null;
        }
    }

    public GameObject GetGameObject(GameObjectType type)
    {
        // A queued object is reused if one is waiting; otherwise a new one is instantiated, so the
        // pool grows on demand and never fails for a listed type.
        return Queues[(int)type].Count > 0 ? Queues[(int)type].Dequeue() : GetNewInstance(type);
    }

    public void Requeue(GameObject obj, GameObjectType type)
    {
        // Parks the object below the play area at its own spot, 10 units apart on x per type; a
        // type with value 3 goes to (30, -20, 0).
        obj.transform.position = new Vector3((int)type * 10, -20, 0);
        Queues[(int)type].Enqueue(obj);
    }
}
