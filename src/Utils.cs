/*
 * Static scene helpers: vector comparison, an assert that logs, child lookups filtered by tag and
 * name, recursive layer changes and a letterboxed orthographic camera setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utils : MonoBehaviour
{
	public Utils ()
	{
	}

	/// <summary>
	/// eps is compared with the squared distance, so the default 0.01 accepts points less than 0.1
	/// apart; (0,0) and (0.05,0.05) give 0.005 and match.
	/// </summary>
	public static bool AlmostEqual( Vector2 a, Vector2 b, float eps = 0.01f )
	{
		return  ( a - b ).sqrMagnitude < eps;
	}

	/// <summary>
	/// Logs an error when the condition fails and carries on; nothing is thrown.
	/// </summary>
	public static void Assert( bool condition, string error = "" )
	{
		if (!condition)
			Debug.LogError (error);
	}

	/// <summary>
	/// Looks only at direct children. An empty tag or name matches anything, and names compare
	/// case-insensitively.
	/// </summary>
	public static List<Transform> 	GetChildrenList(Transform _transform, string _tag = "", string _name = "")
	{
		List<Transform> list = new List<Transform>();
		
		foreach (Transform trans in _transform)
		{
			bool isValid = true;
			isValid &= _tag == string.Empty || trans.gameObject.tag == _tag;
			isValid &= _name == string.Empty || string.Compare(trans.gameObject.name, _name, true) == 0;
			
			if(isValid)
			{
				list.Add(trans);
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Includes inactive children only when enabledOnly is false, and excludes the root itself.
	/// </summary>
	public static List<Transform> 	GetAllChildrenList(Transform _transform, string _tag = "", string _name = "", bool enabledOnly = true)
	{
		List<Transform> list = new List<Transform>();
		
		Transform[] all = _transform.gameObject.GetComponentsInChildren<Transform>(!enabledOnly);
		
		if(all != null)
		{
			foreach (Transform child in all)
			{
				if(child != null && child != _transform)
				{
					bool isValid = true;
					isValid &= _tag == string.Empty || child.gameObject.tag == _tag;
					isValid &= _name == string.Empty || string.Compare(child.gameObject.name, _name, true) == 0;
				
					if(isValid)
					{
						list.Add(child);
					}
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Includes inactive descendants and the root itself, so the whole hierarchy moves to the
	/// layer.
	/// </summary>
	public static void MoveToLayer(Transform _transform, int _layer)
	{
		List<Transform> all = GetAllChildrenList(_transform, "", "", false);
		all.Add (_transform);

		foreach (Transform child in all)
		{
			child.gameObject.layer = _layer;
		}
	}
	/// <summary>
	/// Fits a width by height view to the screen width and centers it vertically. On a 1920x1200
	/// screen with 16 by 9, the view is 1920 / 16 * 9 = 1080 pixels high and offset by 600 - 540 =
	/// 60 pixels. The orthographic size is half the height, 4.5 world units.
	/// </summary>
	public static void SetupOrtographicCamera(float originalWidth, float originalHeight)
	{
	   
		 float screenWidth = Screen.width;
		 float viewWidth = (screenWidth / originalWidth) * originalHeight;
	     float displaceToCenter = (Screen.height * 0.5f) - (viewWidth * 0.5f);
			
		Camera.main.orthographic 		= true;
		Camera.main.orthographicSize 	= originalHeight * 0.5f;
		Camera.main.aspect 				= originalWidth / originalHeight;
		Camera.main.pixelRect 			= new Rect(0, displaceToCenter, screenWidth, viewWidth);

		Debug.Log(Camera.main.pixelRect);
	}
}
