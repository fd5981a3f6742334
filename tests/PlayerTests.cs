using Xunit;

public class PlayerTests
{
    [Fact]
    public void EatingFromAnEmptyCampLeavesTheSurvivorHungry()
    {
        Scene.Build();
        Player player = GameController.Get().m_PlayersList[0];

        player.CheckHunger();
        player.TryToEat();
        player.CheckHunger();

        Assert.Equal(1, player.HasAffliction(eAfflictions.Hunger));
    }

    [Fact]
    public void HealedAfflictionNoLongerCountsTowardDeath()
    {
        Player player = new Player(ePlayerClass.Hunter);
        player.AddAffliction(eAfflictions.Bitten);
        player.AddAffliction(eAfflictions.Frostbites);
        player.AddAffliction(eAfflictions.Hunger);

        player.RemoveAffliction(eAfflictions.Hunger, 10);
        Assert.False(player.TestIncapacitated());
        player.AddAffliction(eAfflictions.Bitten);
        Assert.False(player.IsDead());
    }
}
