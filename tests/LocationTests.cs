/*
 * Drives each location's UpdateLocation or night resolution directly on the scene's survivors,
 * with chances set to 0 or 100 so the outcome is fixed.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The locations' rules, each on the survivors of the scene's GameController, with the rolls
/// forced through the tuning fields.
/// </summary>
public class LocationTests
{
    [Fact]
    public void WoodcutterIsBittenWithoutARifleShotAndSparedByOne()
    {
        Scene.Build();
        SceneTests.Survivor(0).SetLocation(eLocationType.ForestWood);
        SceneTests.Survivor(1).SetLocation(eLocationType.ForestWood);
        SceneTests.Survivor(1).AddItem(eItem.Rifle, 1);
        GameController.Get().AddItemsToCamp(eItem.RifleBullets, 3);

        // With a certain bite and a rifle shot that removes it, survivor 0 has no rifle and is
        // bitten while survivor 1 is spared; the camp's 3 bullets are expected to drop to 0.
        new ForestWood { m_BiteChance = 100, m_RifleDecreaseBiteChange = 100 }.UpdateLocation(eTimeOfDay.Day);

        Assert.Equal(1, SceneTests.Survivor(0).HasAffliction(eAfflictions.Bitten));
        Assert.Equal(0, SceneTests.Survivor(1).HasAffliction(eAfflictions.Bitten));
        Assert.Equal(0, GameController.Get().GetItemsCount(eItem.RifleBullets));
    }

    [Fact]
    public void BarricadeCostsItsWoodCostAndFallsWithANewGame()
    {
        Game game = Scene.Build();
        SceneTests.Survivor(2).SetLocation(eLocationType.Barricade);
        GameController.Get().AddItemsToCamp(eItem.Wood, 3);
        // A cost of 3 against exactly 3 wood raises the barricade and leaves no wood.
        Barricade barricade = new Barricade { m_WoodCost = 3 };
        barricade.UpdateLocation(eTimeOfDay.Day);
        Assert.True(barricade.GetBarricadeStatus());
        Assert.Equal(0, GameController.Get().GetItemsCount(eItem.Wood));

        // The controller's own location update with 6 wood keeps the barricade up, and a new game
        // is expected to take it down.
        GameController.Get().AddItemsToCamp(eItem.Wood, 6);
        GameController.Get().UpdateLocations(eTimeOfDay.Day);
        Assert.True(GameController.Get().IsBarricadeUp());
        game.ResetPlayersOnGameStart();
        Assert.False(GameController.Get().IsBarricadeUp());
    }

    [Fact]
    public void CampFireHealsFrostbiteByItsOwnHealing()
    {
        Scene.Build();
        // Healing 1 with no new frostbite turns 3 frostbites into 2.
        GameController.Get().m_CampFireHealing = 1;
        GameController.Get().m_FrostbiteChance = 0;
        SceneTests.Survivor(0).SetAfflictionValue(eAfflictions.Frostbites, 3);

        new Camp().UpdateLocation(eTimeOfDay.Day);

        Assert.Equal(2, SceneTests.Survivor(0).HasAffliction(eAfflictions.Frostbites));
    }

    [Fact]
    public void BearLeavesTheDeadAlone()
    {
        Scene.Build();
        // With the fire out, every living survivor hiding and both the wolfpack and no-attack
        // chances at 0, the night event must be the bear.
        GameController.Get().m_CampFire = false;
        SceneTests.Survivor(0).SetDead(true);
        for (int i = 1; i < Game.PlayersCount; i++)
            SceneTests.Survivor(i).SetNightAction(ePlayerNightActions.Hide);

        new Camp { m_WolfpackChance = 0, m_NoAttackChance = 0 }.ResolveHazardsNight();

        Assert.Equal(eNightEvent.Bear, GameController.Get().m_NightEvent);
        // The dead survivor gets neither a bite nor a report.
        Assert.Equal(0, SceneTests.Survivor(0).HasAffliction(eAfflictions.Bitten));
        Assert.True(string.IsNullOrEmpty(SceneTests.Survivor(0).m_ActivityReport));
    }
}
