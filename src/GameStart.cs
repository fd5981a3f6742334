/*
 * Begins a new run. It clears the day count, reshuffles the turn order and resets players, loot
 * and locations. It then shows the fire and barricade art from GameController and the intro
 * picture with the main theme. Closing the intro moves on to GameHelp.
 */
using UnityEngine;

public class GameStart : GameState
{
	public GameStart()
	{

	}
	
	public override void OnEnter ()
	{
		base.OnEnter();
		Debug.Log("GameStart");
		game.ResetOnStart();
		game.ResetPlayersOnGameStart();
        
		bool fireLit = GameController.Get().m_CampFire;
		UI.SetElementVisible(GameObject.Find("BackgroundFireOpen").transform, fireLit);
		UI.SetElementVisible(GameObject.Find("BackgroundFireClose").transform, !fireLit);

		bool barricadeConstructed = GameController.Get().IsBarricadeUp();
		UI.SetElementVisible(GameObject.Find("BackgroundBarricadeConstructed").transform, barricadeConstructed);
		UI.SetElementVisible(GameObject.Find("BackgroundBarricadeBroken").transform, !barricadeConstructed);

		
		SoundManager.Get().PlayJingle(eMusic.MainThemeG);
		ShowStory("intro", string.Empty);
	}

	public override void OnStoryClosed ()
	{
		game.m_storyObject.SetActive(true);
		game.RequestState("GameHelp");	
	}
	

}
