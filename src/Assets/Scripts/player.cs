/*
 * Static player controller for a grid-based runner. All player state lives in static fields and is
 * shared with the camera, light, GUI and menu helpers here. setup must run first: it builds the
 * controller and camera roots, the character instance, the GUI and light handles and the body mesh
 * holders, and every other method dereferences these. Each frame, update reads input and samples
 * the obstacle flags under and just ahead of the player through creep.getObstacle. It then drives
 * the state machine: none/run/bump move the player, fall/trip/portal each lead into dead, and read
 * handles dialog taps. The updateX helpers then turn the shared position, state and timers into
 * camera, lighting and HUD output.
 */
using UnityEngine;
using System.Collections.Generic;

public class player
{
	/// <summary>
	/// Axis-aligned unit direction chosen from input; zero means standing. Walls, hazards ahead,
	/// falls and finished messages set it back to zero to stop the player.
	/// </summary>
	public static Vector3 travelDir = Vector3.zero;
	/// <summary>
	/// Last non-zero travel direction. update eases the controller rotation toward it, so the
	/// player keeps facing the same way after stopping.
	/// </summary>
	public static Vector3 rotDir = new Vector3(0, 0, 1);
	/// <summary>
	/// Eased toward maxTravelSpeed while running; hurt windows, webs, pits, speed boxes, shoes and
	/// conveyor blocks clamp it to fractions of the maximum.
	/// </summary>
	public static float travelSpeed = 0;
	public static float maxTravelSpeed = 0.35f;
	/// <summary>
	/// Probe distance unit: obstacles are sampled 0.5 and 1.25 radius ahead, and conveyor block
	/// edges are widened by 1.25 radius.
	/// </summary>
	public static float radius = 0.05f;
	public static playerState state = playerState.none;
	public static gameAsset controller;
	public static gameAsset camera;
	public static gameAsset cameraRoot;
	public static gameAsset charRoot;
	/// <summary>
	/// While falling, only its y component is kept; it decreases each frame and is added to the
	/// position, so the drop speeds up.
	/// </summary>
	public static Vector3 pushVec = Vector3.zero;
	public static gameAsset torchFire;
	public static gameAsset torchGA;
	public static gameAsset headGA;
	public static gameAsset bodyGA;
	public static gameAsset leftShoeGA;
	public static gameAsset rightShoeGA;
	
	/// <summary>
	/// Snapshot of the controller position written by updateCurrentPosition; read by lights, travel
	/// distance, log checks and splash placement.
	/// </summary>
	public static Vector3 currentPosition;
	public static gameAsset vignette;
	/// <summary>
	/// Target for the camera root, smoothed in updateCamera; its y is always forced to 0.
	/// </summary>
	public static Vector3 camPos;
	/// <summary>
	/// Added to the camera's Euler angles in degrees and decayed by 0.95 on every updateCamera
	/// call; lowering a gate raises it to at least 0.125.
	/// </summary>
	public static float cameraShake = 0;
	
	public static int playerX;
	
	public static int playerI;
	public static int playerJ;

	public static menuState subState;
	
	/// <summary>
	/// Cached strings "0" to "4999", filled in setup, so per-frame HUD text can reuse an existing
	/// string rather than format a new one.
	/// </summary>
	public static List<string> travelDistanceStrings = new List<string>();

	public static gameAsset light_shadow;
	public static gameAsset light_point;

	public static Color origAmbience;

	public static bool onSolidGround = true;
	
	/// <summary>
	/// Alternated between the two jump clips each time a jump starts.
	/// </summary>
	public static string jumpStr = "jump_01";
	/// <summary>
	/// -1 means no jump is running; otherwise seconds since the jump started, compared with
	/// jumpLength, which is replaced by the clip's length at the start of each jump.
	/// </summary>
	public static float jumpTime = -1;
	public static float jumpLength = 0.4f;

	public static float tripTime = 0;
	public static float fallTime = 0;
	public static float portalTime = 0;

	public static tile currentTile;
	
	/// <summary>
	/// Tile index cached by updateCurrentPosition from getMyTile; negative values lie beyond the
	/// start area.
	/// </summary>
	public static int myTile = 0;
	
	/// <summary>
	/// Grid cell last reported by creep; a change of cell is what sets inputLock under the
	/// one-block-walk bonus.
	/// </summary>
	public static int currentI = 0;
	public static int currentJ = 0;
	
	public static GUIItem travelDistance;
	public static GUIItem bestTravelDistance;
	public static GUIItem bestNew;
	public static GUIItem bestTravel;
	
	public static GUIItem playerMoney;
	public static bool usedPortal = false;
	
	public static messageType restartMessage;
	public static messageType deathType;
	/// <summary>
	/// -1 means no recent hit; updatePlayerProtection resets it to -1 once 0.65 s have passed.
	/// </summary>
	public static float lastHurtTime = -1;
	
	/// <summary>
	/// Revive point set by triggerRevive; Vector3.zero is read as "no revive point yet" to decide
	/// whether to show the first revive message.
	/// </summary>
	public static Vector3 revivePos;
	public static int reviveI = -1;
	public static int reviveJ = -1;
	public static int reviveTile = -1;
	
	/// <summary>
	/// Holds 1 when the next revive is free (getReviveCost returns 0); set when a lag spike came
	/// shortly before a death.
	/// </summary>
	public static intVal freeRevive;
	
	public static bool dead = false;
	
	/// <summary>
	/// Discards all input until a frame with no mouse button and no key held.
	/// </summary>
	public static bool inputLock = false;
	/// <summary>
	/// Discards all input until a purchase message is confirmed in the read state.
	/// </summary>
	public static bool purchaseLock = false;
	
	public static bool newCollectable = false;

	/// <summary>
	/// Cleared at the start of a fall so the splash or scream plays only once for that death.
	/// </summary>
	public static bool splashed = true;
	/// <summary>
	/// Time of the last frame whose lagDelta exceeded the remote threshold; -100 means none recent.
	/// </summary>
	public static float lastLag = 0;

	/// <summary>
	/// Last position that was neither on a wall nor on a stay cell; wall contact snaps back to it,
	/// and pit edges ease toward it.
	/// </summary>
	public static Vector3 lastValidPos;
	/// <summary>
	/// Position at the last water or lava splash; a new splash is emitted only after the player has
	/// moved.
	/// </summary>
	public static Vector3 lastPos;
	
	public static void setup()
	{
		// Starts with no free revive, and with lastLag far enough in the past that no lag window
		// is open.
		freeRevive = new intVal(0);
		lastLag = -100;
		
		GameObject _ct = new GameObject("_playerController");
		controller = new gameAsset(_ct, false);

		GameObject _ct2 = new GameObject("_cameraRoot");
		cameraRoot = new gameAsset(_ct2, false);

		// The existing scene camera is put under cameraRoot, so updateCamera can move the root in
		// world space and pose the camera locally.
		camera = new gameAsset(GameObject.Find("mainCamera"), false);

		camera.trans.parent = cameraRoot.trans;
		charRoot = new gameAsset(Object.Instantiate(_setup.thisScript.mainCharGO) as GameObject, false);
		charRoot.trans.parent = controller.trans;
		
		// Scaling the controller also shrinks the character instance that was just parented under
		// it.
		controller.trans.localScale *= 0.35f;
		
		bestNew = new GUIItem(GameObject.Find("_GUI_bestNew"));
		// The "new best" label stays hidden until updateTravelDistance records a new best.
		bestNew.set(false);

		bestTravel = new GUIItem(GameObject.Find("_GUI_bestSteps"));
		bestTravel.set(true);

		bestTravelDistance = new GUIItem(GameObject.Find("_GUI_bestStepsVal"));
		bestTravelDistance.set(true);
		
		travelDistance = new GUIItem(GameObject.Find("_GUI_stepsVal"));
		travelDistance.set(true);
		
		// 5000 entries, so indices 0 to 4999 can be served from the cache.
		for(int q = 0; q < 5000; q ++)
		{
			travelDistanceStrings.Add(q.ToString());
		}
		
		playerMoney = new GUIItem(GameObject.Find("_GUI_coinsVal"));
		playerMoney.set(true);

		light_point = new gameAsset(GameObject.Find("light_point"), false);
		// The point light follows the torch bone at its origin until a death detaches it.
		light_point.trans.parent = GameObject.Find("torchPoint").transform;
		light_point.trans.localPosition = Vector3.zero;
		light_shadow = new gameAsset(GameObject.Find("light_shadow"), false);
		// Kept so updateLights can blend from the scene's original ambient colour.
		origAmbience = RenderSettings.ambientLight;
		
		vignette = new gameAsset(GameObject.Find("_GUI_vignette"), false);

		torchFire = new gameAsset(GameObject.Find("torchFire"), false);
		
		// 0.05 is the centre of a 0.1-unit grid cell: the snapping code centres on floor(v*10)/10
		// + 0.05.
		controller.trans.position = new Vector3(0.05f, 0, 0.05f);
		
		// Only the renderers that exist at this point get the character material; the mesh holders
		// built below set it themselves.
		MeshRenderer[] s = controller.go.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer e in s)
		{
			e.sharedMaterial = _setup.thisScript.mainCharMat;
		}
		
		// Head, body and both feet each get a holder object with an identity local transform under
		// the named bone, plus a MeshFilter that is given no mesh here and a renderer using the
		// character material.
		GameObject _headMeshInitial = new GameObject("playerHead_mesh");
		_headMeshInitial.transform.parent = GameObject.Find("playerHead").transform;
		_headMeshInitial.transform.localPosition = Vector3.zero;
		_headMeshInitial.transform.localEulerAngles = Vector3.zero;
		_headMeshInitial.transform.localScale = Vector3.one;
		_headMeshInitial.AddComponent<MeshFilter>();
		MeshRenderer _headMR = _headMeshInitial.AddComponent<MeshRenderer>();
		_headMR.sharedMaterial = _setup.thisScript.mainCharMat;

		GameObject _bodyMeshInitial = new GameObject("playerBody_mesh");
		_bodyMeshInitial.transform.parent = GameObject.Find("playerBody").transform;
		_bodyMeshInitial.transform.localPosition = Vector3.zero;
		_bodyMeshInitial.transform.localEulerAngles = Vector3.zero;
		_bodyMeshInitial.transform.localScale = Vector3.one;
		_bodyMeshInitial.AddComponent<MeshFilter>();
		MeshRenderer _bodyMR = _bodyMeshInitial.AddComponent<MeshRenderer>();
		_bodyMR.sharedMaterial = _setup.thisScript.mainCharMat;

		GameObject _leftShoeMeshInitial = new GameObject("playerLeftFoot_mesh");
		_leftShoeMeshInitial.transform.parent = GameObject.Find("playerLeftFoot").transform;
		_leftShoeMeshInitial.transform.localPosition = Vector3.zero;
		_leftShoeMeshInitial.transform.localEulerAngles = Vector3.zero;
		_leftShoeMeshInitial.transform.localScale = Vector3.one;
		_leftShoeMeshInitial.AddComponent<MeshFilter>();
		MeshRenderer _lshoeMR = _leftShoeMeshInitial.AddComponent<MeshRenderer>();
		_lshoeMR.sharedMaterial = _setup.thisScript.mainCharMat;

		GameObject _rightShoeMeshInitial = new GameObject("playerRightFoot_mesh");
		_rightShoeMeshInitial.transform.parent = GameObject.Find("playerRightFoot").transform;
		_rightShoeMeshInitial.transform.localPosition = Vector3.zero;
		_rightShoeMeshInitial.transform.localEulerAngles = Vector3.zero;
		_rightShoeMeshInitial.transform.localScale = Vector3.one;
		_rightShoeMeshInitial.AddComponent<MeshFilter>();
		MeshRenderer _rshoeMR = _rightShoeMeshInitial.AddComponent<MeshRenderer>();
		_rshoeMR.sharedMaterial = _setup.thisScript.mainCharMat;
		
		// Handles to the holders, so other code can reach the individual body parts.
		torchGA = new gameAsset(GameObject.Find("playerTorch"), false);
		headGA = new gameAsset(_headMeshInitial, false);
		bodyGA = new gameAsset(_bodyMeshInitial, false);
		leftShoeGA = new gameAsset(_leftShoeMeshInitial, false);
		rightShoeGA = new gameAsset(_rightShoeMeshInitial, false);
	}
	
	/// <summary>
	/// Player position flattened onto the ground plane.
	/// </summary>
	public static Vector3 getCurrentPosition()
	{
		return new Vector3(currentPosition.x, 0, currentPosition.z);
	}
	
	public static void updateLights()
	{
		// Depth drives the dimming: y = -0.325 gives 0.5, which puts the shadow light and the
		// ambient colour at 0.75 of their originals. Lerp clamps, so anything below -0.65 is fully
		// dimmed to half.
		float _val = Mathf.Abs(currentPosition.y / 0.65f);
		if(state == playerState.dead || state == playerState.fall)
		{
			// While falling or dead, the dimming instead follows the point light's own fade: an
			// intensity of 0.25 of the original gives 0.75.
			_val = 1 - (light_point.light.intensity / light_point.origLightIntensity);
		}
		
		light_shadow.light.intensity = Mathf.Lerp(light_shadow.origLightIntensity, light_shadow.origLightIntensity * 0.5f, _val);
		RenderSettings.ambientLight = Color.Lerp(origAmbience, origAmbience * 0.5f, _val);
	}
		
	public static int getReviveCost()
	{
		// A pending free revive makes the cost 0.
		if(freeRevive.getVal() == 1)
		{
			return(0);
		}
		else
		{
			// Twice the revive tile, scaled by how far past it the player is relative to twice the
			// quest's interpRange (capped at 1), with a floor of 5 and truncated to int. Example:
			// reviveTile 20, tile -30, interpRange 25 gives 40 * min(1, 30/50) = 24.
			int _val = Mathf.Abs(reviveTile);
			_val *= 2;
			_val = (int)Mathf.Max(5, _val * (Mathf.Min(1, (Mathf.Abs(getMyTile()) / (questMenu.currentQuest().interpRange * 2f)))));
			return(_val);
		}
	}
	
	public static float envTexDesat = 0;
	/// <summary>
	/// Eases the global _desat shader value toward 1 at rate deltaTime while dead by any cause
	/// except a portal, and back toward 0 about 2.5 times faster otherwise.
	/// </summary>
	public static void updateEnvTexDesat()
	{
		if(state == playerState.dead && deathType != messageType.portal_enter)
		{
			envTexDesat = Mathf.Lerp(envTexDesat, 1, Time.deltaTime);
		}
		else
		{
			envTexDesat = Mathf.Lerp(envTexDesat, 0, Time.deltaTime * 2.5f);
		}
		
		Shader.SetGlobalFloat("_desat", envTexDesat);
	}
	
	public static void setSuit()
	{
	}
	
	public static void updateSuit()
	{
	}
	
	public static void updateCoinValColor()
	{
		// While a toll or purchase message is up, the coin counter pulses between gold and red and
		// swells by up to 5%. sin(7.5t) mapped to 0..1 gives a period of about 0.84 s.
		if(wizardMessages.currentMessage.currentType == messageType.toll	||
		   wizardMessages.currentMessage.currentType == messageType.buy_item	||
		   wizardMessages.currentMessage.currentType == messageType.buy_quest	||
		   wizardMessages.currentMessage.currentType == messageType.buy_revive)
		{
			//CROSSFADE GOLD - RED
			playerMoney.guiText.color = Color.Lerp(color.rgb(255, 210, 55), color.rgb(255, 60, 60), (Mathf.Sin(Time.time * 7.5f) + 1f) / 2f);
			playerMoney.transform.localScale = playerMoney.origScale * (1 + (Mathf.Sin(Time.time * 7.5f) * 0.05f));
		}
		else
		{
			playerMoney.guiText.color = color.rgb(255, 210, 55);
			playerMoney.transform.localScale = playerMoney.origScale;
		}
	}
	
	/// <summary>
	/// The additive colour is reset to black on every call, so the red flash below shows only on
	/// frames where sin(50t) &gt; 0, about half of them.
	/// </summary>
	public static void updatePlayerProtection()
	{
		_setup.thisScript.mainCharMat.SetColor("_AddColor", Color.black);
		
		// A hit counts as recent if it falls inside the hearts hurt buffer while HP is above zero.
		bool _hurt = false;
		if(Time.time - hearts.lastHurt < hearts.hurtBuffer && hearts.playerHP.getVal() > 0)
		{
			_hurt = true;
		}
		
		// The window is open for 0.65 s after lastHurtTime, or while the hearts buffer is active.
		// During the first 0.5 s, speed is capped at half the maximum.
		if(lastHurtTime > 0 || _hurt == true)
		{
			if(Time.time - lastHurtTime < 0.65 || _hurt == true)
			{
				if(Mathf.Sin((Time.time) * 50) > 0)
				{
					_setup.thisScript.mainCharMat.SetColor("_AddColor", Color.red * 0.35f);
				}
				
				if(Time.time - lastHurtTime < 0.5 || _hurt == true)
				{
					travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.5f);
				}
			}
			else
			{
				// Closes the window, so later calls skip the flash until lastHurtTime is set
				// again.
				lastHurtTime = -1;
			}
		}
	}
	
	public static void updateCamera()
	{
		updateCamera(false);
	}
	/// <summary>
	/// instant snaps the camera root to the player; otherwise it follows smoothly.
	/// </summary>
	public static void updateCamera(bool instant)
	{
		if(instant)
		{
			camPos.z = controller.trans.position.z;
			camPos.x = controller.trans.position.x;
		}
		else
		{
			// z follows the player at rate 5. x follows at rate 2.5 with a clamp: a player at x =
			// 0.4 gives a target of 0.25.
			camPos.z = Mathf.Lerp(camPos.z, controller.trans.position.z, Time.deltaTime * 5f);
			float _val = Mathf.Min(0.25f, Mathf.Max((controller.trans.position.x), -0.25f));
			// On screens whose ratio is below 1, the target is x - 0.05 clamped to [-0.25, 0.15],
			// so x = 0.4 gives 0.15.
			if(resolution.currRatio < 1)
			{
				_val = Mathf.Min(0.15f, Mathf.Max((controller.trans.position.x - 0.05f), -0.25f));
			}
			camPos.x = Mathf.Lerp(camPos.x, _val, Time.deltaTime * 2.5f);
		}
		
		camPos.y = 0;
		
		Vector3 _localCamRot = new Vector3(35, 150, 0);
		Vector3 _localCamPos = camera.origLocalPos;
		// The noOrtho setting bit switches to a steeper view with fixed offsets and pins the
		// root's x to 0, so the camera stays centred across the corridor. Scroll_sphere quests sit
		// further back.
		if(((int)saveData.data.settings.getSettingsType() & (int)settingsType.noOrtho) > 0)
		{
			_localCamRot = new Vector3(50, 180, 0);
			
			if(questMenu.currentQuest().t != questType.scroll_sphere)
			{
				_localCamPos = new Vector3(0, 3.5f, 2.9f);
				if(Screen.orientation == ScreenOrientation.LandscapeLeft)
				{
					_localCamPos = new Vector3(0, 3f, 2.5f);
				}
			}
			else
			{
				_localCamPos = new Vector3(0, 4.5f, 3.9f);
			}
			
			camPos.x = 0;
		}
		
		// The decay happens once per call: 0.125 falls to about 0.0125 after 45 calls.
		cameraShake *= 0.95f;
		Vector3 _rndSphere = Random.onUnitSphere * cameraShake;
		camera.trans.localEulerAngles = _localCamRot + _rndSphere;
		camera.trans.localPosition = _localCamPos;
		cameraRoot.trans.position = camPos;
	}
	
	public static void updatePlayerMoney()
	{
		int _val = saveData.data.getMoney();
	
		// The cache is used only for 0 to 4998; negative or larger totals are formatted directly.
		if(_val >= 0 && _val < (travelDistanceStrings.Count - 1))
		{
			playerMoney.guiText.text = travelDistanceStrings[_val];
		}
		else
		{
			playerMoney.guiText.text = _val.ToString();
		}
		playerMoney.bounce();
	}
	
	public static string getTravelDistanceString(int val)
	{
		// Negative distances show as "0".
		val = Mathf.Max(val, 0);
		
		if(travelDistanceStrings.Count > val)
		{
			return(travelDistanceStrings[val]);
		}
		else
		{
			return(val.ToString());
		}
	}
	
	public static int getTravelDistanceVal()
	{
		int _myTilePos = getMyTile();
		
		// Tile 0 and above is the start area and counts as zero distance.
		if(_myTilePos >= 0)
		{
			return 0;
		}
		else
		{
			// With a positive quest length, reaching tile -length caps the distance at
			// (length-1)*10, for example 70 for a length of 8.
			if(questMenu.currentQuest().length > 0 && Mathf.Abs(_myTilePos) >= questMenu.currentQuest().length)
			{
				return((questMenu.currentQuest().length - 1)*10);
			}
		}
		
		// Distance in tenths of a tile, with the same +0.4 offset as getMyTile. For example, z =
		// -2.37 gives -floor(-19.7) = 20.
		return((int)-Mathf.Floor((currentPosition.z + 0.5f - 0.1f) * 10));
	}
	
	public static void updateTravelDistance()
	{
		int _val = 0;
		
		int _myTilePos = getMyTile();
		// The HUD and the saved best change only while running or idle, so the value stays frozen
		// through a death or a read.
		if(state == playerState.run || state == playerState.none)
		{
			int _currentVal = getTravelDistanceVal();
			if(_currentVal == 0)
			{
				travelDistance.guiText.color = Color.white;
			}
			
			travelDistance.guiText.text = getTravelDistanceString(_currentVal);
			_val = _currentVal;
			
			int _bestVal = saveData.data.getBestTravelDistance();
			// A new best is saved at once and the counter turns green. The sound plays only when
			// the "new best" label first appears and the best is above 0.
			if(_bestVal < _val)
			{
				saveData.data.setBestTravelDistance(_val);
				_bestVal = _val;
				
				travelDistance.guiText.color = Color.green;
				if(bestNew.guiText.enabled == false && _bestVal > 0)
				{
					sound.play(sound.thisScript.newTopScore);
				}
				bestNew.set(true);
			}
			
			bestTravelDistance.guiText.text = getTravelDistanceString(_bestVal);
		}
		
		// The best-distance label slides to x 0.45 while "new best" is showing (which also
		// pulses), and otherwise back to its original x.
		Vector3 _pos = bestTravel.transform.localPosition;
		_pos.x = bestTravel.origPosition.x;
		if(bestNew.guiText.enabled == true)
		{
			_pos.x = 0.45f;
			bestNew.transform.localScale = bestNew.origScale * (1f + (Mathf.Sin(Time.time * 10) * 0.05f));
		}
		bestTravel.transform.localPosition = Vector3.Lerp(bestTravel.transform.localPosition, _pos, Time.deltaTime * 15);
	}
	
	/// <summary>
	/// Counts deaths on the current quest; called from the trip and fall paths.
	/// </summary>
	public static void addDeath()
	{	
		questMenu.currentQuest().currentDeaths ++;
	}
	
	/// <summary>
	/// Tile index with boundaries offset by 0.4: z = 0.05 gives floor(0.45) = 0, and z = -0.65
	/// gives floor(-0.25) = -1.
	/// </summary>
	public static int getMyTile()
	{
		return((int)Mathf.Floor((controller.trans.position.z + 0.5f - 0.1f)));
	}
	
	public static void updateCurrentPosition()
	{
		currentPosition = controller.trans.position;
		myTile = getMyTile();
		
		// Before the tutorial is marked seen, tiles 3, 2 and 1 each show their hint, once at least
		// 1.5 s have passed since the last wizard message.
		if(myTile > 0 && Time.time - wizardMessages.time > 1.5f && saveData.data.hasSeenTutorial == false)
		{
			if(myTile == 3)
			{
				wizardMessages.newMessage(messageType.tutorial1, messageType.none, moodType.hello, messageCloseType.rotate | messageCloseType.changeY, false, false);
			}
			else if(myTile == 2)
			{
				wizardMessages.newMessage(messageType.tutorial2, messageType.none, moodType.info, messageCloseType.rotate | messageCloseType.changeY, false, false);
			}
			else if(myTile == 1)
			{
				wizardMessages.newMessage(messageType.tutorial3, messageType.none, moodType.info, messageCloseType.rotate | messageCloseType.changeY, false, false);
			}
		}
	}
	
	public static bool touchSomethingBad(Vector3 pos, obstacle underOb)
	{
		// Returns true straight away when already dead or tripping, so the caller ends the frame
		// without hurting the player again.
		if(state == playerState.dead || state == playerState.trip)
		{
			return true;
		}
		
		// Each hazard group has its own protection bonus. Because the type and the protection are
		// tested together, a hazard with no active protection falls through to the plain hurt() at
		// the end. Lasers without protection deal 1000 damage.
		if((underOb & obstacle.axe) > 0 && bonuses.axeProtection())
		{
			bonuses.playerProtected();
		}
		else if(((underOb & obstacle.blade_wheel) > 0 || (underOb & obstacle.blade_rotating) > 0) && bonuses.bladeProtection())
		{
			bonuses.playerProtected();
		}
		else if((underOb & obstacle.saw) > 0 && bonuses.sawProtection())
		{
			bonuses.playerProtected();
		}
		else if(((underOb & obstacle.flamebar) > 0 || (underOb & obstacle.flamebarCorner) > 0) && bonuses.fireProtection())
		{
			bonuses.playerProtected();
		}
		else if((underOb & obstacle.laser) > 0)
		{
			if(bonuses.laserProtection())
			{
				bonuses.playerProtected();
			}
			else
			{
				hearts.hurt(1000, true);
			}
		}
		else
		{
			hearts.hurt();
		}
		
		// Only when no heart is left: the player trips at pos, and the death message comes from
		// the first matching flag in the order spikes, saw, axe, gate, fire, chainsaw, turbine,
		// laser. If none match, it stays none.
		if(hearts.hasHeart() == false)
		{
			travelDir = Vector3.zero;
			state = playerState.trip;
			tripTime = Time.time;
			itemMenu.emitBurst();
			
			controller.trans.position = pos;
			
			messageType _m = messageType.none;
			
			if((underOb & obstacle.spikes) > 0)
			{
				_m = messageType.dead_spikes;
			}
			else if((underOb & obstacle.saw) > 0)
			{
				_m = messageType.dead_saw;
			}
			else if((underOb & obstacle.axe) > 0)
			{
				_m = messageType.dead_sword;
			}
			else if((underOb & obstacle.spearGate) > 0)
			{
				_m = messageType.dead_gate;
			}
			else if((underOb & obstacle.flamebar) > 0 || (underOb & obstacle.flamebarCorner) > 0)
			{
				_m = messageType.dead_fire;
			}
			else if((underOb & obstacle.blade_wheel) > 0)
			{
				_m = messageType.dead_chainsaw;
			}
			else if((underOb & obstacle.blade_rotating) > 0)
			{
				_m = messageType.dead_turbine;
			}
			else if((underOb & obstacle.laser) > 0)
			{
				_m = messageType.dead_laser;
			}
			
			addDeath();
			deathType = _m;
			
			return true;
		}
		
		return false;
	}
	
	public static void refreshMenu()
	{
		// Only the first open menu, in the order item, settings, quest, is refreshed; its lastItem
		// is cleared to -1 before setItem and updateItems run.
		if(itemMenu.state == menuState.open)
		{
			itemMenu.lastItem = -1;
			itemMenu.setItem();
			itemMenu.updateItems(itemMenu.lastItem);
		}
		else if(settingsMenu.state == menuState.open)
		{
			settingsMenu.lastItem = -1;
			settingsMenu.setItem();
			settingsMenu.updateItems(settingsMenu.lastItem);
		}
		else if(questMenu.state == menuState.open)
		{
			questMenu.lastItem = -1;
			questMenu.setItem();
			questMenu.updateItems(questMenu.lastItem);
		}
	}
	
	public static void triggerRevive(animatedObstacle aOb)
	{
		// Fires once per revive obstacle, because the obstacle's state is set to reviveUp at the
		// end.
		if(aOb.state != animatedObstacleState.reviveUp)
		{
			// The info message appears only when no revive point has been set yet and the quest
			// menu still allows it; the flag is then cleared.
			if(revivePos == Vector3.zero && questMenu.showReviveMessage == true)
			{
   				wizardMessages.newMessage(messageType.can_revive, messageType.none, moodType.info, messageCloseType.wait5, false, true);
				questMenu.showReviveMessage = false;
			}
			
			reviveI = aOb.i;
			reviveJ = aOb.j;
			
			revivePos = aOb.parent.getTilePos(aOb.i, aOb.j);
			// Stored as a magnitude; getReviveCost doubles it.
			reviveTile = Mathf.Abs(aOb.parent.groundInx);
			
			animatedObstacle.portal_sparks.trans.position = revivePos;
			animatedObstacle.portal_sparks.pe.Emit(50);
			
			aOb.state = animatedObstacleState.reviveUp;
			
			sound.play(sound.thisScript.reviveTrigger);
		}
	}
		
	public static float lastFrameTime = 0;
	public static float lagDelta = 0;
	/// <summary>
	/// Wall-clock seconds between the last two calls, taken from realtimeSinceStartup, so time
	/// scaling does not affect it. update compares the result with
	/// remoteUpdate.minLagForFreeRevive.
	/// </summary>
	public static void updateLagDelta()
	{
		lagDelta = (Time.realtimeSinceStartup - lastFrameTime);
		lastFrameTime = Time.realtimeSinceStartup;
	}
    
	public static void update()
	{
		// Raw input is read first; the locks below may discard it for this frame.
		Vector3 _input = input.getInput();
		
		// The purchase lock stops all movement and input on every frame until a purchase result
		// message is confirmed.
		if(purchaseLock)
		{
			travelDir = Vector3.zero;
			_input = Vector3.zero;
			input.currentInput = Vector3.zero;
		}
		else if(inputLock == true)
		{
        	// The input lock clears on the first frame with no mouse button and no key held, but
        	// that frame's input is still discarded.
        	if(Input.GetMouseButton(0) == false && Input.anyKey == false)
        	{
				inputLock = false;	
	        }
        	
				travelDir = Vector3.zero;
			_input = Vector3.zero;
			input.currentInput = Vector3.zero;
		}
		
		// Input maps to world axes inverted: x < 0 goes to +x, x > 0 to -x, z > 0 to -z, z < 0 to
		// +z. x is checked before z. With no input, travelDir is left as it was, so the player
		// keeps going until something stops it.
		if(state == playerState.none || state == playerState.run)
		{
			if(_input.x < 0)
			{
				travelDir = new Vector3(1, 0, 0);
				state = playerState.run;
			}
			else if(_input.x > 0)
			{
				travelDir = new Vector3(-1, 0, 0);
				state = playerState.run;
			}
			else if(_input.z > 0)
			{
				travelDir = new Vector3(0, 0, -1);
				state = playerState.run;
			}
			else if(_input.z < 0)
			{
				travelDir = new Vector3(0, 0, 1);
				state = playerState.run;
			}
		}
		
		// Working copy of the position; only some branches write it back to the controller.
		Vector3 _pos = controller.trans.position;
		// Flags of the cell under the player's centre. currentTile is read from creep.lastTile
		// right after this lookup.
		obstacle _underOb = creep.getObstacle(_pos);
		bool _allowX = true;
		bool _allowZ = true;
		currentTile = creep.lastTile;
		
		// Under the one-block-walk bonus, any change of cell locks input, so each press moves the
		// player only one cell.
		if(currentI != creep.lastI && (_underOb & obstacle.stay) > 0 && bonuses.oneBlockWalk())
		{
			inputLock = true;
		}
		if(currentI != creep.lastI || currentJ != creep.lastJ)
		{
			if(bonuses.oneBlockWalk())
			{
				inputLock = true;
			}

			currentI = creep.lastI;
			currentJ = creep.lastJ;
		}
		
		// Standing inside a wall snaps the working position back. lastValidPos is not updated on
		// stay cells, so a pit or water cell never becomes the restore point.
		if((_underOb & obstacle.wall) > 0)
		{
			_pos = lastValidPos;
		}
		else
		{
			if((_underOb & obstacle.stay) > 0)
			{}
			else
			{
				lastValidPos = _pos;
			}
		}
		
		//TRAVELING AROUND
		if(state == playerState.run || state == playerState.bump)
		{
			// Records lag spikes; a fall or trip within about a second of one grants a free
			// revive.
			if(lagDelta > remoteUpdate.minLagForFreeRevive)
			{
				lastLag = Time.time;
			}

			//PREVENT WALL-BUMP
			obstacle _underOb2 = creep.getObstacle(_pos + (travelDir.normalized * radius * 0.5f));
			obstacle _underOb3 = creep.getObstacle(_pos + (travelDir.normalized * radius * 1.25f));
			
			if((_underOb2 & obstacle.wall) > 0 || (_underOb3 & obstacle.wall) > 0)
			{
				// Save check runs on any wall contact ahead.
				saveData.checkShouldSave();
				
				if((_underOb2 & obstacle.wall) > 0)
				{
					// The oof plays only if the player was moving; travelSpeed is zeroed next, so
					// pressing on against the wall stays silent.
					if(travelSpeed > 0)
					{
						sound.oof();
					}
					
					travelDir = Vector3.zero;
					pushVec = Vector3.zero;
					travelSpeed = 0;
				}
				// From here on, interaction checks see the flags of both probes merged.
				_underOb2 = _underOb2 | _underOb3;

				if((_underOb2 & obstacle.swordOwner) > 0)
				{
					wizardMessages.newMessage(messageType.wizard_bump, messageType.none, moodType.bump, messageCloseType.wait5, false, true);
   				}
   				else if((_underOb2 & obstacle.scroll) > 0 && (_underOb2 & obstacle.wall) > 0 && getMyTile() == 0)
   				{
   					// The scroll on the start tile is the obstacle at cell (4,4), which must also
   					// be creep's last obstacle. It opens the quest menu once, when the player
   					// faces it within 45 degrees on the ground plane.
   					tile _till = currentTile;
   					for(int i = 0; i < _till.animatedObstacles.Count; i ++)
   					{
   						animatedObstacle _aOb = _till.animatedObstacles[i];
   						
   						if(_aOb.i == 4 && _aOb.j == 4 && _aOb.i == (int)creep.lastObstacleInx.x && _aOb.j == (int)creep.lastObstacleInx.y)
						{
							Vector3 _controllerAngle = controller.trans.forward;
							Vector3 _controllerPos = controller.trans.position;
							Vector3 _tilePos = _aOb.parent.getTilePos(_aOb.i, _aOb.j);
							
							_controllerPos.y = 0;
							_tilePos.y = 0;
							
							_controllerAngle.y = 0;
							float _angle = Vector3.Angle(_controllerAngle, _tilePos - _controllerPos);
							
							if(_angle <= 45 && _aOb.state != animatedObstacleState.scroll)
							{
								_aOb.state = animatedObstacleState.scroll;
								questMenu.initMenu();
								
								sound.scrollOpen();
							}
							break;
						}
					}

   				}
   				else if
   					(
        				((_underOb3 & obstacle.chest_coins) > 0) ||
        				((_underOb3 & obstacle.chest_choice) > 0) || 
        				((_underOb3 & obstacle.cube) > 0) || 
        				((_underOb3 & obstacle.chest_item) > 0)
        			)
   				{
   					// Chests and cubes are matched by creep's last cell and opened only when faced
   					// within 45 degrees and not already opened.
   					tile _till = currentTile;
   					for(int i = 0; i < _till.animatedObstacles.Count; i ++)
   					{
   						animatedObstacle _aOb = _till.animatedObstacles[i];
   						if(_aOb.i == creep.lastI && _aOb.j == creep.lastJ)
						{
							Vector3 _controllerAngle = controller.trans.forward;
							Vector3 _controllerPos = controller.trans.position;
							Vector3 _tilePos = _aOb.parent.getTilePos(_aOb.i, _aOb.j);
							
							_controllerPos.y = 0;
							_tilePos.y = 0;
							
							_controllerAngle.y = 0;
							float _angle = Vector3.Angle(_controllerAngle, _tilePos - _controllerPos);
							
							if(_angle <= 45 && _aOb.state != animatedObstacleState.chestOpened)
							{
								Vector3 _chestPos = _aOb.trans.position;
								_chestPos.y = 0.065f;
								animatedObstacle.coinParticles.trans.position = _chestPos;
								animatedObstacle.coinSparks.trans.position = _chestPos;
								// Rise speed of the floating text: cash rewards use it in full,
								// item rewards 0.65 of it.
								float _val = 0.0065f;
								
								// Coin chests, choice chests and cubes open through openChest; an
								// item chest at the quest end grants the quest reward; any other
								// item chest opens the item menu.
								if((_underOb2 & obstacle.chest_coins) > 0 || (_underOb2 & obstacle.chest_choice) > 0 || (_underOb2 & obstacle.cube) > 0)
								{
									_aOb.openChest();
								}
								else if((_underOb2 & obstacle.chest_item) > 0 && (_underOb2 & obstacle.questEnd) > 0)
								{
									sound.chestOpen(0);
									
									collectableType _c = collectableType.none;
									// The obstacle's own cType comes first. Failing that, the
									// quest reward is used, unless its bit is already unlocked, in
									// which case cash is paid instead and _c stays none.
									if(_aOb.cType != collectableType.none)
									{
										_c = _aOb.cType;
									}
									else if(questMenu.currentQuest().reward != collectableType.none)
									{
										if(((int)saveData.data.unlockedCollectables.getCollectableType() & (int)questMenu.currentQuest().reward) > 0)
										{
											animatedObstacle.coinParticles.pe.rndVelocity = new Vector3(0.25f, 0.5f, 0.25f);
											
											int _rewards = questMenu.currentQuest().getCashReward();
											animatedObstacle.coinParticles.pe.Emit(30);
							   				animatedObstacle.coinSparks.pe.Emit(150);
			   
											saveData.data.giveMoney(_rewards);

											_aOb.textAge = 0;
											_aOb.textPos = _aOb.trans.position + new Vector3(0, 0.075f, 0);
											_aOb.vel = new Vector3(0, _val, 0);
											_aOb.text.guiText.text = "+ " + "±" + _rewards;
											_aOb.guiText.text = _aOb.text.guiText.text;
											_aOb.text.guiText.color = color.rgb(255, 195, 0);
											_aOb.text.origColor = _aOb.text.guiText.color;
											
											_aOb.text.targetColor = Color.white;
										}
										else
										{
											_c = questMenu.currentQuest().reward;
										}
									}
									
									if(_c != collectableType.none)
									{
										// The reward model reuses the entry at
										// animatedObstacleCount and then increments the count, so
										// the list must already hold an unused entry at that
										// index.
										_till.animatedObstacles[_till.animatedObstacleCount].i = _aOb.i;
										_till.animatedObstacles[_till.animatedObstacleCount].j = _aOb.j;
										_till.animatedObstacles[_till.animatedObstacleCount].trans.position = _till.getTilePos(_aOb.i, _aOb.j) + new Vector3(0, 0.025f, 0);
										_till.animatedObstacles[_till.animatedObstacleCount].MR.enabled = true;
										_till.animatedObstacles[_till.animatedObstacleCount].MF.sharedMesh = _setup.questItemMeshes.getChild(_c.ToString()).MF.sharedMesh;
										_till.animatedObstacles[_till.animatedObstacleCount].type = animatedObstacleType.reward;
										
										_till.animatedObstacles[_till.animatedObstacleCount].swingInx = 0;
										
										_till.animatedObstacles[_till.animatedObstacleCount].reset();
										
										_till.animatedObstacles[_till.animatedObstacleCount].trans.localScale = Vector3.one * 0.125f;
										
										_till.animatedObstacles[_till.animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.mainCharMat_unlit;
										
										_till.animatedObstacleCount ++;
																	
										_aOb.textAge = 0;
										_aOb.textPos = _aOb.trans.position + new Vector3(0, 0.025f, 0);
										_aOb.vel = new Vector3(0, _val * 0.65f, 0);
										_aOb.text.guiText.text = "+ " + itemMenu.items_collectables[itemMenu.getItemInx(_c)].name;
										_aOb.guiText.text = _aOb.text.guiText.text;
										_aOb.text.guiText.color = color.rgb(250, 190, 250);
										_aOb.text.origColor = _aOb.text.guiText.color;
										
										_aOb.text.targetColor = color.rgb(255, 200, 255);

										// The collectable is flagged for viewing and unlocked, and
										// the analytics hit is queued and sent at once.
										saveData.data.collectableToView |= _c;
										saveData.data.unlockCollectable(_c);
										
										QKanalytics.queuedHits.Add(new QKanalytic("Unlock_collectable", itemMenu.items_collectables[itemMenu.getItemInx(_c)].name, questMenu.currentQuest().scrollName, 1));
										QKanalytics.processQueue(true);

										newCollectable = true;
										sound.play(sound.thisScript.collectable_unlock);
									}
									
									// The chest is recorded by world cell in openedChests.
									int _cx = 0;
									int _cz = 0;
									_aOb.getWorldPos(ref _cx, ref _cz);
									
									animatedObstacle.openedChests.Add(new int2(_cx, _cz));
									
								}
								else if((_underOb2 & obstacle.chest_item) > 0)
								{
									sound.chestOpen(0);
									itemMenu.initMenu(_aOb.goName);
								}

								// Whatever the branch, the chest is marked opened, so it cannot
								// trigger again.
								_aOb.state = animatedObstacleState.chestOpened;
								
							}
							
							break;
						}
					}
	        	}
			}
			else if((_underOb2 & obstacle.spikes) > 0 || (_underOb2 & obstacle.axe) > 0 || (_underOb2 & obstacle.spearGate) > 0)
			{
				// With no wall ahead, spikes, axes or spear gates just in front stop the player
				// before stepping onto them.
				travelDir = Vector3.zero;
				pushVec = Vector3.zero;
				travelSpeed = 0;
			}

			//Check for speed "box"
			bool _unevenSpeed = false;

        	// Speed box on scroll_sphere quests past the start area. Full speed is allowed only on
        	// rows whose total index is a multiple of 5, and only while moving along x; everywhere
        	// else speed is capped.
        	if(myTile < 0 && questMenu.currentQuest().t == questType.scroll_sphere)
        	{
				// Example: groundInx -3 and currentI 5 give -25, and -25 % 5 == 0. With currentI 7
				// the total is -23, whose remainder -3 marks the speed as uneven.
				int _totalTilesTraveled = (currentTile.groundInx * 10) + currentI;
				if(_totalTilesTraveled % 5 == 0)
				{
					if(travelDir.z != 0)
					{
						_unevenSpeed = true;
					}
				}
				else
				{
					_unevenSpeed = true;
				}
				
				if(_unevenSpeed)
				{
					if(bonuses.walkSlower())
					{
						travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.5f);
					}
					else
					{
						travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.575f);
					}
				}
			}

			// walkSlower always caps at 0.575, but an earlier 0.5 cap stays because the cap uses
			// Min. Platform shoes cap at 0.725 only when no uneven cap applies.
			if(bonuses.walkSlower())
			{
				_unevenSpeed = true;
			}
			
			if(_unevenSpeed)
			{
				travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.575f);
			}
			else if(((int)saveData.data.shoes.getShoeType() & (int)shoeType.shoes_platform) > 0)
			{
				travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.725f);
			}
			
			//handle if you stepped on an animated obstacle
			if(_underOb == obstacle.revive)
			{
				tile till = currentTile;
				for(int i = 0; i < till.animatedObstacles.Count; i ++)
				{
					if(((int)till.animatedObstacles[i].type & (int)animatedObstacleType.revive) > 0)
					{
						triggerRevive(till.animatedObstacles[i]);
						break;
					}
				}
			}
			else if((_underOb & obstacle.pathCracked) > 0)
			{
				// A cracked path under the player starts wiggling, but only from its stay state.
				tile till = currentTile;
				for(int i = 0; i < till.animatedObstacles.Count; i ++)
				{
					animatedObstacle aOb = till.animatedObstacles[i];
					if(aOb.i == currentI && aOb.j == currentJ)
					{
						if(aOb.state == animatedObstacleState.pathCrackedStay)
						{
							aOb.state = animatedObstacleState.pathCrackedWiggle;
						}
						break;
					}
				}
			}
			else if((_underOb & obstacle.button) > 0)
			{
				// A scroll button with a toll blocks passage while the player's money is short,
				// showing the toll message when tiles.checkToll allows it. Once the player can
				// pay, an open toll message is hidden.
				bool _canPass = true;
				bool _payToll = false;
				if((_underOb & obstacle.scroll) > 0 && questMenu.currentQuest().toll > 0)
				{
					_payToll = true;
					if(saveData.data.getMoney() < questMenu.currentQuest().toll)
					{
						_canPass = false;
						if(tiles.checkToll)
						{
							wizardMessages.newMessage(messageType.toll, messageType.buyMenu, moodType.sad, messageCloseType.changeY, false, true);
						}
					}
					else if(wizardMessages.currentMessage.currentType == messageType.toll)
					{
						wizardMessages.state = messageState.hide;
					}
				}
				
				if(_canPass)
				{
					// Passing presses every button and lowers every gate on the tile.
					tile till = currentTile;
					for(int o = 0; o < till.animatedObstacles.Count; o ++)
					{
						animatedObstacle aOb = till.animatedObstacles[o];
						if(((int)aOb.type & (int)animatedObstacleType.button) > 0)
						{
							// The toll is charged only on the press that changes the button to
							// buttonDown, and checkToll is then cleared.
							if(aOb.state != animatedObstacleState.buttonDown && _payToll)
							{
								sound.play(sound.thisScript.purchase);
								saveData.data.giveMoney(-questMenu.currentQuest().toll);
								tiles.checkToll = false;
								
								float _val = 0.0065f;
								aOb.textAge = 0;
								aOb.textPos = aOb.trans.position + new Vector3(0, 0.075f, 0);
								aOb.vel = new Vector3(0, _val, 0);
								aOb.text.guiText.text = "- " + "±" + questMenu.currentQuest().toll;
								aOb.guiText.text = aOb.text.guiText.text;
								aOb.text.guiText.color = color.rgb(255, 60, 60);
								aOb.text.origColor = color.rgb(255, 210, 55);
								aOb.text.targetColor = Color.red;
								
								if(quality.lowQuality == false)
								{
									Vector3 _sparkPos = aOb.trans.position;
									_sparkPos.y = 0;
									animatedObstacle.metal_sparks.trans.position = _sparkPos;
									animatedObstacle.metal_sparks.pe.Emit(Random.Range(100, 150));
								}
							}
							
							// The press sound plays only on that same change; aOb.time is reset on
							// every frame the player stands here.
							if(aOb.state != animatedObstacleState.buttonDown)
							{
								sound.buttonPress();
							}
							aOb.state = animatedObstacleState.buttonDown;
							aOb.time = 0;
						}
						else if(((int)aOb.type & (int)animatedObstacleType.gate) > 0)
						{
							if(aOb.state != animatedObstacleState.gateDown)
							{
								sound.gateLower();
								Vector3 _sparkPos = aOb.trans.position;
								_sparkPos.y = -0.05f;
								if(quality.lowQuality == false)
								{
									// Ten spark bursts along the gate at x = (q - 5) * 0.1, from
									// -0.5 to 0.4.
									for(int q = 0; q < 10; q ++)
									{
										_sparkPos.x = (q - 5) * 0.1f;
										animatedObstacle.metal_sparks.trans.position = _sparkPos;
										animatedObstacle.metal_sparks.pe.Emit(Random.Range(5, 25));
									}
								}
								aOb.state = animatedObstacleState.gateDown;
								cameraShake = Mathf.Max(cameraShake, 0.125f);
							}
							aOb.time = 0;
						}
					}
				}
			}
			else if((_underOb & obstacle.switching) > 0)
			{
   				tile till = currentTile;
				for(int o = 0; o < till.animatedObstacles.Count; o ++)
				{
					animatedObstacle aOb = till.animatedObstacles[o];
         
           			// The settings button is pressed once, but settingsMenu.initMenu is called on
           			// every frame the player stands on it, unless the menu was closed manually.
           			if(aOb.type == animatedObstacleType.settings_button && settingsMenu.manualClose == false)
           			{
           				if(aOb.state != animatedObstacleState.buttonDown)
						{
							sound.buttonPress();
							aOb.state = animatedObstacleState.buttonDown;
							
							if(quality.lowQuality == false)
							{
								Vector3 _sparkPos = aOb.trans.position;
								animatedObstacle.metal_sparks.trans.position = _sparkPos;
								animatedObstacle.metal_sparks.pe.Emit(Random.Range(50, 75));
							}
						}
						
						settingsMenu.initMenu();
						aOb.time = 0;
           			}
				}
			}
			else if
			(
				((_underOb & obstacle.spikes) > 0 && ((int)saveData.data.shoes.getShoeType() & (int)shoeType.shoes_sabatons) <= 0) ||
				(_underOb & obstacle.saw) > 0 ||
				(_underOb & obstacle.axe) > 0 ||
				(_underOb & obstacle.spearGate) > 0 ||
				(_underOb & obstacle.flamebar) > 0 ||
				(_underOb & obstacle.flamebarCorner) > 0 ||
				(_underOb & obstacle.blade_wheel) > 0 ||
				(_underOb & obstacle.blade_rotating) > 0
			)
			{
				// Hazards under the centre, with spikes ignored when wearing sabatons. A true
				// result means hurt-and-died or already dead, so the rest of the frame, including
				// rotation and vignette, is skipped.
				if(touchSomethingBad(_pos, _underOb))
				{
					return;
				}
			}
			else
			{
				// A quest-end portal hides the player at y = -100, switches to the portal state
				// and ends the frame.
				if((_underOb & obstacle.portal) > 0 && (_underOb & obstacle.questEnd) > 0)
				{
					state = playerState.portal;
					portalTime = Time.time;
					// Moved far below the level so the model is out of view.
					_pos.y = -100;
					controller.trans.position = _pos;
					usedPortal = true;
					
					animatedObstacle.portal_sparks.trans.position = currentTile.getTilePos(currentI, currentJ) + new Vector3(0, 0.075f, 0);
					animatedObstacle.portal_sparks.pe.Emit();
					
					sound.play(sound.thisScript.teleport);
					sound.play(sound.thisScript.teleport_win);
					return;
				}
				
				// Webs slow the player only while bonuses.websSlow() returns true; the web sound's
				// volume is raised to at least 1.
				if((_underOb & obstacle.web) > 0)
				{
					if(bonuses.websSlow())
					{
						travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.25f);
						sound.web.volume = Mathf.Max(sound.web.volume, 1);
					}
				}
				else if((_underOb & obstacle.stay) > 0 && (_underOb2 & obstacle.stay) > 0)
				{
					// Pit handling applies when both the centre and the near probe are on stay
					// cells. _fall starts true, and each rescue below (log, jump, lava, water,
					// edge) clears it.
					bool _fall = true;
					
					tile till = currentTile;
					for(int i = 0; i < till.animatedObstacles.Count; i ++)
					{
						animatedObstacle aOb = till.animatedObstacles[i];
						// A log covers rows aOb.i and aOb.i+1. Within 0.0675 in x, and with the
						// log left of 0.575, the player rides it and eases toward its x, capped at
						// 0.515.
						if(aOb.type == animatedObstacleType.log && currentI >= aOb.i && currentI <= aOb.i + 1)
						{
							if(Mathf.Abs(currentPosition.x - aOb.trans.position.x) < 0.0675)
							{
								if(aOb.trans.position.x < 0.575)
								{
									_fall = false;
									_pos.x = Mathf.Lerp(_pos.x, Mathf.Min(0.515f, aOb.trans.position.x), Time.deltaTime * 15);
									if(bonuses.logSlow())
									{
										aOb.speed = 0.25f;
									}
								}
								else
								{
									_fall = true;
								}
							}
							
							// Any log spanning the row sets the water flag, so the checks below
							// treat the cell as a water surface.
							_underOb |= obstacle.water;
							charRoot.animation.CrossFade("run", 0.125f);
							charRoot.animation["run"].speed = 1.5f;
						}
					}
					
					// jumpTime is -1 when not jumping, so this branch runs near the end of a jump
					// (90%) or when jumping is not available. On water it only resumes the run
					// clip, and a fall can still happen.
					if(jumpTime >= jumpLength * 0.9 || bonuses.canJump() == false)
					{
						if((_underOb & obstacle.water) > 0)
						{
							charRoot.animation.Stop(jumpStr);
							charRoot.animation.CrossFade("run", 0.125f);
							charRoot.animation["run"].speed = 1.5f;
						}
					}
					else if(bonuses.canJump() && (_underOb & obstacle.water) == 0)
					{
						// A new jump starts only when none is running; it alternates the two
						// clips, puts them on layer 100 and adopts the clip's length. While the
						// jump bonus holds on a non-water cell, the player does not fall.
						if(jumpTime < 0)
						{
							if(jumpStr == "jump_02")
							{
								jumpStr = "jump_01";
							}
							else
							{
								jumpStr = "jump_02";
							}
							
							charRoot.animation.Rewind(jumpStr);
							charRoot.animation.Play(jumpStr);
							charRoot.animation[jumpStr].layer = 100;
							jumpTime = 0;
							jumpLength = charRoot.animation[jumpStr].length;
							sound.play(sound.thisScript.jumps);
						}
						_fall = false;
					}
					
					// Walking on lava needs its bonus; a splash is emitted only after moving since
					// the last one.
					if((_underOb & obstacle.lava) > 0 && bonuses.walkOnLava())
					{
						_fall = false;
						if(lastPos != currentPosition)
						{
							Vector3 _origVel = animatedObstacle.lava_splash.pe.worldVelocity;
							animatedObstacle.lava_splash.pe.worldVelocity = new Vector3(0, 0.2f, 0);
							animatedObstacle.lava_splash.trans.position = currentPosition;
							animatedObstacle.lava_splash.pe.Emit(1);
							lastPos = currentPosition;
							animatedObstacle.lava_splash.pe.worldVelocity = _origVel;
							sound.stepWater();
						}
					}
					else if((_underOb & obstacle.water) > 0 && bonuses.walkOnWater())
					{
						// Water walking clamps x to plus or minus 0.5.
						_fall = false;
						if(_pos.x > 0.5)
						{
							_pos.x = 0.5f;
						}
						else if(_pos.x < -0.5)
						{
							_pos.x = -0.5f;
						}
						
						if(lastPos != currentPosition)
						{
							Vector3 _origVel = animatedObstacle.water_splash.pe.worldVelocity;
							animatedObstacle.water_splash.pe.worldVelocity = new Vector3(0, 0.2f, 0);
							animatedObstacle.water_splash.trans.position = currentPosition;
							animatedObstacle.water_splash.pe.Emit(1);
							lastPos = currentPosition;
							animatedObstacle.water_splash.pe.worldVelocity = _origVel;
							sound.stepWater();
						}
					}
					
					// Edge grace applies only off water and lava, and unless the shoes are exactly
					// cleats or boots.
					if(_fall && (_underOb & obstacle.water) == 0 && (_underOb & obstacle.lava) == 0 && saveData.data.shoes.getShoeType() != shoeType.shoes_cleats && saveData.data.shoes.getShoeType() != shoeType.shoes_boots)
					{
						// Offset within the cell in hundredths: x = 0.537 gives 53.7 - 50 = 3.7,
						// and the inner Abs makes -0.537 give the same value. A cell centre such
						// as 0.55 gives 5.
						float _offsetX = currentPosition.x * 100 - (int)(currentPosition.x * 10) * 10;
						float _offsetZ = currentPosition.z * 100 - (int)(currentPosition.z * 10) * 10;
						
						// The distance from the cell centre (|offset - 5|) is compared with the
						// remote pitSensitivity. Above it, the player is on the rim: no fall, grid
						// snapping is suppressed, and the player is eased back toward lastValidPos
						// on the axis not being travelled.
						if(Mathf.Abs(Mathf.Abs(_offsetX) - 5) > remoteUpdate.pitSensitivity)
						{
							_fall = false;
							_allowX = false;
							_allowZ = false;
							if(travelDir.x == 0)
							{
								_pos.x = Mathf.Lerp(_pos.x, lastValidPos.x, Time.deltaTime * 35);
							}
						}
						else if(Mathf.Abs(Mathf.Abs(_offsetZ) - 5) > remoteUpdate.pitSensitivity)
						{
							_fall = false;
							_allowZ = false;
							_allowX = false;
							if(travelDir.z == 0)
							{
								_pos.z = Mathf.Lerp(_pos.z, lastValidPos.z, Time.deltaTime * 35);
							}
						}
					}
					
					// A fall sets the death type. Water and lava push fallTime 0.5 s later, which
					// delays the switch to dead. The player is nudged 0.35 radius forward first.
					if(_fall)
					{
						fallTime = Time.time;
						deathType = messageType.dead_fall;
						splashed = false;
						
						if((_underOb & obstacle.water) > 0)
						{
							fallTime += 0.5f;
							deathType = messageType.dead_drown;
						}
						else if((_underOb & obstacle.lava) > 0)
						{
							fallTime += 0.5f;
							deathType = messageType.dead_lava;
						}
						
						_pos += travelDir.normalized * radius * 0.35f;
						travelDir = Vector3.zero;
						state = playerState.fall;
						itemMenu.emitBurst();
						controller.trans.position = _pos;
						addDeath();
					}
					else
					{
						// Surviving a stay cell by any rescue caps speed at 0.75 of the maximum.
						travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.75f);
					}
				}
				else
				{
					// On solid ground, a jump that is 90% done is cut back to the run clip.
					if(jumpTime >= jumpLength * 0.9)
					{
						charRoot.animation.Rewind(jumpStr);
						charRoot.animation.Stop(jumpStr);
						charRoot.animation.CrossFade("run", 0.125f);
						charRoot.animation["run"].speed = 1.5f;
						jumpTime = -1;
					}
					onSolidGround = true;
				}
			}
			
			// Advances a running jump and returns to the run clip once the full clip length has
			// passed.
			if(jumpTime >= 0)
			{
				jumpTime += Time.deltaTime;
				if(jumpTime > jumpLength)
				{
					charRoot.animation.Stop(jumpStr);
					charRoot.animation.CrossFade("run", 0.125f);
					charRoot.animation["run"].speed = 1.5f;
					jumpTime = -1;
				}
			}
			
			// Conveyor blocks in scroll_mechanism quests, skipped once the player has sunk below
			// -0.035.
			if(currentPosition.y > -0.035f && questMenu.currentQuest().t == questType.scroll_mechanism)
			{
				tile till = currentTile;
				if(till != null && till.animatedObstacles != null)
				{
					for(int i = 0; i < till.animatedObstacles.Count; i ++)
					{
						animatedObstacle aOb = till.animatedObstacles[i];
						if(aOb.type == animatedObstacleType.conveyerBlock)
						{
							// The block's x extent is widened by its mesh extents plus 1.25
							// radius. The push rate scales with min(1, swingInx), so a swingInx of
							// 0 gives no push.
							float _left = aOb.trans.position.x - aOb.MF.sharedMesh.bounds.extents.x - radius * 1.25f;
							float _right = aOb.trans.position.x + aOb.MF.sharedMesh.bounds.extents.x + radius * 1.25f;
							float _push = Mathf.Min(1, aOb.swingInx);
							
							// In the block's row, the player is pushed out toward the nearer edge,
							// and travel into the block is cancelled.
							if(currentI == aOb.i && _pos.x > _left && _pos.x < _right)
							{
								if(_pos.x < aOb.trans.position.x)
								{
									_pos.x = Mathf.Lerp(_pos.x, _left, Time.deltaTime * 25 * _push);
									if(travelDir.x > 0)
									{
										travelDir = Vector3.zero;
									}
								}
								else
								{
									_pos.x = Mathf.Lerp(_pos.x, _right, Time.deltaTime * 25 * _push);
									if(travelDir.x < 0)
									{
										travelDir = Vector3.zero;
									}
								}
								
								if(bonuses.slowTouchingBlock())
								{
									for(int k = 0; k < till.animatedObstacles.Count; k ++)
									{
										animatedObstacle _block = till.animatedObstacles[k];
										if(_block.i == currentI)
										{
											_block.speed = Mathf.Min(_block.speed, 0.15f);
										}
									}
								}
								
								// Setting the water flag makes the run branch skip x grid
								// snapping, which would otherwise fight the push.
								travelSpeed = Mathf.Min(travelSpeed, maxTravelSpeed * 0.65f);
								_underOb |= obstacle.water;
							}
							
							// With radius 0.05 the z reach is 0.1. The player is pushed out along
							// z depending on whether their row is after or before the block's row.
							float _zRange = radius + 0.05f;
							if(Mathf.Abs(currentPosition.z - aOb.trans.position.z) < _zRange && _pos.x > _left && _pos.x < _right)
							{
								if(currentI > aOb.i)
								{
									_pos.z = Mathf.Lerp(_pos.z, aOb.trans.position.z - _zRange, Time.deltaTime * 25 * _push);
								}
								else if(currentI < aOb.i)
								{
									_pos.z = Mathf.Lerp(_pos.z, aOb.trans.position.z + _zRange, Time.deltaTime * 25 * _push);
								}
								_underOb |= obstacle.water;
							}
						}
					}
				}
			}
		}
		
		if(state == playerState.run)
		{
			AudioListener.volume = 1;
			
			// Only moving players rotate, accelerate (rate 5 toward the maximum) and advance.
			if(travelDir != Vector3.zero)
			{
				rotDir = travelDir;
				travelSpeed = Mathf.Lerp(travelSpeed, maxTravelSpeed, Time.deltaTime * 5);
				
				// On water past x 0.5, z motion is dropped.
				if((_underOb & obstacle.water) > 0 && _pos.x > 0.5)
				{
					travelDir.z = 0;
				}
				
				_pos += travelDir * travelSpeed * Time.deltaTime;
				
				// Footsteps are skipped mid-jump.
				if(jumpTime <= 0 || jumpTime >= jumpLength)
				{
					sound.stepShoe();
				}
				
				// The axis not being travelled eases to the cell centre: z = -1.23 gives
				// floor(-12.3)/10 + 0.05 = -1.25. x is not centred on water.
				if(travelDir.x != 0 && _allowZ)
				{
					_pos.z = Mathf.Lerp(_pos.z, Mathf.Floor(_pos.z * 10) / 10 + 0.05f, Time.deltaTime * 15);
				}
				else if(travelDir.z != 0 && _allowX && (_underOb & obstacle.water) == 0)
				{
					_pos.x = Mathf.Lerp(_pos.x, Mathf.Floor(_pos.x * 10) / 10 + 0.05f, Time.deltaTime * 15);
				}
				
				playerX = (int)(Mathf.Floor(_pos.x * 10) / 10);
				controller.trans.position = _pos;
				charRoot.animation.CrossFade("run", 0.125f);
				charRoot.animation["run"].speed = 1.5f;
			}
			else
			{
				// Idle players snap both axes to the cell centre unless on water, then play the
				// idle clip.
				if((_underOb & obstacle.water) == 0)
				{
					_pos.z = Mathf.Lerp(_pos.z, Mathf.Floor(_pos.z * 10) / 10 + 0.05f, Time.deltaTime * 15);
					_pos.x = Mathf.Lerp(_pos.x, Mathf.Floor(_pos.x * 10) / 10 + 0.05f, Time.deltaTime * 15);
				}
				controller.trans.position = _pos;
				charRoot.animation.CrossFade("idle", 0.25f);
			}
			
			// The first tutorial dialog fires at start-tile cell (0,4) and hands over to the read
			// state.
			if(myTile == 0 && currentI == 0 && currentJ == 4 && saveData.data.hasSeenTutorial == false)
			{
				wizardMessages.newMessage(messageType.tutorial4, messageType.wizardOK, moodType.info, messageCloseType.rotate, false, true);
				state = playerState.read;
				subState = menuState.waitForNoInput;
				return;
			}
		}
		else if (state == playerState.fall)
		{
			// Each fall frame marks the player dead. The splash or scream plays once, for water
			// after sinking below -0.05, and for lava below -0.015.
			dead = true;
			
			if(deathType == messageType.dead_drown)
			{
				if(currentPosition.y < -0.05 && splashed == false)
				{
					sound.play(sound.thisScript.water_splashes);
					animatedObstacle.water_splash.trans.position = currentPosition + new Vector3(0, -0.05f, 0);
					animatedObstacle.water_splash.pe.Emit();
					splashed = true;
				}
			}
			else if(deathType == messageType.dead_lava)
			{
				if(currentPosition.y < -0.015 && splashed == false)
				{
					sound.play(sound.thisScript.lava_splashes);
					sound.play(sound.thisScript.lava_burn);
					animatedObstacle.lava_splash.trans.position = currentPosition + new Vector3(0, -0.05f, 0);
					animatedObstacle.lava_splash.pe.Emit();
					splashed = true;
				}
			}
			else
			{
				if(splashed == false)
				{
					sound.rockSkid();
					
					sound.fallScream();
					splashed = true;
				}
			}
			
			// The light is detached so it stays behind while the body drops.
			light_point.trans.parent = null;
			
			_pos.z = Mathf.Lerp(_pos.z, Mathf.Floor(_pos.z * 10) / 10 + 0.05f, Time.deltaTime * 15);
       		_pos.x = Mathf.Lerp(_pos.x, Mathf.Floor(_pos.x * 10) / 10 + 0.05f, Time.deltaTime * 15);
       		
			// pushVec keeps only its y, which falls by 0.2*deltaTime per frame and is added to the
			// position without deltaTime scaling, so the drop speeds up. Its x and z are
			// discarded.
			pushVec = new Vector3(0, pushVec.y - (Time.deltaTime * 0.2f), 0);
			_pos += pushVec;
			controller.trans.position = _pos;
			
			itemMenu.fadeBurst();
			
			// A lag spike within 1.25 s before this frame makes the revive free.
			if(Time.time - lastLag < 1.25)
			{
				freeRevive.set(1);
				lastLag = -100;
			}
			
			// After 0.5 s (1 s for water or lava), the hearts are emptied and the death screen
			// starts.
			if(Time.time - fallTime > 0.5)
			{	
       			light_point.light.intensity = Mathf.Lerp(light_point.light.intensity, light_point.origLightIntensity * 0.25f, Time.deltaTime * 2.5f);
				
       			hearts.hurt(10000, true);
       			
       			state = playerState.dead;
       			death.init();
       			restartMessage = messageType.greeting_died;
       		}
		}
		else if (state == playerState.trip)
		{
			// Trip is a single-frame transition: sounds, trip animation, light left above the
			// body, a 1 s lag check for a free revive, then dead.
			dead = true;
			sound.play(sound.thisScript.dies);
			sound.play(sound.thisScript.stumbles);
			
			charRoot.animation.Stop();
			charRoot.animation.Play("trip");
			
			light_point.trans.parent = null;
			itemMenu.disableWandParticles();
			light_point.trans.position = currentPosition + new Vector3(0, 0.1f, 0);

			itemMenu.fadeBurst();
			
			restartMessage = messageType.greeting_died;
			
			if(Time.time - lastLag < 1)
			{
				freeRevive.set(1);
				lastLag = -100;
			}
			
			state = playerState.dead;
			death.init();
		}
		else if (state == playerState.portal)
		{
			// A portal also passes straight to dead, with the win greeting and the portal death
			// type that keeps the desaturation off.
			death.portalUsed = true;
			Vector3 _p = currentPosition;
			_p.y = 0.25f;
			light_point.trans.parent = null;
			light_point.trans.position = _p;
			
			deathType = messageType.portal_enter;
       		restartMessage = messageType.greeting_won;
       		
       		state = playerState.dead;
       		death.init();
       		
       		// The quest's beaten count rises only when its reward bit is already unlocked.
       		if(((int)saveData.data.unlockedCollectables.getCollectableType() & (int)questMenu.currentQuest().reward) > 0)
			{
       			int _timesBeaten = questProgress.getQuest(questMenu.currentQuest().t).numTimesBeaten.getVal();
				_timesBeaten ++;
				questProgress.getQuest(questMenu.currentQuest().t).numTimesBeaten.set(_timesBeaten);
			}
		}
		else if (state == playerState.dead)
		{
			// While dead, the light keeps fading toward 0.25 of its original, and control goes to
			// death.update each frame.
			dead = true;
			light_point.light.intensity = Mathf.Lerp(light_point.light.intensity, light_point.origLightIntensity * 0.25f, Time.deltaTime * 2.5f);
			
			itemMenu.fadeBurst();
			death.update(); //RUN DEATH UPDATE
		}
		else if(state == playerState.read)
		{
			// Reading holds the player centred in the cell.
			_pos.z = Mathf.Lerp(_pos.z, Mathf.Floor(_pos.z * 10) / 10 + 0.05f, Time.deltaTime * 15);
     		_pos.x = Mathf.Lerp(_pos.x, Mathf.Floor(_pos.x * 10) / 10 + 0.05f, Time.deltaTime * 15);
			controller.trans.position = _pos;
			
			if(dead == false)
			{
				charRoot.animation.CrossFade("idle", 0.25f);
			}

			// Two-phase tap: wait for the mouse to be released, then for a press. A press counts
			// only on the visible OK button while the message's second type is wizardOK. Any press
			// falls back to waiting for release, so each tap needs a release first.
			if(subState == menuState.waitForNoInput)
			{
				if(Input.GetMouseButton(0) == false)
				{
					subState = menuState.waitForInput;
				}
			}
			else if(subState == menuState.waitForInput)
			{
				if(Input.GetMouseButton(0) == true)
				{
					if(wizardMessages.button3.guiTexture.enabled == true)
					{
						if(wizardMessages.button3.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition) && wizardMessages.currentMessage.currentType2 == messageType.wizardOK)
						{
							sound.play(sound.thisScript.gui_button_press);
							bool _finishMessage = false;
							bool _hideMessage = true;
	
							// Tutorial chain 4, 5, 6, 6b, 7, each tap showing the next message; 5
							// also rebuilds the logo slowly and starts the main theme.
							if(wizardMessages.currentMessage.currentType == messageType.tutorial4)
							{
								wizardMessages.newMessage(messageType.tutorial5, messageType.wizardOK, moodType.info, messageCloseType.changeY, true, false);
								subState = menuState.waitForNoInput;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.tutorial5)
							{
								logoObj.reset(true);
								logoObj.buildSlow = true;
								
								wizardMessages.newMessage(messageType.tutorial6, messageType.wizardOK, moodType.info, messageCloseType.changeY, true, false);
								subState = menuState.waitForNoInput;
								music.startMainTheme();
							}
							else if(wizardMessages.currentMessage.currentType == messageType.tutorial6)
							{
								wizardMessages.newMessage(messageType.tutorial6b, messageType.wizardOK, moodType.info, messageCloseType.changeY, true, false);
								subState = menuState.waitForNoInput;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.tutorial6b)
							{
								wizardMessages.newMessage(messageType.tutorial7, messageType.wizardOK, moodType.info, messageCloseType.changeY, true, false);
								subState = menuState.waitForNoInput;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.tutorial7)
							{
								// The last tutorial step marks the tutorial seen and resumes
								// running.
								saveData.data.seeTutorial();
								_finishMessage = true;
								state = playerState.run;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.new_collectable)
							{
								hearts.reset();
								_finishMessage = true;
								state = playerState.run;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.purchaseFailed)
							{
								// A purchase result clears the purchase lock and returns the
								// player to run, or to the death screen's show_init if dead. The
								// message stays visible and the open menu is refreshed.
								purchaseLock = false;
								
								if(dead == false)
								{
									state = playerState.run;
								}
								else
								{
									state = playerState.dead;
									death.state = deathScreenState.show_init;
								}
								
								iaps.state = purchaseState.none;
								_finishMessage = true;
								_hideMessage = false;
								
								refreshMenu();
								iaps.purchaseInProgress = false;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.purchase_complete)
							{
								purchaseLock = false;
								
								if(dead == false)
								{
									state = playerState.run;
								}
								else
								{
									state = playerState.dead;
									death.state = deathScreenState.show_init;
								}
								
								iaps.state = purchaseState.none;
								_finishMessage = true;
								_hideMessage = false;
								
								refreshMenu();
								iaps.purchaseInProgress = false;
							}
							else if(wizardMessages.currentMessage.currentType == messageType.restore_complete)
							{
								purchaseLock = false;
								state = playerState.run;
								
								iaps.state = purchaseState.none;
								_finishMessage = true;
								_hideMessage = false;
								
								iaps.purchaseInProgress = false;
								refreshMenu();
							}
							else if(wizardMessages.currentMessage.currentType == messageType.quest_icon_info)
							{
								state = playerState.run;

								_finishMessage = true;
	
								refreshMenu();
							}
							
							// Finishing a dialog clears movement and stored input, then returns,
							// skipping rotation and vignette for this frame.
							if(_finishMessage == true)
							{
								travelDir = Vector3.zero;
								input.currentInput = Vector3.zero;
	
								if(_hideMessage == true)
								{
									wizardMessages.currentMessage.targetType = messageType.none;
									wizardMessages.currentMessage.currentType = messageType.none;
									wizardMessages.state = messageState.hide;
								}
								
								return;
							}
						}
					}
					
					subState = menuState.waitForNoInput;
				}
			}
			else
			{
				subState = menuState.waitForNoInput;
			}
		}

		// Every state reaching here eases the facing toward rotDir.
		controller.trans.rotation = Quaternion.Lerp(controller.trans.rotation, Quaternion.LookRotation(rotDir), Time.deltaTime * 15);

		Vector3 _pos2 = controller.trans.position;
		
		// The vignette sits at the player's viewport position at ground level; in noOrtho mode x
		// is zeroed to match the centred camera.
		if(((int)saveData.data.settings.getSettingsType() & (int)settingsType.noOrtho) > 0)
		{
			_pos2.x = 0;
		}
		_pos2.y = 0;
		
		vignette.trans.position = camera.camera.WorldToViewportPoint(_pos2);
	}
}
