using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static instances (Game.instance, GameController.Get(), SoundManager.Get()).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NewGameTests
{
    [Fact]
    public void NewGameShufflesTheTurnOrderAndStocksTheCamp()
    {
        Frames.Clear();
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("story");
        GameObject scene = new GameObject("Game");
        Game game = scene.AddComponent<Game>();
        GameController controller = scene.AddComponent<GameController>();

        game.ResetPlayersOnGameStart();

        Assert.Equal(new[] { 0, 1, 2, 3 }, game.m_initiative.OrderBy(p => p));
        Assert.Equal(1, controller.GetItemsCount(eItem.Food));
        Assert.Equal(1, controller.GetItemsCount(eItem.Wood));
        Assert.Equal(1, controller.GetItemsCount(eItem.Medicine));
        Assert.Equal(3, controller.GetItemsCount(eItem.RifleBullets));
    }
}
