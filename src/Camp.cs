/*
 * Resolves what happens to players at the camp. During the day it heals frostbite when the fire is
 * lit and may stage an animal raid that takes supplies and bites defenders whose rifle did not
 * fire. At night it picks a wolfpack attack, a bear attack or nothing by a weighted roll.
 * iLocation.UpdateLocation drives both steps, calling InternalUpdate before ResolveHazards, and
 * every result lands in GameController's shared player list, camp loot and night-event flags. Each
 * fight runs up to four rounds: players whose night action is Attack strike first, then Defend
 * players act, then the animals hit every living player who is not hiding. Camp fire and barricade
 * state are read from GameController on every roll.
 */
using UnityEngine;
using System;

public class Camp : iLocation
{
    [Range(0, 100)]
    public int m_AnimalRaidChance = 40;

    /// <summary>
    /// Compared against a roll in 0..99, so 50 gives a raid on half of the days.
    /// </summary>
    [Range(0, 100)]
    public int m_AnimalRaidDayChance = 50;  //when the camp is raided during the dat

    /// <summary>
    /// During a day raid, each defender whose rifle did not fire is bitten when a 0..99 roll falls
    /// below this value.
    /// </summary>
    [Range(0, 100)]
    public int m_BiteChance = 10;

    [Range(0, 100)]
    public int m_RifleDecreaseBiteChange = 10;

    /// <summary>
    /// m_WolfpackChance, m_BearChance and m_NoAttackChance are weights, not percentages:
    /// ResolveHazardsNight rolls against their sum, so the defaults 50, 25 and 50 give 40%, 20% and
    /// 40%.
    /// </summary>
    [Range(0, 100)]
    public int m_WolfpackChance = 50;

    /// <summary>
    /// Upper bound of the pack size; WolfpackAttack rolls from 1 to this value inclusive.
    /// </summary>
    public int m_WolfpackMaxSize = 3;

    [Range(0, 100)]
    public int m_BearChance = 25;

    [Range(0, 100)]
    public int m_NoAttackChance = 50;

    /// <summary>
    /// Added to the protection value a player's roll must exceed to be hit, in both wolf and bear
    /// turns, while GameController reports the barricade up.
    /// </summary>
    [Range(0, 100)]
    public int m_BarricadeDefence = 40;

    public Camp()
        : base(eLocationType.Camp)
    {
    }

    /// <summary>
    /// Only the day pass has work here; any other time of day leaves the camp unchanged.
    /// </summary>
    protected override void InternalUpdate(eTimeOfDay time)
    {
        if (time == eTimeOfDay.Day)
        {
            UpdateDay();
        }
    }

    /// <summary>
    /// Frostbite healing reaches only players whose location is Camp; players at the barricade get
    /// none even with the fire lit.
    /// </summary>
    private void UpdateDay()
    {
        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.GetLocation() != eLocationType.Camp)
                continue;

            {
                PL.m_ActivityReport += "-> Camp";

                //when campfire is up, frostbites are healed
                if (GC.m_CampFire)
                {
                    // The camp fire heals by GameController's camp fire healing.
                    PL.RemoveAffliction(eAfflictions.Frostbites, GC.m_CampFireHealing);

                    PL.m_ActivityReport += "-> Frostbites healed";
                }
            }
        }
    }

    /// <summary>
    /// ResolveHazardsNight is also public, so it can run directly as well as through UpdateLocation
    /// with eTimeOfDay.Night.
    /// </summary>
    protected override void ResolveHazards(eTimeOfDay time)
    {
        if (time == eTimeOfDay.Day)
        {
            ResolveHazardsDay();
        }
        else if (time == eTimeOfDay.Night)
        {
            ResolveHazardsNight();
        }
    }

    /// <summary>
    /// The raid penalty shrinks as more players stay at Camp: none lose half of each stock, one
    /// loses a quarter, two or more lose nothing. Barricade players do not lower the penalty but
    /// still face the bite roll.
    /// </summary>
    private void ResolveHazardsDay()
    {
        GameController GC = GameController.Get();

        int numberOfPlayers = 0;

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.GetLocation() != eLocationType.Camp)
                continue;

            numberOfPlayers++;
        }

        // Next(0, 100) yields 0..99, so the threshold field reads as a percentage.
        int chance = m_RandomGenerator.Next(0, 100);

        if (chance < m_AnimalRaidDayChance)
        {  //animal raid
            // Only players whose location is Camp receive this line, although Barricade players
            // below can also be bitten.
            AddActivityReportToPlayers("-> wolves attacked");

            float percentPenalty;

            if (numberOfPlayers == 0)
            {
                percentPenalty = 0.5f;
            }
            else if (numberOfPlayers == 1)
            {
                percentPenalty = 0.25f;
            }
            else
            {
                percentPenalty = 0;
            }

            //penalty from food
            int foodCount = GC.GetItemsCount(eItem.Food);
            // Rounds up, so any nonzero penalty on a nonzero stock takes at least one item.
            // Example: 5 food with nobody at camp gives ceil(2.5) = 3 removed; a penalty of 0
            // removes nothing.
            foodCount = Mathf.CeilToInt(foodCount * percentPenalty);

            GC.RemoveItemsFromCamp(eItem.Food, foodCount);

            //penalty from wood
            int woodCount = GC.GetItemsCount(eItem.Wood);
            woodCount = Mathf.CeilToInt(woodCount * percentPenalty);

            GC.RemoveItemsFromCamp(eItem.Wood, woodCount);

            //penalty from medicine
            int medicineCount = GC.GetItemsCount(eItem.Medicine);
            medicineCount = Mathf.CeilToInt(medicineCount * percentPenalty);

            GC.RemoveItemsFromCamp(eItem.Medicine, medicineCount);

            for (int i = 0; i < GC.m_PlayersList.Count; i++)
            {
                Player PL = GC.m_PlayersList[i];

                if (PL.GetLocation() != eLocationType.Camp && PL.GetLocation() != eLocationType.Barricade)
                    continue;

                // A rifle shot spares the player the bite roll entirely; without one, m_BiteChance
                // applies.
                bool hasUsedItem = PL.FireRifle();

                if (hasUsedItem == false)  //got bitten only when defense failed
                {
                    int randomNr = m_RandomGenerator.Next(0, 100);

                    if (randomNr < m_BiteChance)
                    {
                        PL.AddAffliction(eAfflictions.Bitten);

                        PL.m_ActivityReport += "-> bitten";
                    }
                }
            }
            //end of for

            PlayAttackJingle();
        }
    }

    /// <summary>
    /// Picks one event by weighted roll. With defaults the total is 125: rolls 0..49 bring wolves,
    /// 50..74 become 0..24 after subtracting 50 and bring the bear, and 75..124 bring nothing.
    /// </summary>
    public void ResolveHazardsNight()
    {
        int totalChance = m_WolfpackChance + m_BearChance + m_NoAttackChance;

        // Cleared first so a quiet night leaves Nothing rather than the previous night's event.
        GameController.Get().m_NightEvent = eNightEvent.Nothing;

        int randomNr = m_RandomGenerator.Next(0, totalChance);

        //wolfpack event
        if (randomNr < m_WolfpackChance)
        {
            GameController.Get().m_NightEvent = eNightEvent.Wolfpack;
            WolfpackAttack();
            // The attack flags are written after the fight resolves: exactly one is true after an
            // attack, both false after a quiet night.
            GameController.Get().m_BearAttack = false;
            GameController.Get().m_WolfpackAttack = true;
            PlayAttackJingle();
            return;
        }

        randomNr -= m_WolfpackChance;

        //bear attack event
        if (randomNr < m_BearChance)
        {
            GameController.Get().m_NightEvent = eNightEvent.Bear;
            BearAttack();
            GameController.Get().m_BearAttack = true;
            GameController.Get().m_WolfpackAttack = false;
            PlayAttackJingle();
            return;
        }

        GameController.Get().m_BearAttack = false;
        GameController.Get().m_WolfpackAttack = false;
    }

    /// <summary>
    /// Returns wolves killed by players whose night action is Attack. Each such player swings once
    /// per wolf still standing when their turn begins, so kills by earlier attackers cut the swings
    /// of later ones.
    /// </summary>
    private int AttackingPlayersTurn_Wolves(int wolvesCount)
    {
        int result = 0;

        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.IsDead())
                continue;

            if (PL.GetNightAction() != ePlayerNightActions.Attack)
                continue;

            {
                PL.m_ActivityReport += "-> attacks";

                // Both values shrink after every swing, floored at 10: base runs 90, 50, 10, 10
                // and the rifle bonus 150, 100, 50, 10. With the fire lit, a fired rifle makes the
                // first swing certain at 240.
                int baseChance = 90;
                int rifleChance = 150;

                //one attack per remaining wolf
                for (int j = wolvesCount; j > 0; j--)
                {
                    int chance = baseChance;

                    // FireRifle is called on each swing, so rifle use is decided separately for
                    // every attempt.
                    bool hasUsedItem = PL.FireRifle();

                    if (hasUsedItem)
                    {
                        chance += rifleChance;

                        PL.m_ActivityReport += "-> rifle";
                    }

                    // A dark camp costs 30 points per swing. Example: first swing with no rifle
                    // and no fire gives 60, winning on 61 of the 100 rolls because the test is <=.
                    if (GC.m_CampFire == false)
                    {
                        chance -= 30;

                        PL.m_ActivityReport += "-> no campfire";
                    }

                    // Clamped at zero; since the test is <=, a chance of 0 still wins on a roll of
                    // 0.
                    chance = Math.Max(0, chance);

                    int randomNr = m_RandomGenerator.Next(0, 100);

                    if (randomNr <= chance)
                    {
                        PL.m_ActivityReport += "-> kills wolf";

                        result++;
                        // Later players face the wolves left; this player still swings once per
                        // wolf faced at the start of the turn.
                        wolvesCount--;
                    }

                    //lower the next chances
                    baseChance = Math.Max(10, baseChance - 40);
                    rifleChance = Math.Max(10, rifleChance - 50);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Each living Defend player gets at most one kill attempt against the wolves that survived the
    /// attack phase. Chance is 50, plus 100 for a fired rifle and 100 for a held hatchet, minus 30
    /// without fire; a roll at or below it kills.
    /// </summary>
    private int DefendingPlayersTurn_Wolves(int wolvesCount)
    {
        GameController GC = GameController.Get();

        int wolvesKilled = 0;

        //determine result
        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.IsDead())
                continue;

            if (PL.GetNightAction() == ePlayerNightActions.Defend)
            {
                PL.m_ActivityReport += "-> defends";

                // Once this turn's kills cover every wolf, later defenders still log that they
                // defend but fire no rifle and roll nothing.
                if (wolvesCount - wolvesKilled <= 0)
                    continue;

                int chance = 50;

                bool hasUsedItem = PL.FireRifle();

                if (hasUsedItem)
                {
                    chance += 100;

                    PL.m_ActivityReport += "-> rifle";
                }

                if (PL.HasItem(eItem.Hatchet))
                {
                    chance += 100;

                    PL.m_ActivityReport += "-> hatchet";
                }

                if (GC.m_CampFire == false)
                {
                    chance -= 30;

                    PL.m_ActivityReport += "-> no campfire";
                }

                chance = Math.Max(0, chance);

                int randomNr = m_RandomGenerator.Next(0, 100);

                if (randomNr <= chance)
                {
                    PL.m_ActivityReport += "-> kills wolf";

                    wolvesKilled++;
                }
            }
        }

        return wolvesKilled;
    }

    /// <summary>
    /// Each remaining wolf attacks every living player who is not hiding. Returns the number of
    /// players killed.
    /// </summary>
    private int WolfpackTurn_Wolves(int wolvesCount)
    {
        GameController GC = GameController.Get();

        int playersKilled = 0;

        //attack
        for (int i = 0; i < wolvesCount; i++)
        {
            for (int j = 0; j < GC.m_PlayersList.Count; j++)
            {
                Player PL = GC.m_PlayersList[j];

                if (PL.IsDead())
                    continue;

                if (PL.GetNightAction() == ePlayerNightActions.Hide)
                    continue;

                // Here chance is protection: the player is hit when the roll exceeds it. Example:
                // barricade up and fire lit gives 40, so rolls 41..99 hit; no barricade and no
                // fire gives -20, so every roll hits.
                int chance = 0;

                if (GC.IsBarricadeUp())
                {
                    chance += m_BarricadeDefence;
                }

                if (GC.m_CampFire == false)
                {
                    chance -= 20;
                }

                // Against wolves a hatchet protects only players whose action is Attack, unlike
                // the bear turn.
                if (PL.HasItem(eItem.Hatchet) && PL.GetNightAction() == ePlayerNightActions.Attack)
                {
                    chance += 50;
                }

                int randomNr = m_RandomGenerator.Next(0, 100);

                if (randomNr > chance)
                {
                    // Whether a hit kills is decided by the player's TestIncapacitated; either way
                    // the Bitten affliction is added below.
                    if (PL.TestIncapacitated())
                    {
                        PL.SetDead(true);

                        PL.m_ActivityReport += "-> killed by wolves";

                        playersKilled++;
                    }
                    else
                    {
                        PL.m_ActivityReport += "-> bitten by wolves";
                    }

                    PL.AddAffliction(eAfflictions.Bitten);
                }
            }
        }

        return playersKilled;
    }

    private void WolfpackAttack()
    {
        // Always at least one wolf; with the default maximum of 3 the pack has 1 to 3.
        int wolvesCount = m_RandomGenerator.Next(1, m_WolfpackMaxSize + 1);

        AddActivityReportToPlayers("-> Wolfpack attacks");

        //simplified combat - 4 rounds, every round: players attack first, then they defend, if there are any left, penalty
        int combatRounds = 0;

        //determine how many players are dead
        int deadPlayers = GameController.Get().GetNrDeadPlayes();

        // Ends after four rounds, when no wolves remain, or when the dead count, which starts from
        // players already dead before the fight, reaches the size of the player list.
        while ((wolvesCount > 0) && (combatRounds < 4))
        {
            combatRounds++;

            int killedWolves = AttackingPlayersTurn_Wolves(wolvesCount);

            wolvesCount -= killedWolves;

            // Defenders face only the wolves left after the attack phase.
            killedWolves = DefendingPlayersTurn_Wolves(wolvesCount);

            wolvesCount -= killedWolves;

            // The wolves strike back only if some survived both player phases this round.
            if (wolvesCount > 0)
            {
                deadPlayers += WolfpackTurn_Wolves(wolvesCount);
            }

            //no more players to get affected
            if (deadPlayers >= GameController.Get().m_PlayersList.Count)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any attacker kills the bear, so later attackers do not swing. Each
    /// attacker gets two swings: base 70 then 50, rifle bonus 100 then 70, minus 30 each without
    /// fire, won when the roll is strictly below the chance. Nothing is clamped; a chance of 0 or
    /// less never wins.
    /// </summary>
    private bool AttackingPlayersTurn_Bear()
    {
        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.IsDead())
                continue;

            if (PL.GetNightAction() != ePlayerNightActions.Attack)
                continue;

            {
                PL.m_ActivityReport += "-> attacks";

                int baseChance = 70;
                int rifleChance = 100;

                //two attacks
                for (int j = 0; j < 2; j++)
                {
                    int chance = baseChance;

                    bool hasUsedItem = PL.FireRifle();

                    if (hasUsedItem)
                    {
                        PL.m_ActivityReport += "-> rifle";

                        chance += rifleChance;
                    }

                    if (GC.m_CampFire == false)
                    {
                        chance -= 30;

                        PL.m_ActivityReport += "-> no campfire";
                    }

                    int randomNr = m_RandomGenerator.Next(0, 100);

                    if (randomNr < chance)
                    {
                        PL.m_ActivityReport += "-> kills bear";

                        return true;
                    }

                    //lower the next chances
                    rifleChance -= 30;
                    baseChance -= 20;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// One attempt per living Defend player, stopping at the first kill. Chance is 20, plus 80 for
    /// a fired rifle or else 50 for a hatchet, minus 30 without fire. Example: hatchet only and
    /// fire out gives 40, killing on rolls 0..39.
    /// </summary>
    private bool DefendingPlayersTurn_Bear()
    {
        GameController GC = GameController.Get();

        //determine result
        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.IsDead())
                continue;

            if (PL.GetNightAction() != ePlayerNightActions.Defend)
                continue;

            {
                PL.m_ActivityReport += "-> defends";

                int chance = 20;

                bool hasUsedItem = PL.FireRifle();

                if (hasUsedItem)
                {
                    chance += 80;

                    PL.m_ActivityReport += "-> rifle";
                }
                else if (PL.HasItem(eItem.Hatchet))
                {
                    chance += 50;

                    PL.m_ActivityReport += "-> hatchet";
                }

                if (GC.m_CampFire == false)
                {
                    PL.m_ActivityReport += "-> no campfire";

                    chance -= 30;
                }

                int randomNr = m_RandomGenerator.Next(0, 100);

                if (randomNr < chance)
                {
                    PL.m_ActivityReport += "-> kills bear";

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The bear attacks every living, non-hiding player once per round. Like the wolves, it skips
    /// players who are already dead.
    /// </summary>
    private int BearTurn_Bear()
    {
        int bearKilledPlayers = 0;

        GameController GC = GameController.Get();

        for (int i = 0; i < GC.m_PlayersList.Count; i++)
        {
            Player PL = GC.m_PlayersList[i];

            if (PL.IsDead())
                continue;

            if (PL.GetNightAction() == ePlayerNightActions.Hide)
                continue;

            // As with wolves, the player is hit when the roll exceeds this protection value; here
            // a hatchet protects whatever the night action.
            int chance = 0;

            if (PL.HasItem(eItem.Hatchet))
            {
                chance += 50;
            }

            if (GC.m_CampFire == false)
            {
                chance -= 20;
            }

            if (GC.IsBarricadeUp())
            {
                chance += m_BarricadeDefence;
            }

            int randomNr = m_RandomGenerator.Next(0, 100);

            if (randomNr > chance)
            {
                if (PL.TestIncapacitated())
                {
                    PL.SetDead(true);

                    PL.m_ActivityReport += "-> killed by bear";

                    bearKilledPlayers++;
                }
                else
                {
                    PL.m_ActivityReport += "-> injured by bear";
                }

                // Killed or only injured, the player also gets the Bitten affliction.
                PL.AddAffliction(eAfflictions.Bitten);
            }
        }

        return bearKilledPlayers;
    }

    /// <summary>
    /// A round stops as soon as the bear dies, so the bear gets no turn that round; otherwise it
    /// strikes after both player phases.
    /// </summary>
    private void BearAttack()
    {
        GameController GC = GameController.Get();

        AddActivityReportToPlayers("-> Bear attacks");

        int deadPlayers = GC.GetNrDeadPlayes();

        //simplified combat - 4 rounds, every round: players attack first, then they defend, if there are any left, penalty
        for (int i = 0; i < 4; i++)
        {
            bool bearKilled = AttackingPlayersTurn_Bear();

            if (bearKilled)
            {
                break;
            }

            bearKilled = DefendingPlayersTurn_Bear();

            if (bearKilled)
            {
                break;
            }

            // Added to the dead counted before the fight, as in WolfpackAttack, so earlier deaths
            // count toward ending the fight.
            deadPlayers += BearTurn_Bear();

            //no more players to get affected
            if (deadPlayers >= GC.m_PlayersList.Count)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Next(0, 3) yields 0, 1 or 2, picking one of three jingles with equal odds.
    /// </summary>
    protected void PlayAttackJingle()
    {
        int random = m_RandomGenerator.Next(0, 3);

        if (random == 0)
        {
            SoundManager.Get().PlayJingle(eMusic.AttackJingle1);
        }
        else if (random == 1)
        {
            SoundManager.Get().PlayJingle(eMusic.AttackJingle2);
        }
        else
        {
            SoundManager.Get().PlayJingle(eMusic.AttackJingle3);
        }
    }
}

//eof
