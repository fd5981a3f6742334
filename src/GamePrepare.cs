/*
 * Lets each living player, in turn order, choose a location for the day or night phase. Each entry
 * handles the player at m_playerOrder: it places the cursor on a start location, greys singular
 * locations already taken and records the choice at once. The arrow keys move the choice, i cycles
 * items, and h and e heal and eat. Return re-enters this state for the next player, or hands over
 * to GameEvening or GameDawn after the last one. GameMorning and GameEvening set the static
 * m_morning and m_playerOrder before requesting this state.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;

public class GamePrepare : GameState
{
	public static int	m_playerOrder;
	public static bool	m_morning		= false;
	public Transform[]	m_heads;
	public UILocation[]	m_locations;
	
	private	int			m_currentLocation	= -1;

	public GamePrepare()
	{

	}
	
	public override void OnEnter ()
	{
		base.OnEnter();
		
		
		int player = game.m_initiative[m_playerOrder];		
		Debug.Log("Prepare " + (m_morning ? "for the day" : "for the night") + "#" + m_playerOrder + " (player " + player + ")");		
		
		if(m_morning)
		{
			m_currentLocation = 3;
		}
		else
		{
			m_currentLocation = 6;
		}
		
		// The snow particles follow the weather each time a player's turn starts.
		if(GameController.Get().GetWeather() == eWeather.Snow)
		{
            GameObject.Find("DynamicSnow").GetComponent<ParticleSystem>().Play ();
		}
		else
		{
		    GameObject.Find("DynamicSnow").GetComponent<ParticleSystem>().Stop();
		}

		
		ResetLocations();
		OnSelectLocation();
	}
	
	/// <summary>
	/// A location is offered only in its own phase: nocturne ones at night and the others by day.
	/// </summary>
	private bool IsLocationActive(int loc)
	{
		if(m_locations[loc].m_nocturne == m_morning)
			return false;
		return true;
	}
	
	/// <summary>
	/// A singular location is refused once any player stands on it. At turn start the current
	/// player's location is still -1 from the morning or evening reset, so only earlier picks
	/// count.
	/// </summary>
	private bool IsLocationDenied(int loc)
	{
		if(m_locations[loc].m_singular && game.GetPlayersAtLocation(loc).Count != 0)
			return true;
		
		return false;
	}
	
	private void ResetLocations()
	{
		for (int i = 0; i < m_locations.Length; i++)
		{
			// Ids are the array indexes, which are also the location numbers stored for each
			// player.
			m_locations[i].m_id = i;
			m_locations[i].Reset();
			
			bool enabled = IsLocationActive(i);
			
			UI.SetElementActive(m_locations[i].transform, enabled);
			
			if(enabled == false)
				continue;
			
			// Denied locations stay shown but greyed, while inactive ones are hidden outright.
			m_locations[i].Disable(IsLocationDenied(i));
			
			if(i == m_currentLocation)
			{
				m_locations[i].Select(true);				
			}
		}
	}
	
	/// <summary>
	/// The location is stored on every cursor move, not only on Return, so the head and the day
	/// text follow the cursor.
	/// </summary>
	private void OnSelectLocation()
	{
		game.SetPlayerLocation(game.m_initiative[m_playerOrder], m_currentLocation);
		UpdateAvatarHeads();
		game.UpdateDayInfo();
	}
	
	public void UpdateAvatarHeads()
	{
		int locCount = 0;
		for (int i = 0; i < Game.PlayersCount; i++)
		{
			Transform head 	  = m_heads[i];
			int		  loc	  = game.GetPlayerLocation(i);
			int		  item	  = game.GetPlayerItem(i);

			// A player missing from the turn order is dead, so their location is cleared and their
			// head hidden.
			if(game.GetPlayerInitiative(i) == -1)
			{
				game.SetPlayerLocation(i, -1);
				UI.SetElementActive(head, false);
			}
			else
			{
				UI.SetElementActive(head, true);
				// Only the icon matching the held item is shown, so item -1 hides both.
				for (int j = 0; j < 2; j++)
				{
					Transform icon  =  head.FindChild("item" + (j + 1));
					UI.SetElementActive(icon, item == j);
				}
                for (int j = 0; j < 3; j++)
                {
                    Transform icon = head.FindChild("condition" + (j + 1));
                    UI.SetElementActive(icon, game.HasPlayerCondition(i, j));
                }
				if(loc != -1)
				{
					// A placed head moves into the location's slot numbered after the player and
					// snaps to its origin.
					head.parent = m_locations[loc].transform.FindChild("head_slot" + (i + 1));
					head.localPosition = Vector3.zero;
					locCount++;
				}
			}
		}
		
		// Unplaced living players queue in the order_head_slot entries after the placed count.
		// With one head placed, the others fill slots 2, 3 and 4 in turn order.
		int o = 0;
		for (int i = 0; i < game.m_initiative.Count; i++)
		{
			int player = game.m_initiative[i];
			Transform head 	  = m_heads[player];
			
			if(game.GetPlayerLocation(player) == -1)
			{
				head.parent = GameObject.Find("order_head_slot" + (locCount + o + 1)).transform;
				head.localPosition = Vector3.zero;
				o++;
			}
		}
	}
	
	private int GetNextActiveLocation()
	{
		// Scans upward from the cursor for the next active location that is not denied. It returns
		// -1 when none is left, which leaves the cursor where it is.
		int p = m_currentLocation;
		while(p < m_locations.Length - 1)
		{
			p++;
			if(IsLocationActive(p) && IsLocationDenied(p) == false)
				return p;
		}
		
		return -1;
	}
	
	private int GetPrevActiveLocation()
	{
		// Same scan downward toward index 0.
		int p = m_currentLocation;
		while(p > 0)
		{
			p--;
			if(IsLocationActive(p) && IsLocationDenied(p) == false)
				return p;
		}
		
		return -1;
	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}

	public override void OnUpdate ()
	{
		// Holding F1 shows the help picture with pressed set, so no Return-waiting coroutine
		// starts, and releasing F1 hides the panel. Because m_inStory starts true, the first
		// update here also runs HideStory.
		bool showHelp = Input.GetKey(KeyCode.F1);
		if(showHelp)
		{
			if(m_inStory == false)
				ShowStory(m_morning ? "help_day" : "help_night", string.Empty, true);
			return;
		}
		
		if(m_inStory)
			HideStory();
		
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			int newP = GetPrevActiveLocation();
			if(newP != -1)
			{
				m_locations[m_currentLocation].Select(false);
				m_currentLocation = newP;
				m_locations[m_currentLocation].Select(true);
				OnSelectLocation();	
				SoundManager.Get().PlayMenuSound (eMenuSounds.ItemHighlight);
			}
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			int newP = GetNextActiveLocation();
			if(newP != -1)
			{
				m_locations[m_currentLocation].Select(false);
				m_currentLocation = newP;
				m_locations[m_currentLocation].Select(true);
				OnSelectLocation();	
				SoundManager.Get().PlayMenuSound (eMenuSounds.ItemHighlight);
			}			
		}
		else if(Input.GetKeyDown(KeyCode.Return))
		{
			// Requesting GamePrepare again re-runs OnEnter for the next player in the order; after
			// the last player the phase ends.
			if(m_playerOrder < game.m_initiative.Count - 1)
			{
				m_playerOrder++;
				game.RequestState ("GamePrepare");									
			}
			else
			{
				if(m_morning)
				{
					game.RequestState ("GameEvening");
				}
				else
				{
					game.RequestState ("GameDawn");					
				}
			}
			SoundManager.Get().PlayMenuSound (eMenuSounds.ItemSelect);
		}
		else if(Input.GetKeyDown("i"))
		{
			ChangeItem();
			SoundManager.Get().PlayMenuSound (eMenuSounds.ItemHighlight);
		}
		else if (Input.GetKeyDown("h"))
		{
			Heal ();
			SoundManager.Get().PlayMenuSound (eMenuSounds.ItemSelect);
		}
		else if (Input.GetKeyDown("e"))
		{
			Eat ();
			SoundManager.Get().PlayMenuSound (eMenuSounds.ItemSelect);
		}
	}

	/// <summary>
	/// Cycles the held item through -1, 0 and 1, skipping items another player holds. Holding -1
	/// with item 0 taken gives 1, and holding 1 wraps around to -1.
	/// </summary>
	private void ChangeItem()
	{
		int player = game.m_initiative[m_playerOrder];		
		int item = game.GetPlayerItem(player);		
		do{
			item++;
			if(item == 2)
			{
				item = -1;
				break;					
			}
			else
			{	
				int takenByPlayer = game.GetPlayerWhoHasItem(item);
				if(takenByPlayer == -1)
					break;
			}			
		}
		while(item != -1);
		
		game.SetPlayerItem(player, item);
		UpdateAvatarHeads();
		game.UpdateGlobalItems();	

		Debug.Log("takes item " + item);
	}	

	private void Heal()
	{
        Debug.Log("heal");    
        
		// TryToHeal acts on the Player directly; the heads and resource counts are then redrawn to
		// show any change, and Eat below works the same way.
		int player = game.m_initiative[m_playerOrder];
        GameController.Get().m_PlayersList[player].TryToHeal();

		UpdateAvatarHeads();
		game.UpdateGlobalResources();
	}
	
	private void Eat()
	{
        Debug.Log("eat");    
        
		int player = game.m_initiative[m_playerOrder];
        GameController.Get().m_PlayersList[player].TryToEat();
        
		UpdateAvatarHeads();
		game.UpdateGlobalResources();
	}
}
