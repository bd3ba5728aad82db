/*
 * Switches lights, shaders and enemy count between low and high graphics quality. setup reads the
 * saved settings bit into the shared lowQuality field, hides the vignette when low, then hands the
 * flag to setQuality.
 */
using UnityEngine;

public class quality{
	
	public static bool lowEndDevice;
	public static bool lowQuality = false;

	public static void setup(){
		QualitySettings.antiAliasing = 0;
		// Reset first so that a cleared saved flag brings back high quality.
		quality.lowQuality = false;
		// Masks out the lowQuality bit; any other settings bits do not affect the result.
		if((saveData.data.settings.getSettingsType() & settingsType.lowQuality) > 0)
		{
			quality.lowQuality = true;
		}
		GameObject.Find("_GUI_vignette").guiTexture.enabled = !quality.lowQuality;
		setQuality(quality.lowQuality);
	}

	public static void setQuality(bool _lowQuality){
		Shader qualityShader;
		if(_lowQuality){
			qualityShader = _setup.thisScript.lowQualityShader;
			GameObject.Find("light_point").light.enabled = false;
			GameObject.Find("light_shadow").light.enabled = false;
			GameObject.Find("wizard_light_point").light.enabled = false;
			_setup.thisScript.mainCharMat.color = Color.white;
			creeps.creepCount = 15;
		}else{
			qualityShader = _setup.thisScript.highQualityShader;
			GameObject.Find("light_point").light.enabled = true;
			GameObject.Find("light_shadow").light.enabled = true;
			GameObject.Find("wizard_light_point").light.enabled = true;
			// Unity scales all four channels, so this gives (0.5, 0.5, 0.5, 0.5), alpha included.
			_setup.thisScript.mainCharMat.color = Color.white*0.5f;
			creeps.creepCount = 75;
		}
		_setup.thisScript.mainCharMat.shader = qualityShader;
		_setup.thisScript.envMat.shader = qualityShader;
		_setup.thisScript.envMat_back.shader = qualityShader;
		_setup.thisScript.envMat_backGround.shader = qualityShader;
		_setup.thisScript.envMat_lava.shader = qualityShader;
	}
	
}
