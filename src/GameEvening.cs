/*
 * Ends the day. It switches to the night background, resolves the day through GameController,
 * clears every player's choices, drops dead players and shows the evening report with the camp
 * fire art. Closing the report ends the game if nobody survives; otherwise night planning starts
 * from the first player in the turn order.
 */
using UnityEngine;

public class GameEvening : GameState
{
	public GameEvening()
	{

	}
	
	public override void OnEnter ()
	{
		base.OnEnter();
		Debug.Log("GameEvening");
		UI.SetElementVisible(GameObject.Find("BackgroundNight").transform, true);
		UI.SetElementVisible(GameObject.Find("BackgroundDay").transform, false);
		
		// Clear every player's day item and location after OnEvening has resolved the day with
		// them, so the night choices start from empty.
		GameController.Get().OnEvening();
		ResetPlayersInTheEvening();
		
		game.UpdateDeadInitiatives();
		game.UpdateUI();
		
		bool fireLit = GameController.Get().m_CampFire;
		UI.SetElementVisible(GameObject.Find("BackgroundFireOpen").transform, fireLit);
		UI.SetElementVisible(GameObject.Find("BackgroundFireClose").transform, !fireLit);

		string report = GameController.Get().GetPlayersActivityReport();        
        
		ShowStory("evening", report);


	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}

	public override void OnStoryClosed ()
	{
		bool failed = game.HasFailed();
		if(failed)
		{
			game.RequestState("GameEnd");
		}
		else
		{
			GoToPrepareForTheNight();
		}
	}
	
	private void ResetPlayersInTheEvening()
	{
		// Item -1 and location -1 remove each Player's held items but leave its GameController
		// location unchanged.
		for (int i = 0; i < Game.PlayersCount; i++)
		{
			Game.instance.SetPlayerItem(i, -1);	
			Game.instance.SetPlayerLocation(i, -1);
		}
	}
	
	private void GoToPrepareForTheNight()
	{
		// GamePrepare reads these statics on entry, so they must be set before the requested
		// switch happens on the next frame.
		GamePrepare.m_morning = false;
		GamePrepare.m_playerOrder = 0;
		game.RequestState("GamePrepare");		
	}
}
