/*
 * Hands a string to Debug.Log, which writes it through the host's logHandler or drops it.
 */
using UnityEngine;

public class QKdebug
{
	public static void forceLog(string str){
		Debug.Log(str);
	}
}
