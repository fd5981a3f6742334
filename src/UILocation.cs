/*
 * A location tile with a plain "picture" child and a selected "picture_s" child. Select shows one
 * or the other and Disable greys only the plain one. GamePrepare reads m_nocturne and m_singular
 * and assigns m_id.
 */
using UnityEngine;

public class UILocation : MonoBehaviour
{
	[HideInInspector]
	public int  m_id;
	public bool m_selected;
	public bool m_nocturne;
	public bool m_singular;
	public bool	m_enabled = true;
					
	void Awake()
	{
	}
	
	public void Reset()
	{
		Select(false);
	}
		
	public void Select(bool _selected)
	{
		UI.SetElementVisible(transform.FindChild("picture")  , !_selected);
		UI.SetElementVisible(transform.FindChild("picture_s"), _selected);
		UI.SetElementSelected(transform.FindChild("picture_s"), _selected);
	}
		
	public void Disable(bool _disabled)
	{
		UI.SetElementDisabled(transform.FindChild("picture")  , _disabled);
	}
}
