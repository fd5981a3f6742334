/*
 * Holds the shared state that locations read and change: the player list, camp loot counts indexed
 * by eItem, the camp fire, the weather and the night-event flags. Each constructed instance stores
 * itself in a static field that Get returns, which is how locations reach it. A day is driven by
 * OnMorning, which lights the fire from one wood or gives everyone frostbite and then rolls the
 * weather, and OnEvening, which runs every location's day pass, checks hunger and applies snow
 * frostbite. Location order from Awake matters, since Camp's day raid runs after the forests add
 * their food and wood.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameController : MonoBehaviour
{
    protected eWeather m_Weather;
    /// <summary>
    /// The three weather chances are weights summed by SetWeather; the defaults add up to 100.
    /// </summary>
    [Range(0, 100)]
    private int m_ClearWeatherChance = 50;

    [Range(0, 100)]
    private int m_SnowyWeatherChance = 25;

    [Range(0, 100)]
    private int m_FoggyWeatherChance = 25;

    /// <summary>
    /// m_NightEvent and the two attack flags are written by Camp's night resolution.
    /// </summary>
    public eNightEvent m_NightEvent;
    public bool m_BearAttack;
    public bool m_WolfpackAttack;

    [Range(0, 10)]
    public int m_MedicineHealing = 10;       //chance of healing

    [Range(0, 10)]
    public int m_CampFireHealing = 10;       //chance of healing

    [Range(0, 10)]
    public int m_FoodHealing = 10;           //chance of healing

    [Range(0, 100)]
    public int m_FrostbiteChance = 10;

    [Range(0, 10)]
    public int m_RiffleBulletsConsumption = 3;
    /// <summary>
    /// Set each morning by MakeFireCamp; read by locations for healing and for combat and hazard
    /// penalties.
    /// </summary>
    public bool m_CampFire = true;     //is fire camp lit or not

    public List<Player> m_PlayersList = new List<Player>();
    protected List<iLocation> m_LocationsList = new List<iLocation>();

    /// <summary>
    /// One count per eItem, indexed by casting the enum; NrItems sizes the array.
    /// </summary>
    [Range(0, 10000)]
    public int[] m_CampLoot = new int[(int)eItem.NrItems];

    protected static GameController m_GameController;

    /// <summary>
    /// The constructor, not Awake, registers the singleton, so Get returns whichever instance was
    /// constructed last.
    /// </summary>
    public GameController()
    {
        m_GameController = this;
    }

    public static GameController Get()
    {
        return m_GameController;
    }

    public void AddItemsToCamp(eItem item, int count)
    {
        // Adds the count as given; only RemoveItemsFromCamp clamps.
        m_CampLoot[(int)item] += count;
    }

    public void RemoveItemsFromCamp(eItem item, int count)
    {
        // Clamps at zero, so removing more than is stored empties the stock. Example: 2 wood minus
        // 3 leaves 0.
        m_CampLoot[(int)item] = Math.Max(0, m_CampLoot[(int)item] - count);
    }

    public int GetItemsCount(eItem item)
    {
        return m_CampLoot[(int)item];
    }

    public void AddPlayer(ref Player player)
    {
        m_PlayersList.Add(player);
    }

    public void RemovePlayer(ref Player player)
    {
        m_PlayersList.Remove(player);
    }

    /// <summary>
    /// Creates four starting players, one per class, and registers the locations; UpdateLocations
    /// visits them in this order, so ForestHunting and ForestWood finish before Camp's raid can
    /// take from the new stock.
    /// </summary>
    private void Awake()
    {
        Player tempPlayer = new Player(ePlayerClass.Hunter);
        AddPlayer(ref tempPlayer);

        tempPlayer = new Player(ePlayerClass.Engineer);
        AddPlayer(ref tempPlayer);

        tempPlayer = new Player(ePlayerClass.Lumberjack);
        AddPlayer(ref tempPlayer);

        tempPlayer = new Player(ePlayerClass.Scavenger);
        AddPlayer(ref tempPlayer);

        ForestHunting forestHunting = new ForestHunting();
        m_LocationsList.Add(forestHunting);

        ForestWood forestWood = new ForestWood();
        m_LocationsList.Add(forestWood);

        Plane plane = new Plane();
        m_LocationsList.Add(plane);

        Barricade barricade = new Barricade();
        m_LocationsList.Add(barricade);

        Camp camp = new Camp();
        m_LocationsList.Add(camp);

        m_NightEvent = eNightEvent.Nothing;
    }

    /// <summary>
    /// Overwrites the six starting counts; other entries keep their values.
    /// </summary>
    public void InitLoot()
    {
        m_CampLoot[(int)eItem.Food] = 1;     //some food

        m_CampLoot[(int)eItem.Wood] = 1;     //some wood

        m_CampLoot[(int)eItem.Hatchet] = 4;  //4 starting hatchets

        m_CampLoot[(int)eItem.Rifle] = 1;    //one rifle

        m_CampLoot[(int)eItem.Medicine] = 1; //some medicine

        m_CampLoot[(int)eItem.RifleBullets] = 3;   //some bullets
    }

    private void Start()
    {

    }

    private void Update()
    {
    }

    public void OnMorning()
    {
        //make fire
        MakeFireCamp();

        //get weather for location
        SetWeather();
    }

    /// <summary>
    /// Runs every location's day pass, including Camp's frostbite healing and raid, before hunger
    /// and snow frostbite are applied.
    /// </summary>
    public void OnEvening()
    {
        //update all locations
        UpdateLocations(eTimeOfDay.Day);

        //check health of players at end of the day
        CheckHunger();

        //any weather influence happens during the day
        WeatherHazards();
    }

    protected void MakeFireCamp()
    {
        int NumberOfWood = GetItemsCount(eItem.Wood);

        // The fire costs one wood per morning; with none left every player in the list, dead or
        // alive, gains frostbite.
        if (NumberOfWood > 0)
        {
            m_CampFire = true;
            RemoveItemsFromCamp(eItem.Wood, 1);
        }
        else
        {
            m_CampFire = false;

            for (int i = 0; i < m_PlayersList.Count; i++)
            {
                Player player = m_PlayersList[i];

                player.AddAffliction(eAfflictions.Frostbites);
            }
        }

        SoundManager.Get().PlayFireSound(m_CampFire);
    }

    protected void CheckHunger()
    {
        for (int i = 0; i < m_PlayersList.Count; i++)
        {
            Player PL = m_PlayersList[i];

            PL.CheckHunger();
        }
    }

    protected void SetWeather()
    {
        System.Random RandomGenerator = new System.Random();

        int totalChance = m_ClearWeatherChance + m_SnowyWeatherChance + m_FoggyWeatherChance;

        int result = RandomGenerator.Next(0, totalChance);

        // Weighted roll over 0..totalChance-1. With defaults: 0..49 clear, 50..74 fog, 75..99
        // snow, because fog is tested before snow.
        if (result < m_ClearWeatherChance)
        {
            m_Weather = eWeather.Clear;
        }
        else
        {
            result -= m_ClearWeatherChance;

            if (result < m_FoggyWeatherChance)
            {
                m_Weather = eWeather.Fog;
            }
            else
            {
                m_Weather = eWeather.Snow;
            }
        }

        // Sound changes only when the weather differs from what SoundManager last stored; fog is
        // stored but starts no sound here.
        if (m_Weather != SoundManager.Get().m_Weather)
        {
            SoundManager.Get().m_Weather = m_Weather;

            if (m_Weather == eWeather.Clear)
            {
                SoundManager.Get().PlayWeatherSound(eWeatherSounds.Normal);
            }
            else if (m_Weather == eWeather.Snow)
            {
                // 0, 1 or 2 picks one of three blizzard sounds.
                int random = RandomGenerator.Next(0, 3);

                if (random == 0)
                {
                    SoundManager.Get().PlayWeatherSound(eWeatherSounds.Blizzard1);
                }
                if (random == 1)
                {
                    SoundManager.Get().PlayWeatherSound(eWeatherSounds.Blizzard2);
                }
                if (random == 2)
                {
                    SoundManager.Get().PlayWeatherSound(eWeatherSounds.Blizzard3);
                }
            }
        }
    }

    public eWeather GetWeather()
    {
        return m_Weather;
    }

    public bool IsBarricadeUp()
    {
        // Returns the status of the first Barricade-typed location, or false when there is none;
        // the cast relies on that type belonging to a Barricade.
        for (int i = 0; i < m_LocationsList.Count; i++)
        {
            iLocation loc = m_LocationsList[i];

            if (loc.GetLocationType() == eLocationType.Barricade)
            {
                bool barricadeStatus = ((Barricade)loc).GetBarricadeStatus();

                return barricadeStatus;
            }
        }

        return false;
    }

    public void UpdateLocations(eTimeOfDay time)
    {
        foreach (iLocation loc in m_LocationsList)
        {
            loc.UpdateLocation(time);
        }
    }

    public void ResetLocations()
    {
        foreach (iLocation loc in m_LocationsList)
        {
            loc.ResetLocation();
        }
    }

    private void WeatherHazards()
    {
        // Snow frostbite applies only outside Camp; each such player rolls 0..99 against
        // m_FrostbiteChance.
        if (m_Weather == eWeather.Snow)
        {
            System.Random RandomGenerator = new System.Random();

            for (int i = 0; i < m_PlayersList.Count; i++)
            {
                Player PL = m_PlayersList[i];

                if (PL.GetLocation() != eLocationType.Camp)
                {
                    int chance = RandomGenerator.Next(0, 100);

                    if (chance < m_FrostbiteChance)
                    {
                        PL.AddAffliction(eAfflictions.Frostbites);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reading the report also resets each player's activity text, so a second call returns only
    /// names and newlines until new activity is logged.
    /// </summary>
    public string GetPlayersActivityReport()
    {
        string report = string.Empty;

        for (int i = 0; i < m_PlayersList.Count; i++)
        {
            Player PL = m_PlayersList[i];

            report += PL.GetPlayerName();
            report += PL.m_ActivityReport;
            report += "\n";

            PL.ResetActivityReport();
        }

        return report;
    }

    /// <summary>
    /// Counts players whose IsDead is true; Camp's fights use it as their starting dead count.
    /// </summary>
    public int GetNrDeadPlayes()
    {
        int NrDeadPlayers = 0;

        for (int i = 0; i < m_PlayersList.Count; i++)
        {
            Player PL = m_PlayersList[i];

            if (PL.IsDead() == true)
            {
                NrDeadPlayers++;
            }
        }

        return NrDeadPlayers;
    }
}
