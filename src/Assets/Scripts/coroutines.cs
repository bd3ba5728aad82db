/*
 * Exposes the coroutines component on the __coroutines object through thisScript once setup runs.
 */
using UnityEngine;

public class coroutines : MonoBehaviour{
	
	public static coroutines thisScript;
	
	public coroutines(){
		
	}
	
	public static void setup(){
		thisScript = GameObject.Find("__coroutines").GetComponent<coroutines>();
	}
}
