/*
 * Base for every game state; each state is a component on the same object as Game. Awake caches
 * the Game through OnCreate, and Game then drives OnEnter, OnUpdate and OnExit. ShowStory fills
 * the shared story panel and, unless told otherwise, starts a coroutine that waits for Return and
 * then calls HideStory. HideStory fires OnStoryClosed, where subclasses request the next state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameState : MonoBehaviour
{
	protected Game		game;
	
	protected	bool	m_active;
	/// <summary>
	/// Starts true, so a state that never showed a story still treats the panel as open until
	/// HideStory runs.
	/// </summary>
	protected   bool    m_inStory = true;
	
	public GameState()
	{

	}
	
	private void Awake()
	{
		OnCreate();
	}

	public virtual void OnCreate()
	{
		game = GetComponent<Game>();
	}

	public virtual void OnEnter ()
	{
		m_active = true;
	}
	
	public virtual void OnExit ()
	{
		m_active = false;
	}
	
	public virtual void OnUpdate ()
	{
	}

	public void ShowStory(string picture, string _text, bool pressed = false)
	{
		GameObject story = game.m_storyObject;
		story.SetActive(true);
		
		GameObject storyPicture = story.transform.FindChild("story_picture").gameObject;
		UnityEngine.UI.Image renderer = storyPicture.GetComponent<Image>();
		renderer.sprite = Resources.Load<Sprite>("Stories/" + picture);
		
		// With text, the picture sits at normal scale above it. With empty text, the picture is
		// centered and scaled up to fill the panel.
		if(_text != string.Empty)
		{
			renderer.rectTransform.anchoredPosition = new Vector2(16.0f, 250.0f);
			renderer.rectTransform.localScale = new Vector2(1.0f, 1.0f);				
		}
		else
		{
			renderer.rectTransform.anchoredPosition = new Vector2(000.0f, 000.0f);
			renderer.rectTransform.localScale = new Vector2(2.08f, 2.25f);							
		}

		GameObject storyText = story.transform.FindChild("story_text").gameObject;
		Text text = storyText.GetComponent<Text>();
		text.text = _text;
		
		m_inStory = true;
		
		// The coroutine is started by name, so the string must match the WaitForKey method.
		// pressed = true leaves closing the panel to the caller.
		if(pressed == false)
			StartCoroutine ("WaitForKey");
	}

	public void HideStory()
	{
		game.m_storyObject.SetActive(false);
		m_inStory = false;
		OnStoryClosed ();
	}
	
	public virtual void OnStoryClosed ()
	{
	}
	
	private IEnumerator WaitForKey()
	{
		while(true)
		{
			if(Input.GetKeyDown(KeyCode.Return))
				break;
			
			// Yielding waits one frame, so GetKeyDown sees each new frame's input.
			yield return 0;
		}
		
		HideStory();
	}
}
