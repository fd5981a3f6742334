/*
 * Declares the shared enums for items, afflictions, night events and actions, player classes,
 * locations, time of day and weather, plus a serializable struct pairing a location with an item
 * index.
 */
using System;
using UnityEngine;

[Serializable]
public struct PlayerInfo
{
    public int m_location;
    public int m_item;
}

public enum eItem
{
    Hatchet  = 0,
    Rifle,
    RifleBullets,
    Medicine,
    Wood,
    Food,

    /// <summary>
    /// Sentinel equal to the number of items before it (6), as long as it stays after Food.
    /// </summary>
    NrItems,
}

public enum eAfflictions
{
    Bitten = 0,
    Frostbites,
    Hunger,

    /// <summary>
    /// NrAfflictions must stay last; Player.AddAffliction and TestIncapacitated compare against it.
    /// </summary>
    NrAfflictions,
}

public enum eNightEvent
{
	Nothing = 0,
	Wolfpack,
	Bear
}

public enum ePlayerNightActions
{
	Attack = 0,
	Defend,
	Hide
}

public enum ePlayerClass
{
    Hunter = 0,
    Engineer,
    Lumberjack,
    Scavenger
}

public enum eLocationType
{
    ForestWood = 0,
    ForestHunting, 
    Barricade, 
    Camp,
    Plane,
    Jigoku,
}

public enum eTimeOfDay
{
    Day = 0,
    Night
}

public enum eWeather
{
    Clear = 0,
    Fog,
    Snow
}
