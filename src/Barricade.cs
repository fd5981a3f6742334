/*
 * Builds the camp barricade when at least one player works at it and the camp holds enough wood.
 * InternalUpdate counts the workers and adjusts the wood cost for each worker, engineer, hatchet
 * and the weather. If the camp has enough wood, it takes the wood from the camp stock through
 * GameController and marks the barricade up. ResetLocation and Start clear that flag again.
 */
using UnityEngine;

public class Barricade : iLocation
{
    public bool m_BaricadeUp;

    [Range(0, 10)]
    public int m_WoodCost = 6;
    [Range(0, 10)]
    public int m_MinWoodCost = 2;
    [Range(-10, 0)]
    public int m_EngineerModifier = -2;
    /// <summary>
    /// Applied once for each worker beyond the first, so three workers add it twice.
    /// </summary>
    [Range(-10, 0)]
    public int m_ExtraCharModifier = -1;
    [Range(-10, 0)]
    public int m_HatchetModifier = -1;
    [Range(0, 10)]
    public int m_SnowModifier = 2;
    [Range(0, 10)]
    public int m_FogModifier = 1;
    [Range(0, 100)]
    public int m_BiteChance = 10;
    [Range(0, 100)]
    public int m_RifleDecreaseBiteChange = 10;


    public Barricade() : base(eLocationType.Barricade)
    {
    }

    public override void ResetLocation()
    {
        m_BaricadeUp = false;
    }

    public bool GetBarricadeStatus()
    {
        return m_BaricadeUp;
    }
    /// <summary>
    /// Cost starts at m_WoodCost (6 by default). Each worker after the first lowers it by 1,
    /// engineers by 2 and hatchets by 1. Snow adds 2, fog adds 1, and the result is never below
    /// m_MinWoodCost. For example, two engineers with one hatchet in snow cost 6-1-4-1+2 = 2 wood.
    /// </summary>
    protected override void InternalUpdate(eTimeOfDay time)
    {
        GameController gc = GameController.Get();
        int cost = m_WoodCost;
        int playerCount = 0;
        for (int i = 0, n = gc.m_PlayersList.Count; i < n; i++)
        {
            Player p = gc.m_PlayersList[i];
            // Only players standing at the barricade count, and each one gets the barricade note
            // in their report even when the barricade is already up.
            if (p.GetLocation() != eLocationType.Barricade)
                continue;
            if (playerCount > 0)
                cost += m_ExtraCharModifier;
            playerCount++;
            p.m_ActivityReport += "-> Barricade";
            ePlayerClass processingPlayerClass = p.GetPlayerClass();
            if (processingPlayerClass == ePlayerClass.Engineer)
            {
                cost += m_EngineerModifier;
            }
            if (p.HasItem(eItem.Hatchet))
            {
                cost += m_HatchetModifier;
                p.m_ActivityReport += "-> Hatchet ";
            }
        }

        // The cost is tallied before this check, but once the barricade stands no wood is spent
        // and only the already-up note is reported.
        if (m_BaricadeUp)
        {
            AddActivityReportToPlayers("-> Barricade already up");
            return;
        }

        if (playerCount == 0) return;


        // Snow and fog exclude each other here, so at most one weather modifier is added.
        if (GameController.Get().GetWeather() == eWeather.Snow)
        {
            AddActivityReportToPlayers("-> Snowing");
            cost += m_SnowModifier;
        }
        else if(GameController.Get().GetWeather() == eWeather.Fog)
        {
            AddActivityReportToPlayers("-> Foggy");
            cost += m_FogModifier;
        }

        cost = System.Math.Max(m_MinWoodCost, cost);

        int itemCount = gc.GetItemsCount(eItem.Wood);
        // With too little wood nothing is removed and the flag stays false, so a later update with
        // workers can try again.
        if (itemCount >= cost)
        {
            m_BaricadeUp = true;
            gc.RemoveItemsFromCamp(eItem.Wood, cost);
            AddActivityReportToPlayers("-> Barricade built");
        }
    }

    void Start()
    {
        ResetLocation();
    }
}
