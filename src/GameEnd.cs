/*
 * Shows the defeat story when no player is left in the turn order and the rescue story otherwise,
 * each with the day count. Closing it sends the game back to GameStart, which resets everything
 * for a new run.
 */
using UnityEngine;

public class GameEnd : GameState
{
	public GameEnd()
	{

	}
	
	public override void OnEnter ()
	{
		base.OnEnter();
		Debug.Log("GameEnd");
		bool failed = game.HasFailed();
		if(failed)
		{
			Debug.Log("FAILED!");
			SoundManager.Get().PlayJingle(eMusic.GameOverJingle);
			ShowStory("died", "died in " + game.m_surviveDays + " days");
		}
		else
		{
			Debug.Log("SUCCESS!");
			SoundManager.Get().PlayJingle(eMusic.SuccessJingle);
			ShowStory("rescued", "rescued after " + game.m_surviveDays + " days");			
		}
	}

	public override void OnStoryClosed ()
	{
		game.m_storyObject.SetActive(true);
		game.RequestState("GameStart");
	}	
}
