// The core jobs from the start: boot, the first-run tutorial, a run, save and load, resolution and quality.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game afresh with game.start or game.startAfterTutorial, which put the
/// scripts' static fields back and rebuild the scene, so only the save folders passed between
/// starts carry anything over; each test ends by asserting that the engine logged no errors.
/// </summary>
public class coreJobsTests{

	// the tutorial's walk from tile 3 to the wizard, after the first start's 2 s (play.txt without its first wait)
	static string[] tutorialWalk={
		"swipe left","wait 1","swipe up","wait 2","swipe right","wait 2","swipe up","wait 2",
		"swipe left","wait 0.8","swipe up","wait 1","swipe right","wait 0.2","swipe up","wait 2",
		"swipe left","wait 1","swipe up","wait 1.5","swipe right","wait 0.5","swipe up","wait 1.5",
		"swipe left","wait 0.5","swipe up","wait 1.5","swipe left","wait 0.5","swipe up","wait 2",
		"swipe right","wait 1.1","swipe up","wait 2"};

	/// <summary>
	/// Turns the obstacle grid of the tile at that ground index into one string: rows joined by
	/// '|', and each row's cells as their integer flag values joined by ','. Two layouts give
	/// different strings as soon as any cell's flags differ. First throws if no loaded tile has
	/// that index.
	/// </summary>
	static string layout(int groundInx){
		tile t=tiles.tileList.First(x => x.groundInx==groundInx);
		return string.Join("|",t.obstacleGrid.Select(row => string.Join(",",row.Select(c => (int)c))));
	}

	/// <summary>
	/// Only the first animatedObstacleCount entries of each tile's list are counted, so entries
	/// past the count never add to the total of torches and pots.
	/// </summary>
	static int decorations(){
		int n=0;
		foreach(tile t in tiles.tileList){
			for(int i=0;i<t.animatedObstacleCount;i++){
				animatedObstacleType k=t.animatedObstacles[i].type;
				if(k==animatedObstacleType.torch || k==animatedObstacleType.pot) n++;
			}
		}
		return n;
	}

	[Fact]
	public void bootFadesInWithTheLogoThatLeavesAfterFiveSeconds(){
		game.startAfterTutorial();
		Assert.Equal(gameState.play, _setup.state);
		Assert.False(_setup.fader.guiTexture.enabled);
		Assert.Equal(logoState.center, logoObj.state);
		Assert.True(logoObj.logo.guiTexture.enabled);
		Assert.True(music.themeStarted);
		// game.start has already run the engine for 2 s, so these further 4 s carry the logo past
		// its time in the centre.
		game.play("wait 4");
		Assert.Equal(logoState.hide, logoObj.state);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void restartAfterADeathGreetsOrAsksForTheUpdate(bool upToDate){
		game.startAfterTutorial();
		// Set after the start, so the restart below is the first thing to read the flag.
		remoteUpdate.thisAppUpToDate=upToDate;
		try{
			// A greeting_died restart message with the state at restartInit sends the game through
			// the same restart that follows a death.
			player.restartMessage=messageType.greeting_died;
			_setup.state=gameState.restartInit;
			string screen=game.play("wait 3");
			if(upToDate){
				Assert.Equal(messageType.greeting_died, wizardMessages.currentMessage.currentType);
				Assert.DoesNotContain("Get it free!", screen);
			}else{
				Assert.Equal(messageType.new_update, wizardMessages.currentMessage.currentType);
				Assert.Contains("_GUI_items_button_text: <color=#ffcd28>Get it free!", screen);
				// The "Get it free!" button opens the update URL, which the stub records in
				// Application.lastOpenedURL, and it closes the bubble.
				game.play("tap _GUI_items_button1","wait 1");
				Assert.Equal(remoteUpdate.updateURL, Application.lastOpenedURL);
				Assert.Equal(messageState.none, wizardMessages.state);
			}
		}finally{
			// Put back to true however the assertions end, so a failing case does not leave the
			// flag changed.
			remoteUpdate.thisAppUpToDate=true;
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void firstRunTutorialLeadsToTheWizardAndIsSeenForGood(){
		// A new save folder means a first run: the tutorial is unseen and the player starts on
		// tile 3.
		string folder=game.start();
		Assert.Equal(3, player.getMyTile());
		List<messageType> seen=new List<messageType>();
		foreach(string c in tutorialWalk){
			game.play(c);
			messageType m=wizardMessages.currentMessage.currentType;
			// Only a change of bubble is recorded, and none is skipped, so a bubble that stays
			// over several commands counts once. For example, tutorial1, tutorial1, none,
			// tutorial2 gives [tutorial1, tutorial2].
			if(m!=messageType.none && (seen.Count==0 || seen[seen.Count-1]!=m)) seen.Add(m);
		}
		Assert.Equal(new messageType[]{messageType.tutorial1,messageType.tutorial2,messageType.tutorial3,messageType.tutorial4}, seen);
		Assert.Equal(0, player.getMyTile());
		Assert.False(music.themeStarted);
		// Each tap on the third button moves on to the next tutorial bubble, and the theme has
		// started by tutorial7.
		foreach(messageType m in new messageType[]{messageType.tutorial5,messageType.tutorial6,messageType.tutorial6b,messageType.tutorial7}){
			game.play("tap _GUI_items_button3","wait 1");
			Assert.Equal(m, wizardMessages.currentMessage.currentType);
		}
		Assert.True(music.themeStarted);
		// The tutorial is not marked seen until the last tap; the start from the same folder below
		// reads the flag back as true.
		Assert.False(saveData.data.hasSeenTutorial);
		game.play("tap _GUI_items_button3","wait 1");
		Assert.Equal(messageType.none, wizardMessages.currentMessage.currentType);
		Assert.Equal(playerState.run, player.state);
		Assert.Empty(Engine.errors);

		game.start(folder);
		Assert.True(saveData.data.hasSeenTutorial);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void aRunGoesUntilAWallCountsStepsAndRestartsOnANewLayout(){
		game.startAfterTutorial();
		// After the tutorial the loaded tiles are ground indices -3 to 1, around tile 0 where the
		// player stands.
		Assert.Equal(new int[]{-3,-2,-1,0,1}, tiles.tileList.Select(t => t.groundInx).OrderBy(i => i));
		int seed=saveData.data.initialSeed;
		// Tile -1's layout is kept to compare with the one generated after the restart.
		string before=layout(-1);

		game.play("swipe up","wait 1");
		// A swipe up runs the player until he stops on row 7, with no travel direction left.
		Assert.Equal(7, player.currentI);
		Assert.Equal(Vector3.zero, player.travelDir);

		string screen=game.play("swipe left","wait 0.15","swipe up","wait 1.5");
		int steps=player.getTravelDistanceVal();
		Assert.Equal(-1, player.getMyTile());
		Assert.True(steps>0);
		Assert.Contains("_GUI_stepsVal: "+steps, screen);
		// On a first run the step count becomes the endless best, and the "new best" label shows.
		Assert.Equal(steps, saveData.data.bestTravelDist_endless.getVal());
		Assert.True(player.bestNew.guiText.enabled);
		Assert.Subset(tiles.tileList.Select(t => t.groundInx).ToHashSet(), new HashSet<int>{-2,-1,0});

		_setup.state=gameState.restartInit;
		screen=game.play("wait 2");
		Assert.Equal(0, player.getMyTile());
		// The restart advances the seed by 1234, so tile -1 is generated again with a different
		// layout.
		Assert.Equal(seed+1234, saveData.data.initialSeed);
		Assert.NotEqual(before, layout(-1));
		Assert.Contains("_GUI_bestStepsVal: "+steps, screen);
		Assert.False(player.bestNew.guiText.enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void progressComesBackAfterAReload(){
		string folder=game.startAfterTutorial();
		saveData.data.giveMoney(100);
		saveData.data.unlockWand(wandType.wand_beacon);
		saveData.data.setWand(wandType.wand_beacon);
		saveData.data.unlockCollectable(collectableType.blade);
		saveData.data.setSettings(settingsType.music);
		saveData.data.setSettings(settingsType.fingerTap);
		saveData.data.sensitivity=2;
		saveData.save();
		int seed=saveData.data.initialSeed;

		// a copy of the save folder: what comes back was read from the files
		string copy=Directory.CreateTempSubdirectory("questkeeper-test-").FullName;
		// Files copied to a fresh folder, so the values checked below can only come from what was
		// written to disk.
		foreach(string f in Directory.GetFiles(folder)) File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
		game.start(copy);
		// 125 is the 25 coins a fresh game starts with (see the unreadable-save test) plus the 100
		// given.
		Assert.Equal(125, saveData.data.getMoney());
		// The torch wand is already owned, so the unlocked set is torch plus beacon.
		Assert.Equal(wandType.wand_torch|wandType.wand_beacon, saveData.data.unlockedWands.getWandType());
		Assert.Equal(wandType.wand_beacon, saveData.data.wand.getWandType());
		Assert.Equal(collectableType.blade, saveData.data.unlockedCollectables.getCollectableType());
		// setSettings turned music off and fingerTap on, while sound and analytics stay on.
		Assert.Equal(settingsType.sound|settingsType.analytics|settingsType.fingerTap, saveData.data.settings.getSettingsType());
		Assert.Equal(Screen.width*0.05f, settingsMenu.swipeSensitivity());
		// A start from the saved data advances the seed by 1234, as a restart does.
		Assert.Equal(seed+1234, saveData.data.initialSeed);
		Assert.True(saveData.data.hasSeenTutorial);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void anUnreadableSaveStartsAFreshGame(){
		string folder=game.start();
		// Overwriting the "data" key with text that cannot be read must give a fresh game rather
		// than errors.
		PlayerPrefs.SetString("data","not a save");
		PlayerPrefs.Save();
		game.start(folder);
		Assert.False(saveData.data.hasSeenTutorial);
		Assert.Equal(25, saveData.data.getMoney());
		Assert.Equal(3, player.getMyTile());
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void lowQualityFromTheSaveHasFewerSpidersNoDecorationsNoVignette(bool low){
		string folder=game.startAfterTutorial();
		if(low) saveData.data.setSettings(settingsType.lowQuality);
		game.start(folder);
		Assert.Equal(low, quality.lowQuality);
		// Low quality gives 15 spiders instead of 75, no vignette, no point light, and no torches
		// or pots.
		Assert.Equal(low?15:75, creeps.creepList.Count);
		Assert.Equal(!low, GameObject.Find("_GUI_vignette").guiTexture.enabled);
		Assert.Equal(!low, GameObject.Find("light_point").light.enabled);
		Assert.Equal(low, decorations()==0);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void turningTheScreenToLandscapeRefitsTheCameraAndGui(){
		game.startAfterTutorial();
		float portraitFov=resolution.mainCamera.camera.fieldOfView;
		Assert.True(portraitFov>15f);
		Assert.Equal(0.965f, resolution.GUILeft.trans.localPosition.y, 3);
		// A 960 by 640 screen is landscape; the 0.1 s wait lets the game notice the change.
		Screen.width=960;
		Screen.height=640;
		game.play("wait 0.1");
		Assert.Equal(15f, resolution.mainCamera.camera.fieldOfView, 3);
		Assert.Equal(resolution.GUILeft.origLocalPos, resolution.GUILeft.trans.localPosition);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(0, true, true)]
	[InlineData(1, false, true)]
	[InlineData(2, true, false)]
	public void theSavedOrientationLimitsTheTurns(int setting, bool portrait, bool landscape){
		string folder=game.startAfterTutorial();
		// Setting 0 allows both orientations, 1 only portrait and 2 only landscape, as the cases
		// check.
		saveData.data.screenOrientation=setting;
		saveData.save();
		game.start(folder);
		Assert.Equal(portrait, Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown);
		Assert.Equal(landscape, Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.Empty(Engine.errors);
	}
}
