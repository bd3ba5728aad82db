// Settings menu, quit dialog, sound and music, analytics, leaderboards, and the finger input (input.cs).
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a scene with game.startAfterTutorial, drives it by scripted commands or raw
/// finger frames, then checks game state and that Engine.errors stayed empty.
/// </summary>
public class settingsJobsTests : IDisposable{

	List<string> log=new List<string>();

	/// <summary>
	/// Clearing lastOpenedURL keeps an earlier test's opened URL out of this one. Routing Debug
	/// output into log lets tests search for logged lines, such as analytics hits or an opened URL.
	/// </summary>
	public settingsJobsTests(){ Application.lastOpenedURL=null; Debug.logHandler=log.Add; }
	public void Dispose(){ Debug.logHandler=null; }


	// the menu as the button opens it, showing the setting last looked at
	static string openAt(settingsType t){
		// lastSetting is set before initMenu so the menu opens on that entry. The returned string
		// is the screen after one second.
		settingsMenu.lastSetting=t;
		settingsMenu.initMenu();
		return game.play("wait 1");
	}

	// the finger down at a place, moved by steps, then held still; lifted unless told not to
	static void finger(Vector3 at,Vector3 by,int steps,bool lift=true){
		// The finger goes down at 'at' for one frame, then moves in equal parts to at+by. For
		// example, by (-96,0,0) over 10 steps moves 9.6 px a frame. With steps 0 the loop is
		// skipped, so it is a tap in place.
		Input.SetMouse(true,at);
		Engine.Frame();
		for(int i=1;i<=steps;i++){ Input.SetMouse(true,at+by*i/steps); Engine.Frame(); }
		// Twenty still frames come before the lift, so the input reads the finger as resting.
		for(int i=0;i<20;i++) Engine.Frame();
		// With lift false the finger stays down into later calls, which the held-Restart test
		// relies on.
		if(lift){ Input.SetMouse(false,at+by); Engine.Run(0.5f); }
	}

	static Vector3 centre{ get{ return new Vector3(Screen.width/2f,Screen.height/2f,0f); } }
	static Vector3 playerPos{ get{ return player.controller.trans.position; } }

	/// <summary>
	/// Kills the player directly, with no obstacle, by setting a death type and the trip state. It
	/// then waits two seconds for the death screen.
	/// </summary>
	static void die(){
		player.deathType=messageType.dead_spikes;
		player.state=playerState.trip;
		game.play("wait 2");
	}

	/// <summary>
	/// A setting counts as on when its bit is set in the saved settings mask.
	/// </summary>
	static bool on(settingsType t){ return (saveData.data.settings.getSettingsType() & t) > 0; }

	// what each setting rules, as the game reads it
	static string effects(){
		// Each part is "name: value", so a theory row can match one fragment with Contains before
		// and after a tap.
		return "sound muted: "+sound.muted+", tap: "+on(settingsType.fingerTap)+", drag: "+on(settingsType.fingerDrag)+
			", swipe: "+settingsMenu.swipeSensitivity()+", portrait: "+Screen.autorotateToPortrait+", low quality: "+quality.lowQuality+
			", fps: "+Application.targetFrameRate+", analytics off: "+Analytics.gua.analyticsDisabled;
	}

	[Fact]
	public void settingsMenuOpensOnItsButtonAndKeepsATappedSetting(){
		// The folder is kept so game.start(folder) can reload the same save and show what was
		// stored.
		string folder=game.startAfterTutorial();
		// down to the scroll (its quest menu opens: closed with X), then right onto the button at (5,1)
		Assert.Contains("No popup ads", game.play("swipe down", "wait 1.5", "tap _GUI_items_X", "wait 1", "swipe right", "wait 2"));
		Assert.Equal(new int[]{5, 1}, new int[]{player.currentI, player.currentJ});
		// A 96 px drag to the left at the list's height moves the list from the no-ads entry onto
		// Music.
		finger(new Vector3(480f, 600f, 0f), new Vector3(-96f, 0f, 0f), 10);	// the list one slot on
		Assert.Contains("_GUI_items_name: Music", commands.screen());
		// Tapping the description switches music off. After the reload it is still off, while
		// sound stays on.
		Assert.Contains("_GUI_items_desc: °", game.play("tap _GUI_items_desc", "wait 1"));
		Assert.False(on(settingsType.music));
		game.play("tap _GUI_items_X", "wait 2");
		Assert.Equal(menuState.none, settingsMenu.state);
		Assert.Empty(Engine.errors);

		game.start(folder);
		Assert.False(on(settingsType.music));
		Assert.True(on(settingsType.sound));
	}

	/// <summary>
	/// Each row gives the setting, its effect fragment before the tap, and the fragment after it.
	/// The check after game.start(folder) proves the change was saved, not just applied.
	/// </summary>
	[Theory]
	[InlineData(settingsType.sound, "sound muted: False", "sound muted: True")]
	[InlineData(settingsType.fingerTap, "tap: False", "tap: True")]
	[InlineData(settingsType.fingerSensitivity, "swipe: 16", "swipe: 24")]
	[InlineData(settingsType.fingerDrag, "drag: False", "drag: True")]
	[InlineData(settingsType.screenOrientation, "portrait: True", "portrait: False")]
	[InlineData(settingsType.lowQuality, "low quality: False", "low quality: True")]
	[InlineData(settingsType.battery, "fps: 60", "fps: 30")]
	[InlineData(settingsType.analytics, "analytics off: False", "analytics off: True")]
	public void aTappedSettingChangesWhatItRulesAndIsKept(settingsType t, string before, string after){
		string folder=game.startAfterTutorial();
		openAt(t);
		Assert.Contains(before, effects());
		game.play("tap _GUI_items_desc", "wait 1");
		Assert.Contains(after, effects());
		Assert.Empty(Engine.errors);
		game.start(folder);
		Assert.Contains(after, effects());
	}

	/// <summary>
	/// Rows for entries that are not switches: the tap to make (empty for the credits, which only
	/// need showing), the text expected, and a closing tap. Afterwards the settings mask must be
	/// unchanged and no purchase left locked.
	/// </summary>
	[Theory]
	[InlineData(settingsType.rate, "tap _GUI_items_button1", "Application.OpenURL: https://play.google.com/store/apps/details?id=com.quanolix.questkeeper", "")]
	[InlineData(settingsType.copyright, "", "Special thanks to:", "")]
	[InlineData(settingsType.noAds, "tap _GUI_items_desc", "Purchase failed", "tap _GUI_items_button3")]
	public void theItemsThatAreNoSwitchRateShowTheCreditsOrSellNoAdsForPayOnly(settingsType t, string tap, string shows, string ok){
		game.startAfterTutorial();
		settingsType before=saveData.data.settings.getSettingsType();
		openAt(t);
		// The log is appended because the rate row's expected text is a logged line rather than
		// screen text.
		string shown=game.play(tap, "wait 11")+string.Join("\n", log);
		Assert.Contains(shows, shown);
		game.play(ok, "wait 1");
		Assert.Equal(before, saveData.data.settings.getSettingsType());
		Assert.False(iaps.purchaseInProgress || player.purchaseLock);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void escapeAsksToQuitNoPlaysOnYesQuits(){
		// Escape opens the quit dialog with time paused. button2 closes it, restoring time and
		// volume, and a swipe must still move the player. Escape then button1 requests the quit.
		game.startAfterTutorial();
		Assert.Contains("Exit game?", game.play("key Escape", "wait 1"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("Exit game?", game.play("tap _GUI_items_button2", "wait 1"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Application.quitRequested);
		Vector3 p=playerPos;
		game.play("swipe up", "wait 0.5");
		Assert.True(playerPos.z < p.z);

		game.play("key Escape", "wait 1", "tap _GUI_items_button1", "wait 1");
		Assert.True(Application.quitRequested);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void soundAndMusicFollowTheirSettings(){
		string folder=game.startAfterTutorial();
		Assert.True(music.mainTheme.isPlaying);
		Assert.False(sound.allSources[0].mute);
		// setSettings toggles a flag: one call here turns music and sound off, and the same calls
		// after the reload turn them back on. The half-second waits let the game apply the change.
		saveData.data.setSettings(settingsType.music);
		saveData.data.setSettings(settingsType.sound);
		game.play("wait 0.5");
		Assert.False(music.mainTheme.isPlaying);
		Assert.True(sound.allSources.TrueForAll(s => s.mute));

		game.start(folder);
		Assert.False(music.mainTheme.isPlaying);
		saveData.data.setSettings(settingsType.music);
		saveData.data.setSettings(settingsType.sound);
		game.play("wait 0.5");
		Assert.True(music.mainTheme.isPlaying);
		Assert.False(sound.allSources.Exists(s => s.mute));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void analyticsHitsAreSentOnlyWhileTheSettingAllows(){
		string folder=game.startAfterTutorial();
		log.Clear();
		game.start(folder);
		// The log is cleared before the second start, so the one counted hit comes from that
		// start.
		Func<int> hits=() => log.FindAll(l => l.StartsWith("analytics hit: Game/scroll_endless/Restart")).Count;
		Assert.Equal(1, hits());
		die();
		// This queued hit is not sent after analytics is switched off: the queue empties but the
		// count stays at 1. Once analytics is switched back on, the next restart after the wait
		// sends a second hit.
		game.play("tap _GUI_items_button1", "wait 2");	// a restart within the interval: the hit waits
		Assert.Equal(1, hits());
		Assert.Single(QKanalytics.queuedHits);

		saveData.data.setSettings(settingsType.analytics);
		game.play("wait 31");
		die();
		game.play("tap _GUI_items_button1", "wait 2");
		Assert.Equal(1, hits());
		Assert.Empty(QKanalytics.queuedHits);

		saveData.data.setSettings(settingsType.analytics);
		game.play("wait 31");
		die();
		game.play("tap _GUI_items_button1", "wait 2");
		Assert.Equal(2, hits());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void deathScreenOffersRestartWithoutScoreboards(){
		game.startAfterTutorial();
		die();
		string shown=commands.screen();
		Assert.Contains("Restart!", shown);
		Assert.DoesNotContain("Scoreboards", shown);
		Assert.False(wizardMessages.button2.guiTexture.enabled);
		// button2 is hidden, so tapping it leaves the death screen showing Restart.
		game.play("tap _GUI_items_button2", "wait 1");
		Assert.Equal(deathScreenState.show_restartButton, death.state);
		game.play("tap _GUI_items_button1", "wait 3");
		Assert.Equal(gameState.play, _setup.state);
		Assert.Equal(playerState.none, player.state);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData("up", 0, -1)]
	[InlineData("down", 0, 1)]
	[InlineData("left", 1, 0)]
	[InlineData("right", -1, 0)]
	public void aSwipeMovesThePlayerThatWay(string dir, int x, int z){
		game.startAfterTutorial();
		Vector3 p=playerPos;
		game.play("swipe "+dir, "wait 0.3");
		Vector3 d=playerPos-p;
		// Each axis is reduced to its sign, with drift under 0.05 counted as 0. For example, a
		// left swipe moving x by +1 and z by 0.01 gives {1,0}.
		Assert.Equal(new float[]{x, z}, new float[]{Mathf.Abs(d.x) > 0.05f ? Mathf.Sign(d.x) : 0, Mathf.Abs(d.z) > 0.05f ? Mathf.Sign(d.z) : 0});
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void aMoveUnderTheSwipeSensitivityDoesNothing(){
		game.startAfterTutorial();
		// Sensitivity level 2 is applied through setSensitivity before its swipe threshold is
		// read. A drag of 0.9 of the threshold does nothing, and 1.1 of it moves the player toward
		// -z.
		saveData.data.sensitivity=2;
		settingsMenu.setSensitivity();
		float s=settingsMenu.swipeSensitivity();
		Vector3 p=playerPos;
		finger(centre, new Vector3(0f, s*0.9f, 0f), 5);
		Assert.Equal(p, playerPos);
		Assert.Equal(playerState.none, player.state);
		finger(centre, new Vector3(0f, s*1.1f, 0f), 5);
		Assert.True(playerPos.z < p.z);
	}

	[Fact]
	public void aTapMovesForwardOnlyWithTapToMoveOn(){
		game.startAfterTutorial();
		Vector3 p=playerPos;
		// Tap-to-move starts off, so the first tap does nothing. After the toggle, a tap moves
		// forward with x unchanged to three decimals.
		finger(centre, Vector3.zero, 0);
		Assert.Equal(p, playerPos);
		saveData.data.setSettings(settingsType.fingerTap);
		finger(centre, Vector3.zero, 0);
		Assert.True(playerPos.z < p.z);
		Assert.Equal(p.x, playerPos.x, 3);
	}

	[Fact]
	public void aFingerFromBeforePlayRestartsIsIgnoredUntilLifted(){
		game.startAfterTutorial();
		saveData.data.setSettings(settingsType.fingerTap);
		Vector3 p=playerPos;
		die();
		// Restart puts the player back at p, so p also shows that the Restart tap caused no move.
		game.play("tap _GUI_items_button1", "wait 3");	// the tap on Restart! is no tap forward
		Assert.Equal(gameState.play, _setup.state);
		Assert.Equal(p, playerPos);

		die();
		Rect r=wizardMessages.button1.hitBox.guiTexture.GetScreenRect();
		// Restart is held down through the restart: input stays locked, then the same finger drags
		// a fifth of the screen width and lifts. That drag moves nothing, the lift clears the
		// lock, and a new swipe moves again.
		finger(new Vector3(r.center.x, r.center.y, 0f), Vector3.zero, 0, false);	// Restart! pressed and held
		Engine.Run(3);
		Assert.True(input.inputLocked);
		finger(new Vector3(r.center.x, r.center.y, 0f), new Vector3(0f, Screen.width*0.2f, 0f), 5);
		Assert.Equal(p, playerPos);
		Assert.False(input.inputLocked);
		game.play("swipe up", "wait 0.5");
		Assert.True(playerPos.z < p.z);
		Assert.Empty(Engine.errors);
	}
}
