using UnityEngine;

// Takes the SmartIAP plug-in's events and hands them to iaps. iaps.setup calls setup().
public class SmartIAPListener : MonoBehaviour {

	static bool registered = false;

	public void setup()
	{
		if (registered) {return;}
		registered = true;

		SmartIAP.OnRestoreFailed += restoreFailed;
	}

	static void restoreFailed(string err)
	{
		iaps.restoreFailed(err);
	}
}
