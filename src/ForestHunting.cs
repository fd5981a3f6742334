/*
 * Turns a day of hunting into food for the camp and risks wolf bites for the hunters.
 * InternalUpdate rolls a base catch, adds randomized bonuses per hunter (each hunter after the
 * first, Hunter class, a rifle that fired, a held hatchet), applies a snow or fog penalty, clamps
 * the total at zero and adds it to the camp's food. ResolveHazards then rolls each hunter against
 * m_BiteChance. Both steps run for whatever time of day UpdateLocation passes in.
 */
using UnityEngine;
using System;

public class ForestHunting : iLocation
{
    /// <summary>
    /// Each min/max pair is an inclusive range rolled with Next(min, max + 1); keep each min at or
    /// below its max, since Next throws when its lower bound passes its upper. With both base
    /// bounds left at 0 the base catch is 0.
    /// </summary>
    [Range(0, 10)]
    public int m_MinBaseHuntingResult;

    [Range(0, 10)]
    public int m_MaxBaseHuntingResult;

    [Range(0, 10)]
    public int m_MinExtraCharModifier;

    [Range(0, 10)]
    public int m_MaxExtraCharModifier = 3;

    [Range(0, 10)]
    public int m_MinHunterModifier = 1;

    [Range(0, 10)]
    public int m_MaxHunterModifier = 3;

    [Range(0, 10)]
    public int m_MinRifleModifier;

    [Range(0, 10)]
    public int m_MaxRifleModifier = 3;

    [Range(0, 10)]
    public int m_MinHatchetModifier;

    [Range(0, 10)]
    public int m_MaxHatchetModifier = 1;

    /// <summary>
    /// Weather ranges are negative and rolled the same way; with defaults snow takes 2 to 4 food
    /// from the total.
    /// </summary>
    [Range(-10, 0)]
    public int m_MinSnowModifier = -4;

    [Range(-10, 0)]
    public int m_MaxSnowModifier = -2;

    [Range(-10, 0)]
    public int m_MinFogModifier = -2;

    [Range(-10, 0)]
    public int m_MaxFogModifier = -1;

    [Range(0, 100)]
    public int m_BiteChance = 10;

    public ForestHunting() : base(eLocationType.ForestHunting) { }

    protected override void InternalUpdate(eTimeOfDay time)
    {
        GameController GC = GameController.Get();

        int numberOfPlayers = GC.m_PlayersList.Count;

        // Rolled before knowing whether anyone hunts, and discarded when no player is here.
        int baseResult = m_RandomGenerator.Next(m_MinBaseHuntingResult, m_MaxBaseHuntingResult + 1);

        int extraCharResult = 0;
        int hunterBonus = 0;
        int rifleResult = 0;
        int hatchetResult = 0;
        int j = 0;

        //player modifiers
        for (int i = 0; i < numberOfPlayers; i++)
        {
            Player PL = GC.m_PlayersList[i];

            //only players from hunting
            if (PL.GetLocation() != eLocationType.ForestHunting)
                continue;

            //add activity
            PL.m_ActivityReport += "-> hunting";

            //additional char bonus - first player doesn't get it - only additional players
            if (j > 0)
            {
                extraCharResult += m_RandomGenerator.Next(m_MinExtraCharModifier, m_MaxExtraCharModifier + 1);
            }

            j++;

            //hunter bonus
            ePlayerClass pclass = PL.GetPlayerClass();

            if (pclass == ePlayerClass.Hunter)
            {
                hunterBonus += m_RandomGenerator.Next(m_MinHunterModifier, m_MaxHunterModifier + 1);
            }

            //rifle modifier
            bool hasUsedItem = PL.FireRifle();

            // The rifle bonus counts only when FireRifle reports a shot, while the hatchet bonus
            // needs only possession.
            if (hasUsedItem)
            {
                rifleResult += m_RandomGenerator.Next(m_MinRifleModifier, m_MaxRifleModifier + 1);
            }

            //hatchet modifier
            bool hasItem = PL.HasItem(eItem.Hatchet);

            if (hasItem)
            {
                hatchetResult += m_RandomGenerator.Next(m_MinHatchetModifier, m_MaxHatchetModifier + 1);
            }
        }

        // With no hunters, camp food and player reports are left unchanged, including the weather
        // lines.
        if (j == 0)
            return;

        //weather penalty
        int weatherModifier = 0;

        if (GC.GetWeather() == eWeather.Snow)
        {
            AddActivityReportToPlayers("-> snowing");

            weatherModifier += m_RandomGenerator.Next(m_MinSnowModifier, m_MaxSnowModifier + 1);
        }
        else if (GC.GetWeather() == eWeather.Fog)
        {
            AddActivityReportToPlayers("-> foggy");

            weatherModifier += m_RandomGenerator.Next(m_MinFogModifier, m_MaxFogModifier + 1);
        }

        int totalResult = baseResult + extraCharResult + hunterBonus + rifleResult + hatchetResult + weatherModifier;

        // Clamped so bad weather cannot take food away. Example: base 0, extra 1, hunter 1 and
        // snow -4 give -2, stored as 0.
        totalResult = Math.Max(0, totalResult);

        //add food to camp
        GC.AddItemsToCamp(eItem.Food, totalResult);

        AddActivityReportToPlayers("-> +" + totalResult.ToString() + " food");
    }

    protected override void ResolveHazards(eTimeOfDay time)
    {
        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.GetLocation() != eLocationType.ForestHunting)
                continue;

            // Each hunter rolls once; unlike ForestWood, a rifle gives no protection here.
            int chance = m_RandomGenerator.Next(0, 100);

            if (chance < m_BiteChance)
            {
                PL.AddAffliction(eAfflictions.Bitten);

                PL.m_ActivityReport += "-> bitten by wolves";
            }
        }
    }
}
