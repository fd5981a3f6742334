/*
 * Turns a day of woodcutting into wood for the camp and risks animal bites for the woodcutters.
 * InternalUpdate rolls a base yield, adds per-cutter bonuses (each cutter after the first, a held
 * hatchet, Lumberjack class), applies a snow or fog modifier, clamps at zero and adds the total to
 * the camp's wood. ResolveHazards lets each attacked cutter fire a rifle to narrow the bite
 * chance.
 */
using UnityEngine;
using System;

public class ForestWood : iLocation
{
    /// <summary>
    /// Base yield range, inclusive at both ends: defaults give 1 to 4 wood before modifiers.
    /// </summary>
    [Range(0, 10)]
    public int m_MinWoodCuttingResult = 1;

    [Range(0, 10)]
    public int m_MaxWoodCuttingResult = 4;

    [Range(0, 10)]
    public int m_MinExtraCharModifier;

    [Range(0, 10)]
    public int m_MaxExtraCharModifier = 1;

    [Range(0, 10)]
    public int m_MinLumberjackModifier = 1;

    [Range(0, 10)]
    public int m_MaxLumberjackModifier = 3;

    [Range(0, 10)]
    public int m_MinHatchetModifier = 1;

    [Range(0, 10)]
    public int m_MaxHatchetModifier = 2;

    [Range(-10, 0)]
    public int m_MinSnowModifier = -3;

    [Range(-10, 0)]
    public int m_MaxSnowModifier = -1;

    /// <summary>
    /// The fog range runs from -1 to 0 by default, so fog costs at most one wood.
    /// </summary>
    [Range(0, 10)]
    public int m_MinFogModifier = -1;

    [Range(0, 10)]
    public int m_MaxFogModifier;

    [Range(0, 100)]
    public int m_BiteChance = 20;

    /// <summary>
    /// Subtracted from m_BiteChance for cutters whose rifle fires: with defaults an attacked
    /// cutter's overall bite odds drop from 20% to 10%.
    /// </summary>
    [Range(0, 100)]
    public int m_RifleDecreaseBiteChange = 10;

    public ForestWood() : base(eLocationType.ForestWood) { }

    protected override void InternalUpdate(eTimeOfDay time)
    {
        GameController GC = GameController.Get();

        int baseResult = m_RandomGenerator.Next(m_MinWoodCuttingResult, m_MaxWoodCuttingResult + 1);

        int numberOfPlayers = GC.m_PlayersList.Count;

        int extraCharResult = 0;
        int lumberjackBonus = 0;
        int hatchetBonus = 0;
        int j = 0;

        //player modifier
        for (int i = 0; i < numberOfPlayers; i++)
        {
            Player PL = GC.m_PlayersList[i];
            eLocationType location = PL.GetLocation();

            if (location != eLocationType.ForestWood)
                continue;

            //add activity
            PL.m_ActivityReport += "-> woodcutting";

            // Only cutters after the first add the extra bonus.
            if (j > 0)
            {
                extraCharResult += m_RandomGenerator.Next(m_MinExtraCharModifier, m_MaxExtraCharModifier + 1);
            }

            j++;

            //modifiers
            bool usedHatchet = PL.HasItem(eItem.Hatchet);

            // The hatchet bonus needs only HasItem to be true, with no firing step as for the
            // rifle.
            if (usedHatchet)
            {
                hatchetBonus += m_RandomGenerator.Next(m_MinHatchetModifier, m_MaxHatchetModifier + 1);

                PL.m_ActivityReport += "-> hatchet";
            }

            ePlayerClass pclass = PL.GetPlayerClass();

            if (pclass == ePlayerClass.Lumberjack)
            {
                lumberjackBonus += m_RandomGenerator.Next(m_MinLumberjackModifier, m_MaxLumberjackModifier + 1);
            }
        }

        // With no cutters the method returns before any weather report or wood is added.
        if (j == 0)
            return;

        //weather modifier
        int weatherModifier = 0;

        if (GC.GetWeather() == eWeather.Snow)
        {
            // Assigned rather than added, which is equivalent because only one weather branch
            // runs.
            weatherModifier = m_RandomGenerator.Next(m_MinSnowModifier, m_MaxSnowModifier + 1);

            AddActivityReportToPlayers("-> Snowing");
        }
        else if (GC.GetWeather() == eWeather.Fog)
        {
            weatherModifier = m_RandomGenerator.Next(m_MinFogModifier, m_MaxFogModifier + 1);

            AddActivityReportToPlayers("-> Foggy");
        }

        int totalResult = baseResult + extraCharResult + lumberjackBonus + hatchetBonus + weatherModifier;

        // Example: base 1, one cutter with no bonuses and snow -3 gives -2, stored as 0.
        totalResult = Math.Max(0, totalResult);

        //add wood to camp
        GC.AddItemsToCamp(eItem.Wood, totalResult);

        AddActivityReportToPlayers("-> +" + totalResult.ToString() + " wood");
    }

    protected override void ResolveHazards(eTimeOfDay time)
    {
        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.GetLocation() != eLocationType.ForestWood)
                continue;

            int chance = m_RandomGenerator.Next(0, 100);

            // The same roll that triggers the attack also decides the bite, and the rifle is fired
            // for every attacked cutter, even when that roll would bite anyway.
            if (chance < m_BiteChance)
            {
                PL.m_ActivityReport += "attacked by animals -> used rifle to defend";

                //use rifle to defend against wolves
                bool hasUsedItem = PL.FireRifle();

                // Bitten without a rifle shot, or with one when the roll is also below the reduced
                // chance. Example: 20 - 10 bites on rolls 0..9.
                if (!hasUsedItem || chance < (m_BiteChance - m_RifleDecreaseBiteChange))
                {
                    PL.AddAffliction(eAfflictions.Bitten);

                    PL.m_ActivityReport += "-> injured by animals";
                }
            }
        }
    }
}
