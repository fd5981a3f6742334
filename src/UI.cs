/*
 * Static helpers that change how scene elements look, given their Transform. SetElementActive
 * toggles the whole GameObject. The visible, selected and disabled helpers work on the element's
 * MeshRenderer, which the element must have.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UI : MonoBehaviour
{
	public UI ()
	{
	}
	
	public static void SetElementActive(Transform element, bool _active)
	  {
			element.gameObject.SetActive(_active);
	  }
		
	public static void SetElementMaterial(Transform element, string material)
	  {
	  }
		
	public static void SetElementVisible(Transform element, bool _visible)
	  {
			element.gameObject.GetComponent<MeshRenderer>().enabled = _visible;
	  }
		  
	public static void SetElementSelected(Transform element, bool _selected)
	  {
			// A selected element is tinted cyan and scaled to 1.2; deselecting restores white and
			// scale 1.
			element.gameObject.GetComponent<MeshRenderer>().material.color = _selected ? Color.cyan : Color.white;

			float selectedScale = _selected ? 1.2f : 1.0f;
			element.localScale = new Vector3(selectedScale, selectedScale, selectedScale);
	  }
		
	public static void SetElementDisabled(Transform element, bool _disabled)
	  {
		element.gameObject.GetComponent<MeshRenderer>().material.color = _disabled ? Color.gray : Color.white;

		// Scale is reset to 1 whether disabled or not, which also undoes a selection scale.
		float selectedScale = 1.0f;
		element.localScale = new Vector3(selectedScale, selectedScale, selectedScale);
	}
}
