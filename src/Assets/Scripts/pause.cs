using UnityEngine;

// whether the game is paused, so that closing the quit dialog leaves time stopped
public class pause
{
	public static bool paused = false;
	
	public static void setup(){
		paused = false;
	}
}
