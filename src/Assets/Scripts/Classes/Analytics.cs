using UnityEngine;

// The component on ___Analytics: _setup calls setup() once at boot; the game sends its hits through gua (QKanalytics)
// and switches it off and on from the settings (save.cs).
public class Analytics : MonoBehaviour {

	public static GoogleUniversalAnalytics gua;

	public void setup()
	{
		gua = GoogleUniversalAnalytics.Instance;

		// Analytics stays off unless the analytics bit is set in the saved settings flags.
		gua.analyticsDisabled = (saveData.data.settings.getSettingsType() & settingsType.analytics) <= 0;

		QKanalytics.analyticsInitialized = true;
	}
}
