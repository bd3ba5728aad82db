/*
 * Bootstraps the scene and runs its frame loop. Start sets thisScript, then calls setup, which
 * starts the subsystems in a fixed order, builds the wizard, calls restart(true) and leaves the
 * fader black in restartFadeInWait. Update handles orientation, menu input, the Escape quit prompt
 * and the shared deltaTime, which keeps advancing while Time.timeScale is zero. FixedUpdate drives
 * the static update() state machine, which goes through fade-out, restart, interstitial ads,
 * fade-in and an input lock before running every gameplay subsystem each tick in play. Static
 * fields hold the state that all these methods share.
 */
using UnityEngine;
public class _setup : MonoBehaviour{

	public GameObject tileGO;
	public GameObject mainCharGO;
	public GameObject wizardCharGO;
	public GameObject creepsGO;
	public GameObject arrowGO;
	public GameObject questItemsGO;
	public GameObject tutorialGO;
	public GameObject items;
	public UnityEngine.Material envMat;
	public UnityEngine.Material envMat_water;
	public UnityEngine.Material envMat_lava;
	public UnityEngine.Material envMat_noBW;
	public UnityEngine.Material envMat_unlit;
	public UnityEngine.Material envMat_back;
	public UnityEngine.Material envMat_backGround;
	public UnityEngine.Material mainCharMat;
	public UnityEngine.Material mainCharMat_unlit;
	public UnityEngine.Material mainCharShadow;
	public UnityEngine.Material wizardStoneMat;
	public UnityEngine.Texture2D ortho3d;
	public UnityEngine.Texture2D ortho2d;
	/// <summary>
	/// Set in Start before setup runs; setup and resetQuest reach the inspector fields through it,
	/// so calling them any earlier would throw a NullReferenceException.
	/// </summary>
	public static _setup 	thisScript=null;
	public Shader 			lowQualityShader;
	public Shader 			highQualityShader;
	public int 				currentSeed=0;
	/// <summary>
	/// Current step of the restart, ad and fade sequence that update() advances once per fixed
	/// tick.
	/// </summary>
	public static gameState state;
	public static gameAsset wizard;
	public static gameAsset wizardHead;
	
	public static gameAsset questItemMeshes;
	public static gameAsset fader;

	public static bool			generatedRareItem=false;
	/// <summary>
	/// Time.time stamped at the end of setup; restartFadeInWait holds the black screen until 0.75 s
	/// after it.
	/// </summary>
	public static float			time=0.0f;
	public static bool          hasDied;
	/// <summary>
	/// Frame delta set in Update; while the quit prompt has paused time it comes from the real
	/// clock, because Time.deltaTime is zero at a time scale of zero.
	/// </summary>
	public static float         deltaTime=0.0f;

	/// <summary>
	/// Real-time stamp of the previous paused frame, seeded when Escape pauses so the first paused
	/// delta doesn't span all the time since startup.
	/// </summary>
	public static float			lastTime=0.0f;
	/// <summary>
	/// Makes settingsMenu.setOrientation run only on the first Update.
	/// </summary>
	public static bool			setOrientation=false;
	public static int			restartCount=0;
	void Start(){
		hasDied=false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		coroutines.setup();
		thisScript=this;
		setup();
		Application.targetFrameRate=saveData.data.targetFrameRate;
		// Application.targetFrameRate has already been given the saved value, even when it is 0. A
		// saved 0 only becomes 60 in the save data, and FixedUpdate then sets the live rate to 60
		// or 30.
		if(saveData.data.targetFrameRate==0){
			saveData.data.targetFrameRate=60;
			saveData.save();
		}
	}

	void Update(){
		Screen.orientation=ScreenOrientation.AutoRotation;
		if(!setOrientation){
			settingsMenu.setOrientation();
			
			setOrientation=true;
		}
		resolution.update();
		// Short-circuit: once a menu's update returns true, the later menus aren't updated that
		// frame and input.updateOld is skipped.
		if(!itemMenu.update() && !settingsMenu.update() && !questMenu.update()){
			input.updateOld();
		}
		// The quit prompt is driven here because fixed updates stop at a time scale of zero, so
		// update() can't animate it while the game is paused.
		if(wizardMessages.currentMessage.targetType==messageType.quit){
			wizardMessages.update();
		}
		if(Time.timeScale==1){
			deltaTime=Time.deltaTime;
		}else{
			player.lagDelta=0.0f;
			player.lastFrameTime=Time.realtimeSinceStartup;
			// With the quit prompt showing, the real clock is measured: lastTime 10.00 and now
			// 10.02 give deltaTime 0.02.
			if(wizardMessages.currentMessage.currentType==messageType.quit){
				deltaTime=Time.realtimeSinceStartup-lastTime;
				lastTime=Time.realtimeSinceStartup;
			}else{
				deltaTime=Time.deltaTime;
			}
			
		}
		
		// Escape mutes audio, freezes time and opens the quit yes/no prompt. It is ignored during
		// a purchase or while the prompt is already current.
		if(Input.GetKeyDown(KeyCode.Escape) && !iaps.purchaseInProgress && wizardMessages.currentMessage.currentType!=messageType.quit){
			AudioListener.volume=0.0f;
			Time.timeScale=0.0f;
			lastTime=Time.realtimeSinceStartup;
			wizardMessages.newMessage(messageType.quit,messageType.yesNo,moodType.info,messageCloseType.rotate,false,false);
		}
	}

	void FixedUpdate(){
		update();
		//update at 30 fps during battery saver mode
		int newTargetFrameRate=60;
		// Settings are bit flags, so the battery flag is tested with a mask. The frame rate is
		// only assigned when it changes.
		if((saveData.data.settings.getSettingsType() & settingsType.battery)>0){
			newTargetFrameRate=30;
		}
		if(Application.targetFrameRate!=newTargetFrameRate){
			Application.targetFrameRate=newTargetFrameRate;
		}
	}
	
	/// <summary>
	/// Order matters: saveData.setup must run before saveData.data is read below, and
	/// questMenu.setQuest(0) before restart, whose resetQuest reads questMenu.currentQuest().
	/// </summary>
	public static void setup(){
		Application.runInBackground=true;
		dataVal.setup();
		Shader.WarmupAllShaders();
		saveData.setup();
		remoteUpdate.setup();
		quality.setup();

		ads.setup();
		iaps.setup();

		// A returning player gets the greeting message when restart runs; a new player skips it.
		if(saveData.data.hasSeenTutorial){
			player.restartMessage=messageType.greeting_start;
			wizardMessages.state=messageState.none;
		}


		resolution.setup();
		// The wizard model is scaled by 0.35, then placed under a new empty "_wizard" object, and
		// wizard is pointed at that wrapper. updateWizard and restart therefore move and turn the
		// wrapper, and the model keeps its own local scale and offset.
		wizard=new gameAsset((GameObject)GameObject.Instantiate(thisScript.wizardCharGO),false);
		wizard.trans.localScale*=0.35f;
		gameAsset ga=new gameAsset(new GameObject("_wizard"),false);
		wizard.trans.parent=ga.trans;
		wizard=ga;
		wizardHead=new gameAsset(GameObject.Find("wizardHead"),false);
		MeshRenderer[] mrs = ga.go.GetComponentsInChildren<MeshRenderer>(); 
		foreach(MeshRenderer mr in mrs){
			mr.sharedMaterial=thisScript.mainCharMat;
		}
		// The staff particles and point light are placed under the stone object: the particles at
		// its origin and the light at a fixed local offset.
		GameObject.Find("staffStone").renderer.sharedMaterial=thisScript.wizardStoneMat;
		GameObject.Find("wizardStaffParticles").transform.parent=GameObject.Find("staffStone").transform;
		GameObject.Find("wizardStaffParticles").transform.localPosition=Vector3.zero;
		GameObject.Find("wizard_light_point").transform.parent=GameObject.Find("staffStone").transform;
		GameObject.Find("wizard_light_point").transform.localPosition=new Vector3(0.0f,-0.025f,7.0f);

		questItemMeshes=new gameAsset(thisScript.questItemsGO,false);
		tiles.setup();
		player.setup();
		animatedObstacle.setup();
		
		creeps.setup();
		

		itemMenu.setup();
		settingsMenu.setup();
		arrows.setup();
		screenshots.setup();
		questMenu.setup();
		questLoader.setup();
		questMenu.setQuest(0);

		tutorial.setup();
		input.setup();
		wizardMessages.setup();
		logoObj.setup();
		death.setup();
		hearts.setup();
		itemMenu.initCollectables();
		music.setup();
		sound.setup();
		unityAds.setup();
		pause.setup();
		gameCenter.setup();
		if(saveData.data.hasSeenTutorial){
			music.startMainTheme();
		}


		GameObject.Find("___Analytics").GetComponent<Analytics>().setup();

		// The fader starts fully black and enabled, so the first restart is hidden until the
		// fade-in.
		fader=new gameAsset(GameObject.Find("_GUI_fader"),false);
		fader.guiTexture.color=Color.black;
		fader.guiTexture.color=Color.black;
		fader.guiTexture.enabled=true;

		
		restart(true);
		state=gameState.restartFadeInWait;
		time=Time.time;

	}

	/// <summary>
	/// Stops every coroutine on the shared coroutines host, including any earlier tiles.update. It
	/// parks each creep below the level in the disabled state and resets tile tracking, then starts
	/// a new tile coroutine.
	/// </summary>
	public static void resetQuest(){
		coroutines.thisScript.StopAllCoroutines();
		for(int i=0;i<creeps.creepList.Count;i++){
			creeps.creepList[i].ga.trans.position=new Vector3(0.0f,-10.0f,10.0f);
			creeps.creepList[i].currentPosition=creeps.creepList[i].ga.trans.position;
			creeps.creepList[i].flockPos=creeps.creepList[i].currentPosition;
			creeps.creepList[i].insideHole=new hole();
			creeps.creepList[i].travelDir=Vector3.zero;
			creeps.creepList[i].pushVec=Vector3.zero;
			creeps.creepList[i].state=creepState.disabled;
		}

		arrows.resetAll();
		tiles.lastCenterTile=-1000000;
		tiles.loadedTiles=0;
		thisScript.envMat_back.color=questMenu.currentQuest().envMat_back;
		// Color times float scales all four channels, so (0.8,0.6,0.4,1) becomes
		// (0.4,0.3,0.2,0.5), alpha included.
		thisScript.envMat_backGround.color=questMenu.currentQuest().envMat_backGround*0.5f;
		restartCount++;
		coroutines.thisScript.StartCoroutine(tiles.update());
	}

	/// <summary>
	/// With resetCharacterPos true it is a full new run: new seed, full hearts and a start position
	/// that depends on the tutorial. With false, hearts.reset(1) runs and the player keeps their
	/// position.
	/// </summary>
	public static void restart(bool resetCharacterPos){
		unityAds.checkShouldForcePreload();
		AudioListener.volume=1.0f;
		player.jumpTime=-1.0f;
		player.dead=false;
		player.freeRevive.set(0);
		player.reviveI=-1;
		player.reviveJ=-1;
		sound.laserCharge.Stop();
		sound.laserFire.Stop();
		sound.conveyer.volume=0.0f;
		player.envTexDesat=0.0f;
		player.updateEnvTexDesat();
		death.state=deathScreenState.hide;

		tiles.checkToll=true;

		wizard.trans.localEulerAngles=new Vector3(0,180,0);
		wizard.trans.position=new Vector3(-0.05f,0,0.35f);

		animatedObstacle.laserTime=0.0f;
		animatedObstacle.laserState=animatedObstacleState.laserOff;

		if(resetCharacterPos){
			remoteUpdate.doUpdate=true;
			player.bestNew.set(false);
			player.bestTravel.transform.localPosition=player.bestTravel.origPosition;
			hearts.reset();
			player.revivePos=Vector3.zero;
			animatedObstacle.openedChests.Clear();
			saveData.data.increaseSeed();
			if(!saveData.data.hasSeenTutorial){
				player.controller.trans.position=new Vector3(-0.05f,0.0f,3.25f);
			}else{
				player.controller.trans.position=new Vector3(-0.05f,0f,-0.05f);
			}
			
			player.updateCamera(true);
			generatedRareItem=false;
		}else{
			hearts.reset(1);
		}


		player.light_point.trans.parent=GameObject.Find("torchPoint").transform;
		player.light_point.trans.localPosition=player.light_point.origPos;
		player.controller.trans.rotation=Quaternion.identity;
		player.travelDir=Vector3.zero;
		player.rotDir=new Vector3(0,0,1);

		
		player.charRoot.animation.Stop();
		player.charRoot.animation.Play("idle");
		player.pushVec=Vector3.zero;
		player.state=playerState.none;
		itemMenu.resetWandParticles();
		player.light_point.light.intensity=player.light_point.origLightIntensity;
		player.light_shadow.light.intensity=player.light_shadow.origLightIntensity;

		logoObj.reset(false);
		resetQuest();


		// Hides the quest info panel and clears both message type pairs, so no message from the
		// last run is carried over.
		if(wizardMessages.questInfoRoot!=null){
			Vector3 pos=wizardMessages.questInfoRoot.trans.localPosition;
			pos.y=-5.0f;
			wizardMessages.questInfoRoot.trans.localPosition=pos;
			wizardMessages.state=messageState.none;
			wizardMessages.currentMessage.targetType=messageType.none;
			wizardMessages.currentMessage.currentType=messageType.none;
			wizardMessages.currentMessage.targetType2=messageType.none;
			wizardMessages.currentMessage.currentType2=messageType.none;
		}
		//just restarted and player has a new heart
		if(player.restartMessage!=messageType.none){
			// The collectable message needs a full restart. Otherwise the restart message picks a
			// greeting, the win text or the death text. The death text is replaced by an update
			// prompt when remoteUpdate reports the app is out of date.
			if(player.newCollectable && resetCharacterPos){
				hearts.setTmpText(1);
				hearts.setTmpText(2);
				wizardMessages.newMessage(messageType.new_collectable,messageType.wizardOK,moodType.happy,messageCloseType.changeTile,true,true);//wizard says "you got one" and you click "great"
				player.state=playerState.read;//hide currency stuff
				player.newCollectable=false;
				sound.play(sound.thisScript.heartNew);
			}else if(player.restartMessage==messageType.greeting_start){
				wizardMessages.newMessage(player.restartMessage,messageType.none,moodType.hello,messageCloseType.wait5,true,false);
			}else if(player.restartMessage==messageType.greeting_won){
				hasDied=true;
				wizardMessages.newMessage(player.restartMessage,messageType.none,moodType.happy,messageCloseType.wait5,true,false);
			}else{
				hasDied=true;
				//show wizard death message
				if(remoteUpdate.thisAppUpToDate){
					wizardMessages.newMessage(player.restartMessage,messageType.none,moodType.sad,messageCloseType.wait5,true,false);
				}else{
					wizardMessages.newMessage(messageType.new_update, messageType.getIt, moodType.info, messageCloseType.changeTile,true,true);
				}
			}
			// Cleared so the message shows only once.
			player.restartMessage=messageType.none;
		}
		// After a portal the character is hidden 100 units down. The restartFadeIn state puts y
		// back at 0 and plays the teleport sparks.
		if(player.usedPortal){
			player.charRoot.trans.position+=new Vector3(0.0f,-100.0f,0.0f);
		}


		player.lastHurtTime=-1.0f;
		player.updateTravelDistance();

		player.setSuit();
		resolution.updateAspect();
		saveData.save();
		System.GC.Collect();
		QKanalytics.queuedHits.Add(new QKanalytic("Game",questMenu.currentQuest().scrollName,"Restart",1));
		QKanalytics.processQueue();
	}

	/// <summary>
	/// Runs from FixedUpdate, so Time.deltaTime here is the fixed step. Normal order: restartInit,
	/// restartFadeOut, restart, showInterstitial, interstitialWait or restartFadeIn,
	/// waitForNoInput, play. restartInit is a separate if, so the first fade-out step runs in the
	/// same tick.
	/// </summary>
	public static void update(){
		iaps.update();
		player.updateLagDelta();
		tutorial.update();
		if(state==gameState.restartInit){
			fader.guiTexture.enabled=true;
			fader.guiTexture.color=Color.black*0;
			state=gameState.restartFadeOut;
		}
		if(state==gameState.restartFadeOut){
			// Each tick moves alpha a fraction deltaTime*10 toward 0.6. With a 0.02 s step that is
			// 0.2, giving 0.12, 0.216, 0.293, 0.354, 0.403, 0.443, 0.474, so the 7th tick passes
			// 0.45.
			fader.guiTexture.color=Color.Lerp(fader.guiTexture.color,Color.black*0.6f,Time.deltaTime*10);
			if(fader.guiTexture.color.a>0.45){
				state=gameState.restart;
			}
		}else if(state==gameState.restart){
			fader.guiTexture.color=Color.black;
			fader.guiTexture.enabled=true;
			restart(true);
			state=gameState.showInterstitial;
		}else if(state==gameState.restartFadeInWait){
			if(Time.time-time>0.75){
				state=gameState.restartFadeIn;
			}
		}else if(state==gameState.showInterstitialAfterRevive){
			
			// After a revive an ad is tried only if the remote flag allows it. Whether no ad is
			// shown or one is shown and then closed, the run goes to play and the death screen is
			// told the interstitial is complete.
			if(remoteUpdate.interstitialsAfterRevive){
				if (ads.showInterstitial(ads.getAdCompany(adCompany.chartboost_after_revive))){
					state=gameState.interstitialWaitAfterRevive;
				} else {
					state=gameState.play;
					death.nextState=deathScreenState.interstitialComplete;
				}
			}else{
				state=gameState.play;
				death.nextState=deathScreenState.interstitialComplete;
			}
		}else if(state==gameState.interstitialWaitAfterRevive){
			// Polled every tick until no ad company is visible.
			ads.mockupInterstitialInteract();
			
			if(ads.interstitialVisible==adCompany.none){
				state=gameState.play;
				death.nextState=deathScreenState.interstitialComplete;
			}
		}else if(state==gameState.showInterstitial){
			if (ads.showInterstitial(ads.getAdCompany(adCompany.chartboost_after_restart))){
				state=gameState.interstitialWait;
			}else{
				
				state=gameState.restartFadeIn;
			}
			
		}else if(state==gameState.interstitialWait){
			ads.mockupInterstitialInteract();
			if(ads.interstitialVisible==adCompany.none){
				state=gameState.restartFadeIn;
			}
		}else if(state==gameState.restartFadeIn){
			fader.guiTexture.enabled=true;
			fader.guiTexture.color=Color.Lerp(fader.guiTexture.color,Color.black*0,Time.deltaTime*10);
			// Below 0.05 alpha the fader is turned off rather than left nearly clear.
			if(fader.guiTexture.color.a<0.05){
				fader.guiTexture.enabled=false;
				state=gameState.waitForNoInput;
				if(player.usedPortal){
					Vector3 pos=player.charRoot.trans.position;
					pos.y=0;
					player.charRoot.trans.position=pos;
					animatedObstacle.portal_sparks.trans.position=player.charRoot.trans.position+new Vector3(0f,0.075f,0f);
					animatedObstacle.portal_sparks.pe.Emit();
					player.usedPortal=false;
					sound.play(sound.thisScript.teleport);
				}
			}
		}else if(state==gameState.waitForNoInput){
			// Locks input for the step before play begins.
			input.inputLocked=true;
			state=gameState.play;
		}else if(state==gameState.play){
			remoteUpdate.update();
			wizardMessages.update();
			
			sound.update();
			updateWizard();
			
			player.updateCurrentPosition();

			// The same menu short-circuit as in Update: player.update runs only when no menu
			// reports it handled the tick.
			if(!itemMenu.update() && !settingsMenu.update() && !questMenu.update()){
				player.update();

			}
			

			player.updateLights();
			player.updateCamera();
			player.updateTravelDistance();
			player.updatePlayerMoney();
			player.updatePlayerProtection();
			player.updateSuit();
			
			animatedObstacle.updateAll();
			arrows.update();
			creeps.update();
			logoObj.update();
			player.updateCoinValColor();
			player.updateEnvTexDesat();
			hearts.update();
			music.update();
			ads.update();
			screenshots.update();
			saveData.update();
		}
	}

	/// <summary>
	/// Flattening dir to y=0 turns the wizard only about the vertical axis. The head slerps at 15
	/// times delta and the body at 2.5 times delta, so the head faces the player first and the body
	/// follows.
	/// </summary>
	public static void updateWizard(){
		Vector3 dir=player.currentPosition-wizard.trans.position;
		dir.y=0;
		wizard.trans.rotation=Quaternion.Slerp(wizard.trans.rotation,Quaternion.LookRotation(dir),Time.deltaTime*2.5f);
		wizardHead.trans.rotation=Quaternion.Slerp(wizardHead.trans.rotation,Quaternion.LookRotation(dir),Time.deltaTime*15f);
	}
}
/// <summary>
/// Plain pair of ints with a field-setting constructor.
/// </summary>
public struct int2{
	public int x;
	public int y;
	public int2(int _x,int _y){
		x=_x;
		y=_y;
	}
}
