/*
 * Checks hunger, healing, death and rifle fire on single survivors, taken from the scene or, where
 * the camp is not needed, made directly.
 */
using Xunit;

public class PlayerTests
{
    [Fact]
    public void EatingFromAnEmptyCampLeavesTheSurvivorHungry()
    {
        Scene.Build();
        Player player = SceneTests.Survivor(0);

        // The scene starts without a new game stocking the camp, so there is no food to eat and
        // hunger stays at 1.
        player.CheckHunger();
        player.TryToEat();
        player.CheckHunger();

        Assert.Equal(1, player.HasAffliction(eAfflictions.Hunger));
    }

    [Fact]
    public void HealedAfflictionNoLongerCountsTowardDeath()
    {
        // Made directly, with no scene, since only the afflictions matter here.
        Player player = new Player(ePlayerClass.Hunter);
        player.AddAffliction(eAfflictions.Bitten);
        player.AddAffliction(eAfflictions.Frostbites);
        player.AddAffliction(eAfflictions.Hunger);

        // Removing 10 hunger clears it; the later second bite is then expected to leave the
        // survivor neither incapacitated nor dead.
        player.RemoveAffliction(eAfflictions.Hunger, 10);
        Assert.False(player.TestIncapacitated());
        player.AddAffliction(eAfflictions.Bitten);
        Assert.False(player.IsDead());
    }

    [Fact]
    public void SurvivorDeadOfAFourthAfflictionCutsNoMoreWood()
    {
        Scene.Build();
        Player lumberjack = SceneTests.Survivor(2);
        lumberjack.SetLocation(eLocationType.ForestWood);
        // Four afflictions are expected to kill the lumberjack before the wood is cut, so the camp
        // gets none.
        lumberjack.AddAffliction(eAfflictions.Bitten);
        lumberjack.AddAffliction(eAfflictions.Frostbites);
        lumberjack.AddAffliction(eAfflictions.Hunger);
        lumberjack.AddAffliction(eAfflictions.Hunger);

        new ForestWood().UpdateLocation(eTimeOfDay.Day);

        Assert.True(lumberjack.IsDead());
        Assert.Equal(0, GameController.Get().GetItemsCount(eItem.Wood));
    }

    [Fact]
    public void BulletsWithoutARifleFireNoShot()
    {
        Scene.Build();
        Player player = SceneTests.Survivor(0);
        player.AddItem(eItem.RifleBullets, 1);
        GameController.Get().AddItemsToCamp(eItem.RifleBullets, 3);

        // Bullets in hand without a rifle fire no shot, and the camp keeps all 3 of its bullets.
        Assert.False(player.FireRifle());
        Assert.Equal(3, GameController.Get().GetItemsCount(eItem.RifleBullets));
    }
}
