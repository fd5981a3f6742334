/*
 * Plays each phase as the start does: build the scene, run frames, type keys and read the printed
 * screen. FirstMorning, Survivor and PlanEveryone are shared with the other test classes. The
 * tests assert on Print's text and on game state read straight from Game and GameController.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job through the example's scene and typed keys, as the start plays them.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// One frame runs the Starts and shows the intro; the two returns pass the intro and the help,
    /// leaving the first morning.
    /// </summary>
    internal static Game FirstMorning()
    {
        Game game = Scene.Build();
        Frames.Run();
        Scene.Type("return");
        Scene.Type("return");
        return game;
    }

    internal static Player Survivor(int player)
    {
        return GameController.Get().m_PlayersList[player];
    }

    /// <summary>
    /// "stock: " appears only while the story panel is hidden, so return is typed until a story
    /// screen shows.
    /// </summary>
    internal static void PlanEveryone()
    {
        while (Scene.Print().Contains("stock: "))
            Scene.Type("return");
    }

    [Fact]
    public void StartLetterboxesTheCameraAndShowsTheIntro()
    {
        Scene.Build();
        Frames.Run();

        // 1920 by 1080 gives the 16:9 aspect.
        Assert.Equal(16f / 9f, Camera.main.aspect);
        Assert.Equal(4.5f, Camera.main.orthographicSize);
        Assert.Equal(new Rect(0, 0, 1920, 1080), Camera.main.pixelRect);
        Assert.StartsWith("story: intro", Scene.Print());
    }

    [Fact]
    public void NewGameGoesFromTheIntroThroughHelpToTheFirstMorning()
    {
        Scene.Build();
        Frames.Run();
        Scene.Type("return");
        Assert.StartsWith("story: help_start", Scene.Print());

        Scene.Type("return");
        string screen = Scene.Print();
        Assert.StartsWith("DAY 1", screen);
        // Night places are hidden by day, and the camp prints in brackets as the chosen place.
        Assert.Contains("places: wood, hunting, barricade, [camp], wreck", screen);
    }

    [Fact]
    public void MorningFireBurnsOneWoodOrEverySurvivorFreezes()
    {
        FirstMorning();
        // The camp's single wood is burnt for the fire, so the stock shows 0.
        Assert.Contains("wood 0", Scene.Print());
        Assert.True(GameController.Get().m_CampFire);
        Assert.All(GameController.Get().m_PlayersList, p => Assert.Equal(0, p.HasAffliction(eAfflictions.Frostbites)));

        Scene.Build();
        Frames.Run();
        // Taking that wood away before the morning leaves no fire, and every survivor is expected
        // to get one frostbite.
        GameController.Get().RemoveItemsFromCamp(eItem.Wood, 1);
        Scene.Type("return");
        Scene.Type("return");
        Assert.False(GameController.Get().m_CampFire);
        Assert.All(GameController.Get().m_PlayersList, p => Assert.Equal(1, p.HasAffliction(eAfflictions.Frostbites)));
    }

    [Fact]
    public void DayPlanningTakesEachKey()
    {
        Game game = FirstMorning();
        int first = game.m_initiative[0];

        // The first survivor starts at the camp, index 3; left gives 2, then two rights give 4,
        // the wreck.
        Scene.Type("left");
        Assert.Equal(2, game.GetPlayerLocation(first));
        Scene.Type("right");
        Scene.Type("right");
        Assert.Equal(4, game.GetPlayerLocation(first));
        Assert.Contains(" searchs the wreck", Scene.Print());

        // Each "i" moves the choice on: 0 is the hatchet, then 1 is the rifle.
        Scene.Type("i");
        Assert.Equal(0, game.GetPlayerItem(first));
        Scene.Type("i");
        Assert.Equal(1, game.GetPlayerItem(first));
        Assert.False(Survivor(first).HasItem(eItem.Hatchet));
        Assert.Contains("items: hatchet free, rifle taken", Scene.Print());

        // The keys spend the camp's one food and its one medicine, and the medicine is expected to
        // heal the added bite.
        Scene.Type("e");
        Assert.Equal(0, GameController.Get().GetItemsCount(eItem.Food));
        Survivor(first).AddAffliction(eAfflictions.Bitten);
        Scene.Type("h");
        Assert.Equal(0, GameController.Get().GetItemsCount(eItem.Medicine));
        Assert.Equal(0, Survivor(first).HasAffliction(eAfflictions.Bitten));

        // f1 shows the day help; the return after it leaves planning on the second survivor, whose
        // default is the camp.
        Scene.Type("f1");
        Assert.StartsWith("story: help_day", Scene.Print());
        Scene.Type("return");
        Assert.Equal(1, GamePrepare.m_playerOrder);
        Assert.Contains("the " + Survivor(game.m_initiative[1]).GetPlayerName().ToLower() + " stays in the camp", Scene.Print());
    }

    [Fact]
    public void EveningBringsTheDaysFindsToTheCampAndTheReport()
    {
        Game game = FirstMorning();
        // Right from the camp picks the wreck, index 4; the camp's 3 bullets must grow by the
        // number the report shows.
        Scene.Type("right");
        PlanEveryone();

        string screen = Scene.Print();
        Assert.StartsWith("story: evening", screen);
        Assert.Contains(Survivor(game.m_initiative[0]).GetPlayerName() + "-> Scavenging", screen);
        int bullets = int.Parse(Regex.Match(screen, @"-> (\d+) bullets").Groups[1].Value);
        Assert.Equal(3 + bullets, GameController.Get().GetItemsCount(eItem.RifleBullets));
    }

    [Fact]
    public void NightPlanningOffersOnlyGuardStayAndHide()
    {
        Game game = FirstMorning();
        PlanEveryone();
        // This return passes the evening report and opens night planning.
        Scene.Type("return");
        Assert.Contains("places: guard, [camp at night], hide in the wreck", Scene.Print());

        // From the camp at night, index 6, two lefts reach guard, index 5, which is expected to
        // set Attack.
        Scene.Type("left");
        Scene.Type("left");
        Assert.Equal(5, game.GetPlayerLocation(game.m_initiative[0]));
        Assert.Equal(ePlayerNightActions.Attack, Survivor(game.m_initiative[0]).GetNightAction());
    }

    [Fact]
    public void DawnReportsTheNightThenTheNextMorning()
    {
        FirstMorning();
        PlanEveryone();
        Scene.Type("return");
        PlanEveryone();

        string screen = Scene.Print();
        eNightEvent night = GameController.Get().m_NightEvent;
        // The dawn story depends on the night's event: morning, wolves or bear.
        Assert.StartsWith(night == eNightEvent.Nothing ? "story: morning" : night == eNightEvent.Wolfpack ? "story: event_wolves" : "story: event_bear", screen);
        Scene.Type("return");
        Assert.StartsWith("DAY 2", Scene.Print());
    }

    [Fact]
    public void EndingShowsDiedOrRescuedWithTheDaysAndReturnStartsAgain()
    {
        Game game = FirstMorning();
        // Left picks the barricade, and the extra 10 wood lets it be built.
        Scene.Type("left");
        GameController.Get().AddItemsToCamp(eItem.Wood, 10);
        PlanEveryone();
        Scene.Type("return");
        // Set after the first night's planning, these bounds make the first dawn end the game in a
        // rescue after 1 day.
        game.m_minSurviveDays = 0;
        game.m_maxSurviveDays = 1;
        PlanEveryone();
        Assert.True(GameController.Get().IsBarricadeUp());
        Scene.Type("return");
        Assert.StartsWith("story: rescued\nrescued after 1 days", Scene.Print());

        // The return restarts at the intro with the day count at 0, and the new game's barricade
        // is broken.
        Scene.Type("return");
        Assert.StartsWith("story: intro", Scene.Print());
        Assert.Equal(0, game.m_surviveDays);

        Scene.Type("return");
        Scene.Type("return");
        Assert.Contains("barricade broken", Scene.Print());
        PlanEveryone();
        Scene.Type("return");
        // With everyone dead, the next dawn ends the game as died after 1 day.
        foreach (Player player in GameController.Get().m_PlayersList)
            player.SetDead(true);
        PlanEveryone();
        Scene.Type("return");
        Assert.StartsWith("story: died\ndied in 1 days", Scene.Print());
    }

    [Fact]
    public void NewJingleFadesInWhileTheOldFadesOut()
    {
        Scene.Build();
        Frames.Run();
        Scene.Type("return");
        // The first two AudioSources on the Game object are taken as the two jingle channels.
        AudioSource[] jingles = Game.instance.GetComponents<AudioSource>().Take(2).ToArray();
        Assert.Equal("MainThemeG", jingles[0].clip.name);

        // After 30 frames both channels play, with the new jingle fading in and the old one fading
        // out, each between 0.1 and 0.9.
        Scene.Type("return", 30);
        Assert.True(jingles.All(s => s.isPlaying));
        Assert.StartsWith("SunriseJingle", jingles[1].clip.name);
        Assert.InRange(jingles[1].volume, 0.1f, 0.9f);
        Assert.InRange(jingles[0].volume, 0.1f, 0.9f);

        // 120 more frames finish the fade: the old channel stops and the new one stays at volume
        // 1.
        Frames.Run(Scene.FramesPerKey);
        Assert.False(jingles[0].isPlaying);
        Assert.Equal(1f, jingles[1].volume);
    }

    [Fact]
    public void UtilsFindChildrenByTagAndNameAndMoveLayers()
    {
        Game game = FirstMorning();
        Transform head = GameObject.Find(Scene.Survivors[game.m_initiative[0]]).transform;
        head.FindChild("condition2").gameObject.tag = "Icon";
        Transform camp = GameObject.Find("camp").transform;

        // The name match is expected to ignore case, and the camp has no direct child named item1.
        Assert.Single(Utils.GetChildrenList(head, "", "ITEM1"));
        Assert.Equal("condition2", Utils.GetChildrenList(head, "Icon").Single().gameObject.name);
        Assert.Empty(Utils.GetChildrenList(camp, "", "item1"));
        // The tagged icon is expected below the camp through the first survivor's head, found only
        // when the last argument is false.
        Assert.Empty(Utils.GetAllChildrenList(camp, "Icon"));
        Assert.Single(Utils.GetAllChildrenList(camp, "Icon", "", false));

        // The whole tree below the camp, the head included, moves to layer 8, while the wood
        // location stays at 0.
        Utils.MoveToLayer(camp, 8);
        Assert.Equal(8, camp.gameObject.layer);
        Assert.Equal(8, head.FindChild("item2").gameObject.layer);
        Assert.Equal(0, GameObject.Find("wood").layer);
    }
}
