/*
 * Holds one survivor's state: class, location, chosen night action, affliction counters, a
 * personal item inventory and a text activity report that the locations fill in. Item and
 * affliction counts live in sorted dictionaries keyed by enum, and a missing key reads as zero.
 * Food, medicine and rifle bullets are drawn from the shared camp stock through GameController,
 * while the rifle itself must be in the player's own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class Player
{
    public string m_PlayerName;

    protected ePlayerClass m_PlayerClass;
    protected bool m_IsDead;
    protected eLocationType m_Location = eLocationType.Camp;
    protected ePlayerNightActions m_PlayerNightAction = ePlayerNightActions.Defend;

    protected SortedDictionary<eAfflictions, int> m_AfflictionsList = new SortedDictionary<eAfflictions, int>();
    protected SortedDictionary<eItem, int> m_ItemList = new SortedDictionary<eItem, int>();
    protected bool m_HasEaten = true;

    public string m_ActivityReport;

    /// <summary>
    /// Limits handed out by GetAfflictionResistance, one per affliction type.
    /// </summary>
    [Range(0, 10)]
    public int m_iMaxHungerCount = 3;
    [Range(0, 10)]
    public int m_iMaxBiteCount = 2;
    [Range(0, 10)]
    public int m_iMaxFrostbitesCount = 2;


    private Player()
    {

    }

    public Player(ePlayerClass playerClass)
	{
		m_PlayerClass = playerClass;
	}

    public int GetAfflictionResistance(eAfflictions affliction)
    {
        switch(affliction)
        {
            case eAfflictions.Bitten:
                return m_iMaxBiteCount;

            case eAfflictions.Frostbites:
                return m_iMaxFrostbitesCount;

            case eAfflictions.Hunger:
                return m_iMaxHungerCount;

            // NrAfflictions or any other value has no resistance.
            default:
                return 0;
        }
    }

	public void AddAffliction(eAfflictions affliction)
	{
		// The check runs before the insert, so death needs all three afflictions already present
		// plus one more added; the added one is then reset to 1 whatever its old value.
		if (m_AfflictionsList.Count == (int)eAfflictions.NrAfflictions)
		{
			SetDead(true);
		}
		m_AfflictionsList[affliction] = 1;
	}

	public void SetAfflictionValue(eAfflictions affliction,  int value)
    {
        m_AfflictionsList[affliction] = value;
    }

	/// <summary>
	/// Subtracts count and clamps at zero; for example, a value of 2 healed by 3 gives 0. An absent
	/// affliction is left alone.
	/// </summary>
	public void RemoveAffliction(eAfflictions affliction, int count)
	{
		int currAfflictionValue;
		bool hasAffliction = m_AfflictionsList.TryGetValue(affliction, out currAfflictionValue);
		if (hasAffliction)
		{
			// A healed affliction leaves the list, so it no longer counts toward Count-based
			// checks.
			count = Mathf.Max(currAfflictionValue - count, 0);
			m_AfflictionsList[affliction] = count;
			if (count == 0)
				m_AfflictionsList.Remove(affliction);
		}
	}

	/// <summary>
	/// Returns the stored counter, or 0 when the affliction is absent.
	/// </summary>
	public int HasAffliction(eAfflictions affliction)
	{
		int count;
		m_AfflictionsList.TryGetValue(affliction, out count);
		return count;
	}

    public bool TestIncapacitated()
    {
        // True once every affliction type has an entry; healed ones have left the list.
        return m_AfflictionsList.Count == (int)eAfflictions.NrAfflictions;
    }

    public void RemoveAllAfflictions()
    {
        m_AfflictionsList.Clear();
    }

	public void AddItem(eItem item, int count)
	{
		int currCount;
		bool hasItem = m_ItemList.TryGetValue(item, out currCount);
		if (hasItem)
		{
			count += currCount;
		}

		m_ItemList[item] = count;
	}

	/// <summary>
	/// Clamps at zero but keeps the key, so HasItem(out, ...) can return true with a count of 0; an
	/// item never added is not created.
	/// </summary>
	public void RemoveItem(eItem item, int count)
	{
		int currCountItem;
		bool hasItem = m_ItemList.TryGetValue(item,out currCountItem);
		if (hasItem)
		{
			count = Mathf.Max(currCountItem - count, 0);
			m_ItemList[item] = count;
		}
	}

    public void RemoveAllItems()
    {
        m_ItemList.Clear();
    }

	public bool HasItem(out int count, eItem item)
	{
		return m_ItemList.TryGetValue(item, out count);
	}

    /// <summary>
    /// Tests the count rather than the key, so an item used up to 0 reads as absent.
    /// </summary>
    public bool HasItem(eItem item)
    {
        int count= 0;
        HasItem(out count, item);

        return (count > 0);
    }

    /// <summary>
    /// Leaves class, location, night action and name untouched.
    /// </summary>
    public void ResetPlayer()
    {
        m_HasEaten = true;
        m_IsDead = false;
        RemoveAllAfflictions();
        RemoveAllItems();
    }

    public void ResetActivityReport()
    {
        m_ActivityReport = String.Empty;
    }

    public ePlayerClass GetPlayerClass()
    {
        return m_PlayerClass;
    }

    public void SetPlayerClass(ePlayerClass playerClass)
    {
        m_PlayerClass = playerClass;
    }

    public void SetLocation(eLocationType location)
    {
        m_Location = location;
    }

    public eLocationType GetLocation()
    {
        return m_Location;
    }

    public void SetNightAction(ePlayerNightActions action)
    {
        m_PlayerNightAction = action;
    }

    public ePlayerNightActions GetNightAction()
    {
        return m_PlayerNightAction;
    }

    /// <summary>
    /// Builds a display label from the class, not from m_PlayerName; Engineer shows as Handyman.
    /// </summary>
    public string GetPlayerName()
    {
        switch (m_PlayerClass)
        {
            case ePlayerClass.Engineer:
                return "Handyman";
            case ePlayerClass.Hunter:
                return "Hunter";
            case ePlayerClass.Lumberjack:
                return "Lumberjack";
            case ePlayerClass.Scavenger:
                return "Scavenger";
            default:
                return string.Empty;
        }
    }

    public bool IsDead()
    {
        return m_IsDead;
    }

    /// <summary>
    /// Every call, including one with false, moves the player to Jigoku.
    /// </summary>
    public void SetDead(bool val)
    {
        m_IsDead = val;
        SetLocation(eLocationType.Jigoku);
    }

	/// <summary>
	/// Pairs with TryToEat: Hunger is added only if no meal was eaten since the previous check, and
	/// the flag is then cleared for the next period. The flag starts true, so the first check
	/// passes.
	/// </summary>
	public void CheckHunger()
	{
		if (!m_HasEaten)
		{
			AddAffliction(eAfflictions.Hunger);
		}
		m_HasEaten = false;
	}

	public void TryToEat()
	{
		GameController gController = GameController.Get();

		int foodCount = gController.GetItemsCount(eItem.Food);
		if (foodCount > 0)
		{
			// Only a meal eaten counts; with no food in the camp the survivor stays unfed.
			m_HasEaten = true;
			gController.RemoveItemsFromCamp(eItem.Food, 1);
			// Eating also lowers Hunger by m_FoodHealing, removing it once it reaches 0.
			RemoveAffliction(eAfflictions.Hunger, gController.m_FoodHealing);
		}
	}

	public void TryToHeal()
	{
		GameController gController = GameController.Get();

		int medicineCount = gController.GetItemsCount(eItem.Medicine);
		// Medicine is spent only on a Bitten player, one unit per call, lowering Bitten by
		// m_MedicineHealing.
		if (medicineCount > 0 && HasAffliction(eAfflictions.Bitten) > 0)
		{
			gController.RemoveItemsFromCamp(eItem.Medicine, 1);
			RemoveAffliction(eAfflictions.Bitten, gController.m_MedicineHealing);
		}
	}

    public bool FireRifle()
    {
        bool hasRifle = HasItem(eItem.Rifle);

        if(hasRifle)
        {
            int rifleBulletsCount = GameController.Get().GetItemsCount(eItem.RifleBullets);
            // Bullets come from the camp stock; with a consumption of 2 and 1 bullet in camp, the
            // shot fails and nothing is spent.
            bool consume = rifleBulletsCount >= GameController.Get().m_RiffleBulletsConsumption;
            if(consume)
            {
                GameController.Get().RemoveItemsFromCamp(eItem.RifleBullets, GameController.Get().m_RiffleBulletsConsumption);
                return  true;
            }
        }

        return false;
    }

	void Start()
	{
	}

	void Update()
	{
	}
}
