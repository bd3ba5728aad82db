// Quest Keeper's start, the player: stands in for the phone's touch screen, its keys and its display.
// Commands, one a line: wait <seconds>, swipe up|down|left|right, tap <object name>, key <KeyCode name>.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class commands{

	// Runs one command line (blank lines and # comments do nothing); false when the line is not a command.
	public static bool run(string line){
		string[] w=line.Trim().Split(new char[]{' ','\t'},2,StringSplitOptions.RemoveEmptyEntries);
		if(w.Length==0 || w[0].StartsWith("#")) return true;
		string arg=w.Length>1?w[1].Trim():"";
		float seconds;
		if(w[0]=="wait" && float.TryParse(arg,NumberStyles.Float,CultureInfo.InvariantCulture,out seconds)){
			Engine.Run(seconds);
			return true;
		}
		if(w[0]=="swipe") return swipe(arg);
		if(w[0]=="tap") return tap(arg);
		if(w[0]=="key") return key(arg);
		return false;
	}

	// A finger pressed at the screen centre, moved by a fifth of the screen width (up is +y), lifted.
	public static bool swipe(string dir){
		Vector3 d;
		if(dir=="up") d=Vector3.up;
		else if(dir=="down") d=Vector3.down;
		else if(dir=="left") d=Vector3.left;
		else if(dir=="right") d=Vector3.right;
		else return false;
		Vector3 p=new Vector3(Screen.width/2f,Screen.height/2f,0f);
		Input.SetMouse(true,p);
		frames(1);
		for(int i=0;i<5;i++){
			p+=d*(Screen.width*0.2f/5f);
			Input.SetMouse(true,p);
			frames(1);
		}
		Input.SetMouse(false,p);
		frames(5);
		return true;
	}

	// A finger pressed and lifted at the centre of what a tap on that object reaches.
	public static bool tap(string name){
		GUITexture t=target(name);
		if(t==null) return false;
		Rect r=t.GetScreenRect();
		Vector3 p=new Vector3(r.x+r.width/2f,r.y+r.height/2f,0f);
		Input.SetMouse(true,p);
		frames(2);
		Input.SetMouse(false,p);
		frames(5);
		return true;
	}

	// A key pressed and released (e.g. Escape, LeftArrow).
	public static bool key(string name){
		KeyCode k;
		if(!Enum.TryParse(name,true,out k)) return false;
		Input.SetKey(k,true);
		frames(2);
		Input.SetKey(k,false);
		frames(5);
		return true;
	}

	// What the screen shows: each enabled GUIText of an active object, "name: text", by name (new lines as \n).
	public static string screen(){
		List<string> lines=new List<string>();
		foreach(UnityEngine.Object o in Resources.FindObjectsOfTypeAll(typeof(GUIText))){
			GUIText t=(GUIText)o;
			if(t.enabled && t.gameObject.activeInHierarchy && t.text!=""){
				lines.Add(t.name+": "+t.text.Replace("\n","\\n"));
			}
		}
		lines.Sort(string.CompareOrdinal);
		return string.Join("\n",lines);
	}

	// The element the scripts test for a hit on that on-screen object: its hitBox child, its _box child, or itself.
	static GUITexture target(string name){
		foreach(UnityEngine.Object o in Resources.FindObjectsOfTypeAll(typeof(GameObject))){
			GameObject go=(GameObject)o;
			if(go.name!=name || !go.activeInHierarchy) continue;
			foreach(Transform c in go.transform) if(c.name=="hitBox") return c.guiTexture;
			foreach(Transform c in go.transform) if(c.name.EndsWith("_box")) return c.guiTexture;
			return go.guiTexture;
		}
		return null;
	}

	static void frames(int n){
		for(int i=0;i<n;i++) Engine.Frame();
	}
}
