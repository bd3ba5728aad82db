/*
 * Base class for the serializable value wrappers, holding byte buffers, hash fields and a shared
 * static key.
 */
using UnityEngine;

[System.Serializable]
public class dataVal
{
	public byte[] srcBytes;
	public byte[] destBytes;
	public static int intK;
	public string hash;
	public int intHash;
	
	public static void setup()
	{
		intK = 33256;
		
		// Sums the character codes of the device identifier, so "AB" would give 65+66 = 131.
		int tempK = 0;
		string unique = SystemInfo.deviceUniqueIdentifier;
		for(int i = 0; i < unique.Length; i++)
		{
			tempK += (int)unique[i];
		}
		intK = tempK;
	}
	
	public System.Text.StringBuilder s = new System.Text.StringBuilder();
	public string k = "YOUR_KEY_HERE";
}
