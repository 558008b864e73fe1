/*
 * Plain row of screen data: id, name, previous and linked entries.
 */
using UnityEngine;

public class ScreenTreeCsv {
	public int		screenId;
	
	public string	screenName;
	
	public string	preScreen;
	
	public string	preObjPath;

	public string	lindedScreens;
	
	public string	lindedObjPath;
}
