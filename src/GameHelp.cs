/*
 * Shows the full-size help picture without text and moves to the first morning once it is closed.
 */
using UnityEngine;

public class GameHelp : GameState
{
	public GameHelp()
	{
	}

	public override void OnEnter ()
	{
		base.OnEnter ();
		Debug.Log("GameHelp");
		ShowStory("help_start", string.Empty);
	}
	
	public override void OnStoryClosed ()
	{
		game.RequestState("GameMorning");
	}
}
