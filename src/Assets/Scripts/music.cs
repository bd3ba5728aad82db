/*
 * Keeps the looping sound_music theme playing only once startMainTheme is called and while the
 * music setting is on.
 */
using UnityEngine;

public class music
{
	public static AudioSource mainTheme;
	public static bool themeStarted = false;
	
	public static void setup(){
		mainTheme = GameObject.Find("sound_music").GetComponent<AudioSource>();
		mainTheme.loop = true;
		mainTheme.Stop();
		themeStarted = false;
	}
	
	public static void startMainTheme(){
		themeStarted = true;
		update();
	}
	
	public static void update(){
		bool musicOn = themeStarted && (saveData.data.settings.getSettingsType() & settingsType.music) > 0;
		// Checking isPlaying stops repeated update calls from restarting the theme.
		if(musicOn && !mainTheme.isPlaying){
			mainTheme.Play();
		}else if(!musicOn && mainTheme.isPlaying){
			mainTheme.Stop();
		}
	}
}
