/*
 * Starts a day. It switches to the day background, clears every player's item and location, runs
 * GameController's morning step, refreshes the HUD and plays one of five sunrise jingles. It then
 * requests GamePrepare for the day, which takes over on the next frame because state changes are
 * deferred.
 */
using UnityEngine;
using System;

public class GameMorning : GameState
{
	public GameMorning()
	{

	}
	
	public override void OnEnter ()
	{
		base.OnEnter();
		Debug.Log("GameMorning");

		UI.SetElementVisible(GameObject.Find("BackgroundNight").transform, false);
		UI.SetElementVisible(GameObject.Find("BackgroundDay").transform, true);

		ResetPlayersInTheMorning();
		// The fire burns its wood before UpdateUI, so the stock shown is the day's.
		GameController.Get().OnMorning();
		game.UpdateUI();			
		PlaySunriseJingle();

		GoToPrepareForTheDay();
	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}
	
	protected void PlaySunriseJingle ()
	{
		System.Random rnd = new System.Random();
		// Next(0, 5) yields offsets 0 to 4 from SunriseJingle1.
		int music = rnd.Next (0, 5);
		
		SoundManager.Get().PlayJingle(eMusic.SunriseJingle1 + music);
	}
	
	private void ResetPlayersInTheMorning()
	{
		for (int i = 0; i < Game.PlayersCount; i++)
		{
			game.SetPlayerItem(i, -1);	
			game.SetPlayerLocation(i, -1);
		}
	}
		
	private void GoToPrepareForTheDay()
	{
		GamePrepare.m_morning = true;
		GamePrepare.m_playerOrder = 0;
		game.RequestState("GamePrepare");		
	}	
}
