/*
 * Holds one settings entry's name, description, flag and icon; the icon is loaded from gui/items,
 * and a log line is written when none is found.
 */
using UnityEngine;

public class settingsIcon
{
	public string			name;
	public string			desc;

	public Texture2D		tex;
	public settingsType		t;

	public string			text;
	
	public settingsIcon(string _n, string _d, string _t, settingsType _T)
	{
		name	= _n;
		desc	= _d;
		
		t		= _T;
		
		
		
		
		
		
		tex = Resources.Load("gui/items/" + _t, typeof(Texture2D)) as Texture2D;
		
		if (tex == null)
			Debug.Log("Cannot find tex!: " + _t);
		
		text = "";
	}
}
