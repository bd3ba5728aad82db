/*
 * Returns the first GameObject with exactly the given name among all loaded objects of a type, or
 * null.
 */
using UnityEngine;

public class find{
	
	public find(){ }
	
	public static GameObject obj(string name, System.Type type){
		
		Object[] all = Resources.FindObjectsOfTypeAll(type);
			
        foreach (Object o in all) {
			if (o is GameObject && o.name == name) {
				return (GameObject)o;
			}
		}

		return null;
	}
}
