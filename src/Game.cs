/*
 * Holds the shared game data and runs a state machine whose states are GameState components on the
 * same object. RequestState stores a component name, and the next Update swaps states by calling
 * OnExit and then OnEnter, so a state may request another one from inside OnEnter. Each player's
 * item and location live in m_playersInfo and the turn order lives in m_initiative; the setters
 * mirror these into GameController's Player objects. The other methods rotate and prune the turn
 * order and redraw the HUD from GameController's counts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public const int	PlayersCount 	= 4;

	/// <summary>
	/// Set by the constructor; states reach the game through it or through their own cached
	/// reference.
	/// </summary>
	public static Game			instance	= null;
	
	private	GameState			m_currentState 	= null;
	public	GameObject			m_storyObject	= null;
	
	public	PlayerInfo[]		m_playersInfo	= new PlayerInfo[PlayersCount];	
	/// <summary>
	/// Player indices in turn order. Dead players are removed, so Count can drop below
	/// PlayersCount, and an empty list means the game is lost.
	/// </summary>
	public	List<int>			m_initiative	= new List<int>(PlayersCount);
	public 	int					m_surviveDays;

	private string 				m_requestedStateName = string.Empty;

	public	int					m_minSurviveDays = 8;
	public	int					m_maxSurviveDays = 20;

	private Game()
	{
		instance = this;
	}
	
	private void Awake()
	{
		Utils.SetupOrtographicCamera(16f, 9f);
		Debug.Log(Camera.main.orthographicSize);
		Debug.Log(Camera.main.aspect);
		
		m_storyObject = GameObject.Find("story");
		m_storyObject.SetActive(false);
	
		RequestState("GameStart");
	}
	
	private void Update()
	{
		HandleState();
		
		if(m_currentState)
			m_currentState.OnUpdate();
	}

	private void HandleState()
	{
		if(m_requestedStateName != string.Empty)
		{
			if(m_currentState)
				m_currentState.OnExit();
			
			// The requested name must match a GameState component on this object. Requesting the
			// current state again re-runs OnExit and OnEnter on the same component.
			m_currentState = (GameState)GetComponent(m_requestedStateName);
			// Cleared before OnEnter, so a request made inside OnEnter survives until the next
			// frame instead of being wiped.
			m_requestedStateName = string.Empty;
			m_currentState.OnEnter();
		}
	}

	public void RequestState(string name)
	{
		m_requestedStateName = name;
	}

	public void ResetOnStart()
	{
		m_surviveDays = 0;	
	}
	
	public void ResetPlayersOnGameStart()
	{
		List<int> initiatives = new List<int>();	
		for (int i = 0; i < PlayersCount; i++)
		{
			initiatives.Add(i);
		}
		
		
		m_initiative.Clear();
		
		for (int i = 0; i < PlayersCount; i++)
		{
			// Every player starts with no item and at location 2.
			m_playersInfo[i].m_item = -1;
			m_playersInfo[i].m_location = 2;

			// Picks an index in 0..Count-1, each equally likely.
			int	r = Random.Range(0, initiatives.Count);
			// Draws without replacement. From the pool [0,1,2,3] with r = 2, player 2 goes first
			// and the pool becomes [0,1,3], so the result is a random permutation.
			m_initiative.Add(initiatives[r]);
			Debug.Log("$" + i + " r=" + r + " ir=" + m_initiative[i]);			
			initiatives.RemoveAt(r);
			
			GameController.Get().m_PlayersList[i].ResetPlayer();
		}
		
		GameController.Get().InitLoot();
		GameController.Get().ResetLocations();
		Debug.Log(string.Empty);
	}

	public List<int>	GetPlayersAtLocation(int location)
	{
		List<int> players = new List<int>();
		for (int i = 0; i < PlayersCount; i++)
		{
			if(m_playersInfo[i].m_location == location)
				players.Add(i);
		}
		
		return players;
	}
	
	public int   GetPlayerItem(int player)
	{
		return m_playersInfo[player].m_item;
	}
    
    /// <summary>
    /// Condition indexes 0, 1 and 2 map to bitten, frostbite and hunger, matching the condition1 to
    /// condition3 icons; any other index gives false.
    /// </summary>
    public bool  HasPlayerCondition(int player, int condition)
    {
        if(condition == 0)
            return GameController.Get().m_PlayersList[player].HasAffliction(eAfflictions.Bitten) != 0;
        if(condition == 1)
            return GameController.Get().m_PlayersList[player].HasAffliction(eAfflictions.Frostbites) != 0;
        if(condition == 2)
            return GameController.Get().m_PlayersList[player].HasAffliction(eAfflictions.Hunger) != 0;
        return false;
    }
	
	public int   GetPlayerLocation(int player)
	{
		return m_playersInfo[player].m_location;
	}
	
	/// <summary>
	/// The player holds only the item given: what was held before is cleared. Item -1 means no
	/// item.
	/// </summary>
	public void	 SetPlayerItem(int player, int item)
	{
		m_playersInfo[player].m_item = item;
		GameController.Get().m_PlayersList[player].RemoveAllItems();
		if(item != -1)
            GameController.Get().m_PlayersList[player].AddItem((eItem)item, 1);
	}
	
	/// <summary>
	/// Locations 0 to 4 map straight to a location type. Location 5 and above puts the player in
	/// camp with night action location - 5, so 7 gives night action 2. -1 only clears the stored
	/// index and leaves the Player as it was.
	/// </summary>
	public void	SetPlayerLocation(int player, int location)
	{
		m_playersInfo[player].m_location = location;
		if(location != -1)
		{
			if(location < 5)
			{
				GameController.Get().m_PlayersList[player].SetLocation((eLocationType)location);
			}
			else
			{
				GameController.Get().m_PlayersList[player].SetLocation(eLocationType.Camp);
				GameController.Get().m_PlayersList[player].SetNightAction((ePlayerNightActions)(location - 5));
			}
		}
	}
	
	/// <summary>
	/// Returns the first player index holding the item, or -1 when nobody holds it.
	/// </summary>
	public int	GetPlayerWhoHasItem(int item)
	{
		for (int i = 0; i < PlayersCount; i++)
		{
			if(m_playersInfo[i].m_item == item)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns the player's position in the turn order, or -1 once the player has been removed from
	/// it.
	/// </summary>
	public int	GetPlayerInitiative(int player)
	{
		for (int i = 0; i < m_initiative.Count; i++)
		{
			if(m_initiative[i] == player)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Rotates the order left by one, so [2,0,3,1] becomes [0,3,1,2] and the lead moves on each
	/// time this runs.
	/// </summary>
	public void ShiftInitiatives()
	{
		if(m_initiative.Count == 0)
			return;
		
		int lastInitiative = m_initiative[0];
		for (int i = 0; i < m_initiative.Count - 1; i++)
		{
			m_initiative[i] = m_initiative[i+1];
		}
		m_initiative[m_initiative.Count - 1] = lastInitiative;		
	}
	
	public bool	HasFailed()
	{
		return m_initiative.Count == 0;
	}
	
	public void UpdateDeadInitiatives()
	{
		// The i-- after RemoveAt makes the loop recheck the index the next player slid into, so
		// two dead players in a row are both removed.
		for (int i = 0; i < m_initiative.Count; i++)
		{
			int player = m_initiative[i];
			if(GameController.Get().m_PlayersList[player].IsDead())
			{
				m_initiative.RemoveAt(i);
				i--;
			}
		}
	}
	
	public	void	UpdateGlobalItems()
	{
		// Items 0 and 1 map to the global_item1 and global_item2 icons, which are greyed while any
		// player holds them.
		for (int i = 0; i < 2; i++)
		{
			bool taken = GetPlayerWhoHasItem(i) != -1;
			UI.SetElementDisabled(GameObject.Find("global_item" + (i+1)).transform, taken);
		}
	}
	
	public	void	UpdateGlobalResources()
	{
		// Slots 1 to 4 show medicine, food, wood and rifle bullets. An icon greys at zero and its
		// label shows the count.
		for (int i = 0; i < 4; i++)
		{
			int count = 0;
			if(i == 0)
				count = GameController.Get().GetItemsCount(eItem.Medicine);
			else if(i == 1)
				count = GameController.Get().GetItemsCount(eItem.Food);
			else if(i == 2)
				count = GameController.Get().GetItemsCount(eItem.Wood);
			else if(i == 3)
				count = GameController.Get().GetItemsCount(eItem.RifleBullets);
            
            GameObject	go = GameObject.Find("global_resource" + (i+1));
            if(go != null)
            {
                bool taken = count == 0;
                UI.SetElementDisabled(GameObject.Find("global_resource" + (i+1)).transform, taken);
            }
	
            Text 	text = GameObject.Find("global_resource_count" + (i+1)).GetComponent<Text>();
            text.text = "" + count; 
            
		}
	}
	
	public	void	UpdateDayInfo()
	{
		eWeather weather = GameController.Get().GetWeather();
		string	w;
		if(weather == eWeather.Fog)
		{
			w = "foggy";
		}
		else if(weather == eWeather.Snow)
		{
			w = "snowing";
		}
		else
		{
			w = "clear sky";
		}

		// Reads the player whose turn GamePrepare is on. OnSelectLocation sets that player's
		// location just before calling here, and the location indexes the eight action strings, so
		// location 5 reads "stays on guard".
		int actual = m_initiative[GamePrepare.m_playerOrder];
		string name = GameController.Get().m_PlayersList[actual].GetPlayerName();
		string[] actions = {
			" goes after wood",
			" goes hunting",
			" builds defences",						
			" stays in the camp",
			" searchs the wreck",						
			" stays on guard",
			" stays in the camp",
			" hides in the wreck"			
		};
		Text 	text = GameObject.Find("hud_day").GetComponent<Text>();
		// The day shown is m_surviveDays + 1, so the first day reads DAY 1.
		text.text = (GamePrepare.m_morning ? "DAY " : "NIGHT ") + (m_surviveDays + 1) + " - " + w + "\nthe " + name.ToLower() + actions[m_playersInfo[actual].m_location];
		text.color = GamePrepare.m_morning ? Color.black : Color.white;
	}

	public void UpdateUI()
	{
		UpdateGlobalItems();	
		UpdateGlobalResources();
		// Needs a GamePrepare component on this object to place the heads.
		GetComponent<GamePrepare>().UpdateAvatarHeads();
	}
}
