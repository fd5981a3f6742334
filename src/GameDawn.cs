/*
 * Resolves the night and decides whether the game goes on. OnEnter runs the night update of the
 * locations, drops dead players, refreshes the HUD and barricade art, then shows a night story.
 * Closing that story advances the day count and rotates and prunes the turn order. It then
 * requests GameEnd when nobody is left or a random rescue succeeds, and GameMorning otherwise.
 */
using UnityEngine;
using System;

public class GameDawn : GameState
{
		public GameDawn ()
		{
		}
		
		public override void OnEnter ()
		{
				base.OnEnter ();
				Debug.Log ("GameDawn");
        
				GameController.Get ().UpdateLocations (eTimeOfDay.Night);

				game.UpdateDeadInitiatives ();
				game.UpdateUI ();
		
                bool barricadeConstructed = GameController.Get().IsBarricadeUp();
                
                UI.SetElementVisible(GameObject.Find("BackgroundBarricadeConstructed").transform, barricadeConstructed);
                UI.SetElementVisible(GameObject.Find("BackgroundBarricadeBroken").transform, !barricadeConstructed);
                
				NightReport ();
		}
		
		protected void NightReport ()
		{
				PlaySunsetJingle ();

				String report = GameController.Get().GetPlayersActivityReport();

				// Wolves are shown only when a night event happened and the wolfpack flag is set.
				// Any other event shows the bear picture; both carry the activity report.
				if (GameController.Get ().m_NightEvent == eNightEvent.Nothing) {
						ShowStory ("morning", "The nigth was quiet.");
				} else if (GameController.Get ().m_WolfpackAttack) {
						ShowStory ("event_wolves", report);
				} else {
						ShowStory ("event_bear", report);
				}

		}

		public override void OnStoryClosed ()
		{
				CheckEndGame ();
		}
		
		protected void CheckEndGame ()
		{
				game.m_surviveDays++;
				
				game.ShiftInitiatives ();
				game.UpdateDeadInitiatives ();
				
				bool failed = game.HasFailed ();
				bool success = false;
				
				// Rescue odds grow linearly after m_minSurviveDays. With 8 and 20, day 11 gives
				// (11 - 8) / 12 = 0.25, and from day 20 on rescue is certain. If both flags are
				// true, GameEnd still shows defeat because it checks HasFailed.
				if(game.m_surviveDays > game.m_minSurviveDays)
				{	
                    float probability = (float)(game.m_surviveDays - game.m_minSurviveDays) / (game.m_maxSurviveDays - game.m_minSurviveDays);
                    success = UnityEngine.Random.value <= probability;
				}
				bool endGame = failed || success;

				if (endGame) {
						game.RequestState ("GameEnd");
				} else {
						game.RequestState ("GameMorning");
				}
		}
		
		protected void PlaySunsetJingle ()
		{
				System.Random rnd = new System.Random();
				// Next(0, 3) yields 0 to 2, so three consecutive sunset jingle values must start
				// at SunsetJingle1.
				int music = rnd.Next (0, 3);
				
				SoundManager.Get().PlayJingle(eMusic.SunsetJingle1 + music);
		}
}
