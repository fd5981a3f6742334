/*
 * Checks the start of a new game and the day's item choice, through the scene that Scene builds
 * and through Game's own calls. The tests run one after another because the scripts keep static
 * instances.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The scripts keep static instances (Game.instance, GameController.Get(), SoundManager.Get()).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void NewGameShufflesTheTurnOrderAndStocksTheCamp()
    {
        Game game = Scene.Build();
        GameController controller = GameController.Get();

        game.ResetPlayersOnGameStart();

        // The turn order must be a permutation of the four player indices.
        Assert.Equal(new[] { 0, 1, 2, 3 }, game.m_initiative.OrderBy(p => p));
        Assert.Equal(1, controller.GetItemsCount(eItem.Food));
        Assert.Equal(1, controller.GetItemsCount(eItem.Wood));
        Assert.Equal(1, controller.GetItemsCount(eItem.Medicine));
        Assert.Equal(3, controller.GetItemsCount(eItem.RifleBullets));
    }

    [Fact]
    public void TurnOrderIsAFairShuffle()
    {
        Game game = Scene.Build();
        int[] firsts = new int[Game.PlayersCount];
        TextWriter log = Console.Error;
        // Standard error is silenced for the loop, since Debug.Log writes there.
        Console.SetError(TextWriter.Null);
        for (int i = 0; i < 4000; i++)
        {
            game.ResetPlayersOnGameStart();
            firsts[game.m_initiative[0]]++;
        }
        Console.SetError(log);

        // 4000 shuffles give each of the four players about 1000 first turns; each count must fall
        // between 850 and 1150.
        Assert.All(firsts, count => Assert.InRange(count, 850, 1150));
    }

    [Fact]
    public void DaysItemCountsWhenTheEveningResolvesTheDay()
    {
        Game game = SceneTests.FirstMorning();
        // From the camp at index 3, three lefts reach wood at 0 and "i" picks the hatchet, item 0.
        foreach (string key in new[] { "left", "left", "left", "i" })
            Scene.Type(key);
        SceneTests.PlanEveryone();

        Assert.Contains(SceneTests.Survivor(game.m_initiative[0]).GetPlayerName() + "-> woodcutting-> hatchet", Scene.Print());
        // Once the evening has resolved, the first survivor's item choice is expected back at -1.
        Assert.Equal(-1, game.GetPlayerItem(game.m_initiative[0]));
    }
}
