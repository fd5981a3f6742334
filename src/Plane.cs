/*
 * Runs the plane crash site as a location. Each update rolls one shared pool of food, medicine and
 * bullets, grows it for every survivor stationed there, and hands the totals to the camp stock
 * through GameController. Hazard resolution rolls separately for each survivor there, who may be
 * bitten unless a rifle shot with enough camp bullets drives the animals off. Both passes pick
 * players by their current location, so players must be placed with SetLocation before either
 * runs.
 */
using System;
using UnityEngine;



public class Plane : iLocation
{
    /// <summary>
    /// Inclusive bounds for the base rolls, made once per update before any survivor bonus is
    /// added.
    /// </summary>
    [Range(0, 10)]
    public int m_MinMedicineResult;
    [Range(0, 10)]
    public int m_MaxMedicineResult = 3;

    [Range(0, 10)]
    public int m_MinBulletsResult;
    [Range(0, 10)]
    public int m_MaxBulletsResult = 3;

    [Range(0, 10)]
    public int m_MinFoodResult;
    [Range(0, 10)]
    public int m_MaxFoodResult = 2;

    /// <summary>
    /// Bonus ranges added per survivor: the extra-character one for each survivor after the first,
    /// the scavenger one for the Scavenger class, and the hatchet one for anyone carrying a
    /// hatchet.
    /// </summary>
    [Range(0, 10)]
    public int m_MinExtraCharModifier;
    [Range(0, 10)]
    public int m_MaxExtraCharModifier = 1;

    [Range(0, 10)]
    public int m_MinScavengerModifier;
    [Range(0, 10)]
    public int m_MaxScavengerModifier = 1;

    [Range(0, 10)]
    public int m_MinHatchetModifier;
    [Range(0, 10)]
    public int m_MaxHatchetModifier = 1;

    /// <summary>
    /// Percent chance per survivor of an animal attack; the rifle setting is subtracted from it to
    /// give the chance of still being bitten after a successful shot.
    /// </summary>
    [Range(0, 100)]
    public int m_BiteChance = 20;

    [Range(0, 100)]
    public int m_RifleDecreaseBiteChange = 10;



    public Plane()
        : base(eLocationType.Plane)
    {
    }

    protected override void InternalUpdate(eTimeOfDay time)
    {
        GameController gControll = GameController.Get();

        // Random.Next excludes its upper bound, hence the +1; with min 0 and max 3 a roll is 0 to
        // 3.
        int FinalFoodResult = m_RandomGenerator.Next(m_MinFoodResult, m_MaxFoodResult + 1);
        int FinalMedicineResult = m_RandomGenerator.Next(m_MinMedicineResult, m_MaxMedicineResult + 1);
        int FinalBulletsResult = m_RandomGenerator.Next(m_MinBulletsResult, m_MaxBulletsResult + 1);
        int numPlayersAssigned = 0;

        for (int i = 0, count = gControll.m_PlayersList.Count; i < count; i++)
        { 
            Player player = gControll.m_PlayersList[i];

            if(player.GetLocation() != eLocationType.Plane)
            {
                continue;
            }

            player.m_ActivityReport += "-> Scavenging";

            // The first survivor gets only the base rolls; for example, three survivors add the
            // extra-character roll twice to each of the three totals.
            if (numPlayersAssigned > 0)
            {
                FinalFoodResult += m_RandomGenerator.Next(m_MinExtraCharModifier, m_MaxExtraCharModifier + 1);
                FinalMedicineResult += m_RandomGenerator.Next(m_MinExtraCharModifier, m_MaxExtraCharModifier + 1);
                FinalBulletsResult += m_RandomGenerator.Next(m_MinExtraCharModifier, m_MaxExtraCharModifier + 1);
            }

            numPlayersAssigned++;

            bool hasHatchet = player.HasItem(eItem.Hatchet);
            if (hasHatchet)
            {
                FinalFoodResult += m_RandomGenerator.Next(m_MinHatchetModifier, m_MaxHatchetModifier + 1);
                FinalMedicineResult += m_RandomGenerator.Next(m_MinHatchetModifier, m_MaxHatchetModifier + 1);
                FinalBulletsResult += m_RandomGenerator.Next(m_MinHatchetModifier, m_MaxHatchetModifier + 1);
                player.m_ActivityReport += "-> Hatchet";
            }


            ePlayerClass playerClass = player.GetPlayerClass();
            if (playerClass == ePlayerClass.Scavenger)
            {
                FinalFoodResult += m_RandomGenerator.Next(m_MinScavengerModifier, m_MaxScavengerModifier + 1);
                FinalMedicineResult += m_RandomGenerator.Next(m_MinScavengerModifier, m_MaxScavengerModifier + 1);
                FinalBulletsResult += m_RandomGenerator.Next(m_MinScavengerModifier, m_MaxScavengerModifier + 1);
            }

        }

        // With nobody at the plane the base rolls are discarded and nothing reaches the camp.
        if (numPlayersAssigned != 0)
        { 
            gControll.AddItemsToCamp(eItem.Food, FinalFoodResult);
            gControll.AddItemsToCamp(eItem.Medicine, FinalMedicineResult);
            gControll.AddItemsToCamp(eItem.RifleBullets, FinalBulletsResult);

            AddActivityReportToPlayers("-> " + FinalFoodResult.ToString() + " food");
            AddActivityReportToPlayers("-> " + FinalMedicineResult.ToString() + " medicine");
            AddActivityReportToPlayers("-> " + FinalBulletsResult.ToString() + " bullets");
        }
    }

    protected override void ResolveHazards(eTimeOfDay time)
    {
        GameController gControl = GameController.Get();

        for (int i = 0; i < gControl.m_PlayersList.Count; i++)
        {
            Player player = gControl.m_PlayersList[i];
            if (player.GetLocation() != eLocationType.Plane)
            {
                continue;
            }

            int prob = m_RandomGenerator.Next(0, 100);
            if (prob < m_BiteChance)
            {
                player.m_ActivityReport += "attacked by animals -> used rifle to defend";

                bool fireRifles = player.FireRifle();

                // With the defaults, a roll under 10 bites even after a shot, 10 to 19 is stopped
                // by a shot, and without a rifle or enough camp bullets every attack roll bites;
                // FireRifle has already spent the bullets before this test.
                if (!fireRifles || prob < (m_BiteChance - m_RifleDecreaseBiteChange))
                {
                    player.AddAffliction(eAfflictions.Bitten);
                    player.m_ActivityReport += "-> injured by animals";
                }
            }
        }
    }
}
