/*
 * Runs the screen shown after a run ends as a per-frame state machine in update(), with all of its
 * state held in static fields. setup() must run first to find the scene objects and hide them.
 * init() then arms the screen, and update() goes from show_init to the revive offer, the mystery
 * chest countdown or straight to the restart menu. From the revive offer the player can pay to
 * revive, watch an ad, start a coin purchase or decline and see the chest. The chest subtracts the
 * distance travelled from a saved countdown, and when that reaches zero setMysteryObject() grants
 * a quest, armour or money; restart-menu taps go through checkShouldRestart().
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class death {
	
	/// <summary>
	/// Top-level phase read by update(); hide matches no branch there, so nothing runs until init()
	/// sets show_init.
	/// </summary>
	public static deathScreenState state;
	/// <summary>
	/// Step within the current phase: show_init, show_wait, show_keymove, show_unlock or
	/// show_restartButton for the chest, and gameCenter_init, gameCenter_show or gameCenter_error
	/// for the gameCenter phase.
	/// </summary>
	public static deathScreenState subState;
	/// <summary>
	/// Touch gate: waitForNoInput must see the mouse button released before waitForInput accepts a
	/// press, so a press that began before the screen appeared cannot hit a button. It also holds
	/// waitForBounce, waitForAd and waitForPurchase while the revive screen is busy.
	/// </summary>
	public static deathScreenState inputState;
	/// <summary>
	/// Phase seen on the previous frame, so first-frame work such as the score report in
	/// show_restartButton runs once.
	/// </summary>
	public static deathScreenState lastState;
	/// <summary>
	/// Action to run once the pressed button's bounce finishes; during a revive it also carries the
	/// interstitial steps.
	/// </summary>
	public static deathScreenState nextState;
	
	/// <summary>
	/// Time.time at the last phase change; the 1 s chest wait, the 0.5 s pause and the 0.25 s
	/// button delay are measured from it.
	/// </summary>
	public static float time;
	
	public static int reviveTileMax = -2;
	
	public static gameAsset deathChestRoot;
	public static gameAsset deathChestCamera;
	public static gameAsset deathChestGO;
	public static gameAsset deathChestMysteryObj;
	public static gameAsset deathChestSparks;
	public static gameAsset deathChestCoins;
	
	public static GUIItem deathChestCounter;
	public static GUIItem deathChestName;
	public static GUIItem deathChestDesc;
	
	public static GUIItem deathChestButton;
	public static GUIItem deathChestReviveIcon;
	
	/// <summary>
	/// Set when the unlock clip starts, so the reward roll and the effects happen on only one
	/// frame.
	/// </summary>
	public static bool addSparks = false;
	/// <summary>
	/// Scratch list rebuilt on each armour roll in setMysteryObject(); owned entries are removed as
	/// they are rejected.
	/// </summary>
	public static List<armorType> unlockableArmorItems = new List<armorType>();
	
	public static Material dottedLine;
	
	/// <summary>
	/// origStepCount is the travel distance when the chest starts, stepCount the part still to
	/// drain, and stepCountDelta the drain per second.
	/// </summary>
	public static float origStepCount, stepCount, stepCountDelta;
	/// <summary>
	/// Saved chest countdown at the start of the drain; the counter text and the key animation
	/// start from it.
	/// </summary>
	public static float origDeathChestCounterVal;

	/// <summary>
	/// button2 text kept while it shows the loading dots, restored when gameCenter reports done.
	/// </summary>
	public static string origWizardText;
	
	/// <summary>
	/// Number of dots in the loading text, cycling 0 to 3.
	/// </summary>
	public static int loadingInx = 0;
	
	/// <summary>
	/// Cleared on every pass through show_init; while it is true the revive offer is skipped and
	/// the chest is shown directly.
	/// </summary>
	public static bool portalUsed = false;
	
	/// <summary>
	/// Money when the revive button was last coloured; a change while waiting for a purchase
	/// triggers a recolour.
	/// </summary>
	public static int lastPlayerMoney;
	
	/// <summary>
	/// Must run once before init() or update(). It finds the death-screen objects by name, builds
	/// the reward model and leaves everything hidden.
	/// </summary>
	public static void setup(){
		
		state = deathScreenState.hide;
		subState = deathScreenState.none;
		inputState = deathScreenState.waitForNoInput;

		deathChestRoot = new gameAsset(GameObject.Find("_GUI_death"));
	
		deathChestSparks = new gameAsset(GameObject.Find("deathChest_sparks"));
		deathChestCoins = new gameAsset(GameObject.Find("deathChest_coins"));
		deathChestCamera = new gameAsset(GameObject.Find("deathChestCamera"));
		deathChestCamera.camera.enabled = false;
		deathChestGO = new gameAsset(GameObject.Find("deathChest_01"));
		
		// The reward model is a new object under mysteryObject; setMysteryObject() swaps its mesh
		// to show the prize.
		GameObject mof = new GameObject();
		mof.name = "mysteryObjectGO";
		
		mof.transform.parent = GameObject.Find("mysteryObject").transform;
		mof.transform.localScale = Vector3.one * 0.135f;
		mof.transform.localPosition = Vector3.zero;
		mof.transform.localEulerAngles = Vector3.zero;
		
		// Takes the parent's layer so it is drawn with the rest of the chest scene.
		mof.layer = mof.transform.parent.gameObject.layer;
		
		mof.AddComponent<MeshFilter>();
		mof.AddComponent<MeshRenderer>();
		// A copy of the material, so the pulsing colour set in show_mystery changes only this
		// object and not mainCharMat_unlit.
		mof.renderer.sharedMaterial = (Material)MonoBehaviour.Instantiate(_setup.thisScript.mainCharMat_unlit);
		deathChestMysteryObj = new gameAsset(mof);
		
		dottedLine = GameObject.Find("dottedLine").renderer.sharedMaterial;
		
		// Limits keyshake to the keyparent hierarchy, so it can play on its own animation layer
		// over keymove without moving the rest of the chest.
		deathChestGO.animation["keyshake"].AddMixingTransform(GameObject.Find("keyparent").transform);
		
		deathChestCounter = new GUIItem(GameObject.Find("_GUI_death_goal"));
		deathChestCounter.set(true);
		
		deathChestCounter.guiText = deathChestCounter.transform.Find("_GUI_death_goalVal").guiText;
		
		
		// Saved so the flashing counter colour can go back to it when the drain ends.
		deathChestCounter.origTextColor = deathChestCounter.guiText.color;
		
		deathChestName = new GUIItem(GameObject.Find("_GUI_death_name"));
		deathChestName.set(true);
		
		deathChestButton = new GUIItem(GameObject.Find("_GUI_death_button"));
		deathChestButton.guiTexture = deathChestButton.transform.Find("_GUI_death_button_box").guiTexture;
		
		deathChestDesc = new GUIItem(GameObject.Find("_GUI_death_desc"));
		
		deathChestReviveIcon = new GUIItem(GameObject.Find("_GUI_death_reviveIcon"));

		// Flattens the root vertically; update() grows y back toward origScale.y so the panel
		// opens out.
		Vector3 ls = deathChestRoot.trans.localScale;
		ls.y = 0;
		deathChestRoot.trans.localScale = ls;
		
		deathChestGO.go.SetActive(false);
		deathChestRoot.go.SetActive(false);
	}

	/// <summary>
	/// Arms the screen for update(); input starts in waitForNoInput so a press still held from
	/// gameplay is ignored.
	/// </summary>
	public static void init(){
		
		state = deathScreenState.show_init;
		subState = deathScreenState.none;
		inputState = deathScreenState.waitForNoInput;
	}
	
	/// <summary>
	/// Picks and grants the chest reward, sets the reward mesh, name and description, saves, and
	/// plays sounds. Returns false when a quest or armour was unlocked and true when money was
	/// given; the caller emits coins only on true.
	/// </summary>
	public static bool setMysteryObject(){
		
		bool unlockedQuest = false;
		
		// Reseeds Unity's global random generator from real time, which also changes every later
		// Random call.
		UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup * 32400f);
		// r is 0 to 99: 95 to 99 (5 in 100) tries a quest, 85 to 94 (10 in 100) tries armour, and
		// the rest goes straight to money.
		int r = UnityEngine.Random.Range(0, 100);
		
		if(r >= 95){
			//quest unlocked
			
			for(int i=0; i<questMenu.questArr.Count; i++){
				// An AND of zero with the unlocked-quest mask means this quest is still locked.
				// The first locked quest in questArr order is granted, not a random one.
				if((questProgress.getQuest(questMenu.questArr[i].t).unlocked.getQuestType() & questMenu.questArr[i].t) <= 0){
					
					unlockedQuest = true;
					saveData.data.unlockQuest(questMenu.questArr[i].t);
					// The quest's bit also goes into questToView so it is marked to be viewed.
					saveData.data.questToView |= questMenu.questArr[i].t;
					saveData.save();
					
					deathChestMysteryObj.MF.sharedMesh = _setup.questItemMeshes.getChild(questMenu.questArr[i].scrollName).MF.sharedMesh;
					deathChestName.guiText.text = questMenu.questArr[i].name;
					deathChestDesc.guiText.text = questMenu.questArr[i].desc;
					
					sound.play(sound.thisScript.purchase);
					sound.play(sound.thisScript.teleport_win);
					break;
				}
			}

		}
		else if(r >= 85){
			//armor unlocked
			
			unlockableArmorItems.Clear();
			// Full set of armour candidates; the loop below draws from it at random.
			unlockableArmorItems.Add(armorType.armor_bear);
			unlockableArmorItems.Add(armorType.armor_bat);
			unlockableArmorItems.Add(armorType.armor_bunny);
			unlockableArmorItems.Add(armorType.armor_cat);
			unlockableArmorItems.Add(armorType.armor_chicken);
			unlockableArmorItems.Add(armorType.armor_devil);
			unlockableArmorItems.Add(armorType.armor_dog);
			unlockableArmorItems.Add(armorType.armor_fish);
			unlockableArmorItems.Add(armorType.armor_lobster);
			unlockableArmorItems.Add(armorType.armor_pig);
			unlockableArmorItems.Add(armorType.armor_robot);
			unlockableArmorItems.Add(armorType.armor_space);
			unlockableArmorItems.Add(armorType.armor_spider);
			
			// Draws random entries and drops owned ones until a locked piece is found or the list
			// is empty. If all 13 are owned the list empties and the code falls through to money.
			while(unlockableArmorItems.Count > 0){
				int rInx = UnityEngine.Random.Range(0, unlockableArmorItems.Count);
				
				if((saveData.data.unlockedArmor.getArmorType() & unlockableArmorItems[rInx]) <= 0){
					unlockedQuest = true;
					saveData.data.unlockArmor(unlockableArmorItems[rInx]);
					// The armour's icon supplies the mesh name, display name and description.
					itemIcon icon = itemMenu.items_armor[itemMenu.getItemInx(unlockableArmorItems[rInx])];
					deathChestMysteryObj.MF.sharedMesh = _setup.questItemMeshes.getChild(icon.internalName).MF.sharedMesh;
					deathChestName.guiText.text = icon.name;
					deathChestDesc.guiText.text = icon.desc;
					
					saveData.data.armorToView |= unlockableArmorItems[rInx];
					saveData.save();
					
					sound.play(sound.thisScript.purchase);
					sound.play(sound.thisScript.collectable_unlock);
					break;
				} else {
					unlockableArmorItems.RemoveAt(rInx);
				}
			}
		}
		
		// Only an actual quest or armour unlock skips the money. A quest or armour roll where
		// everything is already owned still ends in money.
		if(unlockedQuest){
			return false;
		}
		
		deathChestName.guiText.text = "Money!";
		
		// Integer Random.Range excludes the upper bound, so rM is 0 to 9 and exactly one line
		// below is chosen.
		int rM = UnityEngine.Random.Range(0, 10);
		
		if(rM == 0){
			deathChestDesc.guiText.text = "Lots of money!";
		} else if(rM == 1){
			deathChestDesc.guiText.text = "Who doesn't love money?";
		} else if(rM == 2){
			deathChestDesc.guiText.text = "The root of everything awesome!";
		} else if(rM == 3){
			deathChestDesc.guiText.text = "Money money money!";
		} else if(rM == 4){
			deathChestDesc.guiText.text = "It's raining money!";
		} else if(rM == 5){
			deathChestDesc.guiText.text = "Loads of money!";
		} else if(rM == 6){
			deathChestDesc.guiText.text = "Cha-ching!";
		} else if(rM == 7){
			deathChestDesc.guiText.text = "Buy something pretty for yourself.";
		} else if(rM == 8){
			deathChestDesc.guiText.text = "A bit of spending money for you!";
		} else if(rM == 9){
			deathChestDesc.guiText.text = "Free cash! For you!";
		}
		
		// rMo 0 gives 150 (1 in 10), 1 or 2 gives 100 (2 in 10), and 3 to 9 gives 50 (7 in 10).
		int rMo = UnityEngine.Random.Range(0, 10);
		
		sound.play(sound.thisScript.purchase);
		sound.play(sound.thisScript.coin_drop_multiple);
		sound.play(sound.thisScript.coin_drops);
		
		//money gift amounts are here		
		
		if(rMo == 0){
			saveData.data.giveMoney(150);
			deathChestMysteryObj.MF.sharedMesh = _setup.questItemMeshes.getChild("reward150").MF.sharedMesh;
			
		} else if(rMo <= 2){
			saveData.data.giveMoney(100);
			deathChestMysteryObj.MF.sharedMesh = _setup.questItemMeshes.getChild("reward100").MF.sharedMesh;
		} else {
			saveData.data.giveMoney(50);
			deathChestMysteryObj.MF.sharedMesh = _setup.questItemMeshes.getChild("reward50").MF.sharedMesh;
		}
		
		saveData.save();
		
		return true;
		
	}
	
	/// <summary>
	/// Hides the screen and sets the root's y scale and the chest's scale to zero, so the next
	/// showing grows in from nothing.
	/// </summary>
	public static void disableme(){
		deathChestRoot.go.SetActive(false);
		deathChestCamera.camera.enabled = false;
		deathChestGO.go.SetActive(false);
		
		Vector3 ls = deathChestRoot.trans.localScale;
		ls.y = 0;
		deathChestRoot.trans.localScale = ls;
		
		deathChestGO.trans.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Handles taps on the restart menu. Returns true when button1 (restart) or button2 (the
	/// gameCenter phase) was hit; update() ignores the result and acts on the new state instead.
	/// </summary>
	public static bool checkShouldRestart(){
		
		if(inputState == deathScreenState.waitForNoInput){
			// Once the button is released, the next press can be accepted.
			if(!UnityEngine.Input.GetMouseButton(0)){
				inputState = deathScreenState.waitForInput;
			}
		}else if(inputState == deathScreenState.waitForInput){
			
			if(UnityEngine.Input.GetMouseButton(0)){
				//touch restart button
				if(wizardMessages.button1.guiTexture.enabled){
					if(wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
						sound.play(sound.thisScript.gui_button_press);
	
						// Hands control to _setup to restart; state hide stops update() from doing
						// anything more here.
						_setup.state = gameState.restartInit;
						state = deathScreenState.hide;
						
						disableme();
			
						inputState = deathScreenState.waitForNoInput;
						return true;
					}
				}
				
				if(wizardMessages.button2.guiTexture.enabled){
					if(wizardMessages.button2.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
						sound.play(sound.thisScript.gui_button_press);
						wizardMessages.button2.bounceInx = 0;
						state = deathScreenState.gameCenter;
						subState = deathScreenState.gameCenter_init;
						inputState = deathScreenState.waitForNoInput;
						return true;
					}
				}
				
				// A press that misses every enabled button re-arms the gate, so one held press is
				// not tested again each frame.
				inputState = deathScreenState.waitForNoInput;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the share of the full chest countdown used up at this point of the drain, from 0 to
	/// 1. Example: full countdown 1000, origDeathChestCounterVal 600, origStepCount 200. origInterp
	/// is 0.6 and currentInterp 0.4. At the start stepCount is 200, so the lerp gives 0.6 and the
	/// result is 0.4; when stepCount reaches 0 the lerp gives 0.4 and the result is 0.6.
	/// </summary>
	public static float getAnimInterp(){
		
		float origInterp = origDeathChestCounterVal / (float)saveData.deathChestCountdownVal();
		
		// Max keeps the end point at zero when more was walked than the countdown held.
		float currentInterp = Mathf.Max(0, origDeathChestCounterVal - origStepCount) / (float)saveData.deathChestCountdownVal(); 
		
		
		return 1f - Mathf.Lerp(origInterp, currentInterp, 1f - (stepCount / origStepCount));
	}
	
	/// <summary>
	/// Colours the revive button red and shows a red message when money is below the revive cost,
	/// or uses the affordable colours and the blue message otherwise. It then records the money it
	/// checked.
	/// </summary>
	public static void setDeathChestButton(){
		
		if(saveData.data.playerMoney.getVal() < player.getReviveCost()){
			deathChestButton.guiText.color = color.rgb(255, 60, 60);
			deathChestButton.guiTexture.color = color.rgb(100, 0, 0);
			
			deathChestDesc.guiText.text = color.hexRed + "You can't afford to revive yourself." + color.hexEnd;
			
		} else {
			deathChestButton.guiText.color = color.rgb(255, 210, 5);
			deathChestButton.guiTexture.color = color.rgb(150, 120, 90);
			
			deathChestDesc.guiText.text = color.hexBlue + "Bring yourself back from the dead!" + color.hexEnd;
		}
		
		// Compared during waitForPurchase to detect a change in money.
		lastPlayerMoney = saveData.data.playerMoney.getVal();
	}
	
	/// <summary>
	/// Chooses the wizard message for the revive offer. When the player can pay: a free-revive
	/// message if freeRevive is 1, otherwise a buy offer with a wizardNo second button. When the
	/// player can't pay: a sad message plus the buy buttons.
	/// </summary>
	public static void setReviveMessage(){
		if(saveData.data.playerMoney.getVal() >= player.getReviveCost()){
			
			if(player.freeRevive.getVal() == 1){
				wizardMessages.newMessage(
							  messageType.free_revive,
							  messageType.none,
							  moodType.info,
							  messageCloseType.changeTile,
							  true,
							  true);
			} else {
				
				wizardMessages.newMessage(
					messageType.can_buy_revive, 
					messageType.wizardNo, 
					moodType.info,
					messageCloseType.changeTile,
					true,
					true);
			}
			
		} else {
			wizardMessages.newMessage(
				messageType.buy_revive, 
				messageType.wizardNo, 
				moodType.sad,
				messageCloseType.changeTile,
				true,
				true);
			wizardMessages.setBuyButtons(true, -0.01f);
			wizardMessages.setBuyButtonsText();
		}
		
	}
	
	public static void update(){
		
		// First frame after init(): saves, reports the score for the endless quest, chooses the
		// first phase and returns.
		if(state == deathScreenState.show_init){
			saveData.save();
			
			if(questMenu.currentQuest().t == questType.scroll_endless){
				gameCenter.ReportScoreSilent();
			}
			
			// Default when there is no chest: the plain restart menu.
			state = deathScreenState.show_restartButton;
			subState = deathScreenState.waitForNoInput;
			
			lastState = deathScreenState.none;
			
			time = Time.time;
			
			// The chest appears only when some distance was travelled and getMyTile() is negative.
			// The revive offer comes first only if no portal was used and a revive tile was
			// recorded, meaning reviveI and reviveJ are both at least 0.
			if(player.getTravelDistanceVal() > 0 && player.getMyTile() < 0){
				state = deathScreenState.show_mystery;
				subState = deathScreenState.show_init;
				time = Time.time;
				
				if(!portalUsed && player.reviveI >= 0 && player.reviveJ >= 0){
					state = deathScreenState.show_revive;
				} else {
					wizardMessages.newMessage(player.deathType, messageType.restartMenu, moodType.sad, messageCloseType.changeTile, true, true);
				}
				
				// Reset so the next death is not affected by this one.
				portalUsed = false;
			} else {
				wizardMessages.newMessage(player.deathType, messageType.restartMenu, moodType.sad, messageCloseType.changeTile, true, true);
			}

			return;
		}
		else if(state == deathScreenState.show_revive){
			// Grows the root's height toward origScale.y. At a rate of 15 times deltaTime, at 60
			// fps about a quarter of the remaining gap closes each frame.
			Vector3 ls = deathChestRoot.trans.localScale;
			ls.y = Mathf.Lerp(deathChestRoot.trans.localScale.y, deathChestRoot.origScale.y, Time.deltaTime * 15);
			deathChestRoot.trans.localScale = ls;
			
			// First frame of the revive offer: activates the panel, fills the button with the cost
			// and sets the text scales to zero so they grow in during show.
			if(subState == deathScreenState.show_init){
				deathChestReviveIcon.set(true);
				deathChestRoot.go.SetActive(true);
				subState = deathScreenState.show;
				
				ls = deathChestRoot.trans.localScale;
				ls.y = Mathf.Lerp(deathChestRoot.trans.localScale.y, 0f, Time.deltaTime * 15);
				deathChestRoot.trans.localScale = ls;
				
				
				
				int val = player.getReviveCost();
				deathChestButton.set(true);
				deathChestButton.guiText.text = '±' + val.ToString();
				deathChestButton.transform.localScale = Vector3.zero;
				// The button colour and the message depend on current money, so both are set again
				// whenever this step reruns.
				setDeathChestButton();
				setReviveMessage();
				
				deathChestName.transform.localScale = Vector3.zero;
				deathChestDesc.transform.localScale = Vector3.zero;
				deathChestDesc.set(true);
				deathChestCounter.transform.localScale = Vector3.zero;
				deathChestName.guiText.text = "Revive!";
				
				// A release is needed before the first tap on the revive screen counts.
				inputState = deathScreenState.waitForNoInput;
				
			
	
			} else if(subState == deathScreenState.show){
				deathChestName.transform.localScale = Vector3.Lerp(deathChestName.transform.localScale, deathChestName.origScale, Time.deltaTime * 15);
				deathChestDesc.transform.localScale = Vector3.Lerp(deathChestDesc.transform.localScale, deathChestDesc.origScale, Time.deltaTime * 15);
				
				if(inputState != deathScreenState.waitForBounce){
					// Pulses the button between 0.925 and 1.0 of its size; paused while a bounce
					// animation controls the scale.
					float scalar = (0.925f + (((Mathf.Sin(Time.time * 7.5f) + 1f) / 2f) * 0.075f));
					deathChestButton.transform.localScale = Vector3.Lerp(deathChestButton.transform.localScale, deathChestButton.origScale * scalar, Time.deltaTime * 15);
				}
				
				if(inputState == deathScreenState.waitForNoInput){
					if(!UnityEngine.Input.GetMouseButton(0)){
						inputState = deathScreenState.waitForInput;
					}
				}else if(inputState == deathScreenState.waitForInput){
					if(UnityEngine.Input.GetMouseButton(0)){
						
						// The revive button counts only when affordable. The money is taken at
						// once, and the restart waits for the bounce.
						if(saveData.data.playerMoney.getVal() >= player.getReviveCost()){
							if(deathChestButton.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
								sound.play(sound.thisScript.purchase);
								saveData.data.giveMoney(-player.getReviveCost());
								inputState = deathScreenState.waitForBounce;
								nextState = deathScreenState.restart;
								deathChestButton.bounceInx = 0;
								time = Time.time;
								return;
							}
						}
						
						// Each button sets nextState and waitForBounce and returns, so its action
						// runs only after its bounce animation ends.
						if(wizardMessages.earnButtonEnabled){
							if(wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
								inputState = deathScreenState.waitForBounce;
								nextState = deathScreenState.waitForAd;
								wizardMessages.button1.bounceInx = 0;
								sound.play(sound.thisScript.gui_button_press);
								time = Time.time;
								return;
							}
						}
						
						if(wizardMessages.buyButtonEnabled){
							if(wizardMessages.button2.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
								inputState = deathScreenState.waitForBounce;
								nextState = deathScreenState.waitForPurchase;
								wizardMessages.button2.bounceInx = 0;
								sound.play(sound.thisScript.gui_button_press);
								time = Time.time;
								return;
							}
						}
						
						// button3 declines the revive and moves on to the chest.
						if(wizardMessages.button3.guiTexture.enabled){
							if(wizardMessages.button3.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
								sound.play(sound.thisScript.wizard_no);
								sound.play(sound.thisScript.gui_button_press);
								inputState = deathScreenState.waitForBounce;
								nextState = deathScreenState.show_mystery;
								wizardMessages.button3.bounceInx = 0;
								time = Time.time;
								return;
							}
						}
						
						inputState = deathScreenState.waitForNoInput;
					}
				}
				
				else if(inputState == deathScreenState.waitForBounce){
					// bounce() returning false means its animation is done; only then does the
					// chosen action start.
					if(nextState == deathScreenState.waitForAd){
						if(!wizardMessages.button1.bounce()){
							unityAds.showIncentivisedAd();
							
							// inputState becomes waitForAd or waitForPurchase, which the branches
							// further down handle.
							inputState = nextState;
						}
					} else if(nextState == deathScreenState.waitForPurchase){
						if(!wizardMessages.button2.bounce()){
							iaps.initPurchase("coins_500");
							inputState = nextState;
						}
					} else if(nextState == deathScreenState.show_mystery){
						// Declining hides the revive panel and starts the chest from show_init. A
						// portal death gets the happy mood and any other death the sad one.
						if(!wizardMessages.button3.bounce()){
							deathChestReviveIcon.set(false);
							deathChestRoot.go.SetActive(false);
							deathChestButton.set(false);
							state = deathScreenState.show_mystery;
							subState = deathScreenState.show_init;
							inputState = deathScreenState.waitForNoInput;
							time = Time.time;
							
							if(player.deathType == messageType.portal_enter){
								wizardMessages.newMessage(player.deathType, messageType.restartMenu, moodType.happy, messageCloseType.changeTile, true, true);
							} else {
								wizardMessages.newMessage(player.deathType, messageType.restartMenu, moodType.sad, messageCloseType.changeTile, true, true);
							}
						}
					} else if(nextState == deathScreenState.restart){
						// After the revive bounce, _setup is switched to
						// showInterstitialAfterRevive. waitForInterstitial has no branch here, so
						// nothing happens until nextState becomes interstitialComplete.
						if(!deathChestButton.bounce()){
							_setup.state = gameState.showInterstitialAfterRevive;
							nextState = deathScreenState.waitForInterstitial;
						}
					} else if(nextState == deathScreenState.interstitialComplete){
						// Puts the player at the saved revive position and restarts with
						// _setup.restart(false). It then emits portal sparks at floor height 0.075
						// and plays the teleport sound.
						Vector3 v = player.revivePos;
						
						deathChestRoot.go.SetActive(false);
						
						player.controller.trans.position = v;
						player.currentPosition = v;
						_setup.restart(false);
						wizardMessages.newMessage(messageType.revive, messageType.none, moodType.info, messageCloseType.wait5, true, false);
						
						
						Vector3 ppos = player.controller.trans.position;
						ppos.y = 0.075f;
						animatedObstacle.portal_sparks.trans.position = ppos;
						animatedObstacle.portal_sparks.pe.Emit();
						sound.play(sound.thisScript.teleport);
					}
				} else if(inputState == deathScreenState.waitForAd){
					// Re-runs the revive setup so cost, colour and message are recomputed from
					// current money; that setup also resets inputState.
					subState = deathScreenState.show_init;
				} else if(inputState == deathScreenState.waitForPurchase){
					// purchaseLock is held while the purchase is pending. A true result from
					// processIAP() returns to the show step, and any change in money meanwhile
					// recolours the button.
					player.purchaseLock = true;
					
					if(iaps.processIAP()){
						subState = deathScreenState.show;
					} else if(lastPlayerMoney != saveData.data.playerMoney.getVal()){
						lastPlayerMoney = saveData.data.playerMoney.getVal();
						setDeathChestButton();
					}
				}
				
			}
		}
		
		else if(state == deathScreenState.show_mystery){
			
			// The chest waits 1 s from time before drawing anything.
			if(subState == deathScreenState.show_init){
				if(Time.time - time < 1.0f){
					return;
				}
			}
			
			Vector3 a = deathChestRoot.trans.localScale;
			a.y = Mathf.Lerp(deathChestRoot.trans.localScale.y, deathChestRoot.origScale.y, Time.deltaTime * 15);
			deathChestRoot.trans.localScale = a;
			
			deathChestGO.trans.localScale = Vector3.Lerp(deathChestGO.trans.localScale, deathChestGO.origScale, Time.deltaTime * 15);
			
			// Pulses the reward model's colour between black and 35% of the way to white.
			deathChestMysteryObj.MR.sharedMaterial.color = Color.Lerp(Color.black, Color.white, (((Mathf.Sin(Time.time * 10f) + 1f) / 2f) * 0.35f));
			
			
			// First frame of the chest: freezes the chest on the first idle frame, shows the
			// counter and sets up the drain.
			if(subState == deathScreenState.show_init){
				deathChestButton.set(false);
				deathChestReviveIcon.set(false);
				deathChestCamera.camera.enabled = true;
				
				deathChestGO.animation.Rewind("unlock");
				deathChestGO.animation.Stop();
				deathChestGO.animation["idle"].speed = 0f;
				deathChestGO.animation.Play("idle");
				deathChestGO.animation["idle"].time = 0f;
				
				deathChestRoot.go.SetActive(true);
				
				
				deathChestCamera.camera.enabled = true;
				deathChestGO.go.SetActive(true);
				
				stepCount = player.getTravelDistanceVal();
				origStepCount = stepCount;
				
				// Drain speed: the whole distance would take 1.5 s, but if that rate is under
				// 1/fixedDeltaTime per second the drain takes 1 s. With fixedDeltaTime 0.02 the
				// limit is 50. A distance of 60 gives 40, which is below 50, so 60 per second is
				// used; a distance of 300 gives 200 per second over 1.5 s.
				float spacing = stepCount / (1.5f);
				
				if(spacing < (1d / Time.fixedDeltaTime)){
					spacing = stepCount / (1f);
				}
				
				stepCountDelta = spacing;
				
				origDeathChestCounterVal = saveData.data.getDeathChestCountdown().getVal();
				
				deathChestCounter.guiText.text = player.getTravelDistanceString(saveData.data.getDeathChestCountdown().getVal());
				
				deathChestCounter.setAll(true);
				deathChestCounter.transform.localScale = deathChestCounter.origScale;

				
				time = Time.time;
				
				deathChestGO.animation.Play("keymove");
				deathChestGO.animation["keymove"].speed = 0f;
				// Starts the key at the used-up share of the countdown, the same value
				// getAnimInterp() returns before the drain.
				deathChestGO.animation["keymove"].normalizedTime = 1f - (origDeathChestCounterVal / (float)saveData.deathChestCountdownVal());
				
				
				deathChestName.transform.localScale = deathChestName.origScale;
				deathChestDesc.transform.localScale = Vector3.zero;
				deathChestDesc.set(false);
				
				a = deathChestRoot.trans.localScale;
				a.y = Mathf.Lerp(deathChestRoot.trans.localScale.y, deathChestRoot.origScale.y, Time.deltaTime * 15);
				deathChestRoot.trans.localScale = a;
				
				deathChestGO.trans.localScale = Vector3.Lerp(deathChestGO.trans.localScale, deathChestGO.origScale, Time.deltaTime * 15);
				
				deathChestName.guiText.text = "What's in the <color=#d232ff>Mystery Chest?</color> . . . ";
				
				
				
				subState = deathScreenState.show_wait;
				
				// Matches the dotted line to the key's start; the value runs from 2 when nothing
				// is used up to 0 when all is used up.
				dottedLine.SetFloat("_UVInterp", 2f - (getAnimInterp() * 2f));
			}
			else if(subState == deathScreenState.show_wait){
				// A 0.5 s pause before the drain starts.
				if((Time.time - time) > 0.5){
					
					time = Time.time;
					subState = deathScreenState.show_keymove;
				}
			} else if(subState == deathScreenState.show_keymove){
				player.travelDistance.guiText.color = Color.white;
				// Runs for at least 1 s, and for as long as stepCount is above zero.
				if(stepCount > 0 || ((Time.time - time) < 1.0f)){

					// Counter value from the saved countdown toward that value minus the distance
					// (never below zero), by the share already drained; computed before this
					// frame's drain.
					float counterVal = Mathf.Lerp(origDeathChestCounterVal, Mathf.Max(0, origDeathChestCounterVal - origStepCount), 1f - (stepCount / origStepCount));

					stepCount -= stepCountDelta * Time.deltaTime;
					stepCount = Mathf.Max(stepCount, 0);
				
					
					player.travelDistance.guiText.text = player.getTravelDistanceString((int)stepCount);
					
					
					deathChestCounter.guiText.text = player.getTravelDistanceString(Mathf.RoundToInt(counterVal));
					
					
					float animInterp = getAnimInterp();
					
					sound.ticker.volume = 1.0f;
					
					// Ticker pitch rises from 0.75 to 1.15 as the key moves.
					sound.ticker.pitch = Mathf.Lerp(0.75f, 1.15f, animInterp);
					
					deathChestGO.animation["keymove"].normalizedTime = animInterp;
					
					dottedLine.SetFloat("_UVInterp", 2f - (animInterp * 2f));
					
					// Small sine jitter, applied 2.5 times on the distance text and 0.5 times on
					// the counter.
					float sineXoffset = Mathf.Sin(Time.time * 50f) * 0.0035f;
					float sineYoffset = Mathf.Sin(Time.time * 75f) * 0.0035f;
					
					Vector3 shakeV = new Vector3(sineXoffset, sineYoffset, 0f);
					
					player.travelDistance.transform.localPosition = player.travelDistance.origPosition + (shakeV * 2.5f);
					deathChestCounter.transform.localPosition = deathChestCounter.origPosition + (shakeV * 0.5f);
					
					float flashR = (Mathf.Sin(Time.time * 50f) + 1f) * 0.5f;
					
					player.travelDistance.guiText.color = Color.Lerp(player.travelDistance.origTextColor, color.rgb(250, 200, 0), flashR);
					deathChestCounter.guiText.color = Color.Lerp(deathChestCounter.origTextColor, deathChestCounter.origTextColor * 2f, flashR);
					
					deathChestGO.animation["keyshake"].speed = 1.0f;
					// Layer 10 puts keyshake above the other clips, and the mixing transform from
					// setup() limits it to the key.
					deathChestGO.animation["keyshake"].layer = 10;
					deathChestGO.animation.Play("keyshake");
					
				} else {
					
					
					// Drain finished: stops the shake on its first frame and restores text colours
					// and positions.
					deathChestGO.animation.Play("keyshake");
					deathChestGO.animation["keyshake"].time = 0;
					deathChestGO.animation["keyshake"].speed = 0f;
					player.travelDistance.guiText.color = player.travelDistance.origTextColor;
					
					deathChestCounter.guiText.color = deathChestCounter.origTextColor;
					
					player.travelDistance.transform.localPosition = player.travelDistance.origPosition;
					deathChestCounter.transform.localPosition = deathChestCounter.origPosition;
					
					
					// Applies the whole distance to the saved countdown at once. At zero or less
					// the chest opens and the overshoot carries over: with a full countdown of
					// 1000, a stored 100 and a distance of 250, val is -150 and the new countdown
					// is 850.
					int val = saveData.data.getDeathChestCountdown().getVal();
					
					val -= (int)origStepCount;
					
					saveData.data.deathChestCountdown.set(val);
					
					if(val <= 0){
						sound.play(sound.thisScript.mystery_check_unlock);
						
						deathChestCounter.guiText.text = player.getTravelDistanceString(0);
						
						deathChestGO.animation.Play("unlock");
						
						saveData.data.deathChestCountdown.set(Mathf.Max(0, saveData.deathChestCountdownVal() - Mathf.Abs(val)));
						
						subState = deathScreenState.show_unlock;
						
						addSparks = true;
					} else {
						// The countdown is not used up, so the chest phase moves to its restart
						// menu.
						sound.playClip(sound.thisScript.restart_button_appear, 1f, 1f);
						subState = deathScreenState.show_restartButton;
						time = Time.time;
					}
				}
			} else if(subState == deathScreenState.show_unlock){
				// The reward appears once the unlock clip passes 1.95 s; addSparks limits the
				// reward roll to one frame.
				if(deathChestGO.animation["unlock"].time > 1.95f){
					if(addSparks){
						bool gaveMoney = setMysteryObject();
						deathChestSparks.pe.Emit();
						
						if(gaveMoney){
							deathChestCoins.pe.Emit();
						}
						
						addSparks = false;
						
						wizardMessages.questInfo_Text.guiText.text = "You unlocked the <color=#d232ff>Mystery Chest</color>!\n\n";
						
						deathChestCounter.transform.localScale = Vector3.zero;
					}
					
					deathChestName.transform.localScale = Vector3.Lerp(deathChestName.transform.localScale, deathChestName.origScale, Time.deltaTime * 15);
					deathChestDesc.transform.localScale = Vector3.Lerp(deathChestDesc.transform.localScale, deathChestDesc.origScale, Time.deltaTime * 15);
					
					deathChestDesc.set(true);
				} else {
					// Before that point the name shrinks and the description stays hidden.
					deathChestName.transform.localScale = Vector3.Lerp(deathChestName.transform.localScale, Vector3.zero, Time.deltaTime * 25);
					deathChestDesc.transform.localScale = Vector3.zero;
				}
				
				// At 95% of the unlock clip the restart menu appears.
				if(deathChestGO.animation["unlock"].normalizedTime >= 0.95f){
					
					sound.playClip(sound.thisScript.restart_button_appear, 1f, 1f);
					subState = deathScreenState.show_restartButton;
					time = Time.time;
				}
			} else if(subState == deathScreenState.show_restartButton){
				
				if(lastState != subState){
					lastState = subState;
				}

				
				deathChestName.transform.localScale = Vector3.Lerp(deathChestName.transform.localScale, deathChestName.origScale, Time.deltaTime * 15);
				deathChestDesc.transform.localScale = Vector3.Lerp(deathChestDesc.transform.localScale, deathChestDesc.origScale, Time.deltaTime * 15);
				
				// The buttons stay hidden at zero scale for 0.25 s. Then the message text slides
				// back to its original height and the buttons are enabled, with button2 shown only
				// where gameCenter can be used.
				if((Time.time - time) > 0.25){
					
					Vector3 tP = wizardMessages.questInfo_Text.trans.localPosition;
					
					
					tP.y = Mathf.Lerp(tP.y, wizardMessages.questInfo_Text.origPos.y, Time.deltaTime * 10);
					
					wizardMessages.questInfo_Text.trans.localPosition = tP;
					
					wizardMessages.button1.set(true);
					
					if(gameCenter.canUseGameCenter()){
						wizardMessages.button2.set(true);
					}
					
					checkShouldRestart();
				} else {
					wizardMessages.button1.set(false);
					wizardMessages.button2.set(false);
					
					wizardMessages.button1.transform.localScale = Vector3.zero;
					wizardMessages.button2.transform.localScale = Vector3.zero;
				}
				
				
			}
		} else if(state == deathScreenState.show_restartButton){
			
			// show_init set lastState to none, so the score is reported on the first frame only.
			// Coming back from gameCenter keeps lastState, so the score is not reported again.
			if(lastState != state){
				
				lastState = state;
				
				// send score to gamecenter
				gameCenter.ReportScoreSilent();
			}
			
			if((Time.time - time) > 0.25){
				
				Vector3 tP = wizardMessages.questInfo_Text.trans.localPosition;
				
				
				tP.y = Mathf.Lerp(tP.y, wizardMessages.questInfo_Text.origPos.y, Time.deltaTime * 10);
				
				wizardMessages.questInfo_Text.trans.localPosition = tP;
				
				wizardMessages.button1.set(true);
				
				if(gameCenter.canUseGameCenter()){
					wizardMessages.button2.set(true);
				}
				
				checkShouldRestart();
					
			} else {
				wizardMessages.button1.set(false);
				wizardMessages.button2.set(false);
				
				wizardMessages.button1.transform.localScale = Vector3.zero;
				wizardMessages.button2.transform.localScale = Vector3.zero;
			}
		} else if(state == deathScreenState.gameCenter){
			
			// Keeps the pressed button2 bouncing while this phase runs.
			wizardMessages.button2.bounce();
			
			// Saves the button text, starts gameCenter and changes the label to loading.
			if(subState == deathScreenState.gameCenter_init){
				origWizardText = wizardMessages.button2.guiText.text;
				gameCenter.state = gameCenterState.init;
				subState = deathScreenState.gameCenter_show;
				wizardMessages.button2.guiText.text = color.hexPurple + "Loading..." + color.hexEnd;
				time = Time.time;
			} else if(subState == deathScreenState.gameCenter_show){
				// Adds one dot every 0.3 s, cycling through 0, 1, 2 and 3 dots.
				if((Time.time - time) > 0.3){
					loadingInx++;
					time = Time.time;
				}
				
				if(loadingInx >= 4){
					loadingInx = 0;
				}
				
				string dots = "";
				for(int i=0; i<loadingInx; i++){
					dots += ".";
				}
				
				wizardMessages.button2.guiText.text = color.hexPurple + "Loading" + dots + color.hexEnd;
				
				// gameCenter.update() is polled each frame until it reports done or error.
				gameCenter.update();
				
				if(gameCenter.state == gameCenterState.done){
					wizardMessages.button2.guiText.text = origWizardText;
					state = deathScreenState.show_restartButton;
				} else if(gameCenter.state == gameCenterState.error){
					subState = deathScreenState.gameCenter_error;
				}
			} else if(subState == deathScreenState.gameCenter_error){
				// Shows the error message once; the targetType2 check keeps it from being issued
				// again every frame.
				if(wizardMessages.currentMessage.targetType2 != messageType.wizardOK){
					wizardMessages.currentMessage.currentType2 = messageType.none;
					wizardMessages.newMessage(messageType.gameCenter_error, messageType.wizardOK, moodType.sad, messageCloseType.changeTile, true, true);
					inputState = deathScreenState.waitForNoInput;
				}
				
				if(inputState == deathScreenState.waitForNoInput){
					if(!UnityEngine.Input.GetMouseButton(0)){
						inputState = deathScreenState.waitForInput;
					}
				} else if(inputState == deathScreenState.waitForInput){
					if(UnityEngine.Input.GetMouseButton(0)){
						// Tapping button3 returns to the restart menu with the usual death
						// message.
						if(wizardMessages.button3.guiTexture.enabled){
							if(wizardMessages.button3.hitBox.guiTexture.GetScreenRect().Contains(UnityEngine.Input.mousePosition)){
								wizardMessages.newMessage(player.deathType, messageType.restartMenu, moodType.sad, messageCloseType.changeTile, true, false);
								state = deathScreenState.show_restartButton;
							}
						}
						
						inputState = deathScreenState.waitForNoInput;
					}
				}
			}
		}
		
	}


}
