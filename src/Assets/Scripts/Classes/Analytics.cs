using UnityEngine;

// The component on ___Analytics: _setup calls setup() once at boot; the game sends its hits through gua (QKanalytics)
// and switches it off and on from the settings (save.cs).
public class Analytics : MonoBehaviour {

	public static GoogleUniversalAnalytics gua;

	public void setup()
	{
		gua = GoogleUniversalAnalytics.Instance;

		// the settings bit that QKanalytics tests (4) and save.cs reads as disableAnalytics: set means analytics on
		gua.analyticsDisabled = (saveData.data.settings.getSettingsType() & settingsType.analytics) <= 0;

		QKanalytics.analyticsInitialized = true;
	}
}
