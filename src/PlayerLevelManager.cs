/*
 * Holds the list of player levels as an asset. The first access loads it from a Resources asset
 * named PlayerLevelManager and keeps it for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerLevelManager : ScriptableObject
{
    public List<PlayerLevel> Levels = new List<PlayerLevel>();

    private static PlayerLevelManager _Instance = null;
    public static PlayerLevelManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load("PlayerLevelManager") as PlayerLevelManager;
            }
            return _Instance;
        }
    }
}
