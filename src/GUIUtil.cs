/*
 * Keeps a list of GUI objects, each added once, and on SwitchLanguage tells each registered
 * object, in the order it was added, that the language changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIUtil 
{
	private static GUIUtil instance;
	
	private List<GUIObject> guiObjects;
	
	/// <summary>
	/// Private so that the only instance comes from GetInstance.
	/// </summary>
	private GUIUtil()
	{
	}
	
	public static GUIUtil GetInstance()
	{
		if(instance == null)
		{
			instance = new GUIUtil();	
			instance.Init();
		}
	
		return instance;
	}
	
	private void Init()
	{
		guiObjects = new List<GUIObject>();
	}
	
	public void RegisterGUIObject(GUIObject guiObject)
	{
		if (!guiObjects.Contains(guiObject))
			guiObjects.Add(guiObject);
	}
	
	public void SwitchLanguage()
	{
		if (guiObjects != null && guiObjects.Count > 0)
		{
			foreach (GUIObject guiObject in guiObjects)
			{			
				guiObject.NotifyLanguageChanged();
			}
		}
	}
}
