/*
 * Animates every moving obstacle and prop on the loaded ground tiles and keeps the tile collision
 * grid in step with what is drawn. When a tile is laid out, reset puts each obstacle into a
 * starting state for its type, usually with a random time offset. Each frame, updateAll advances
 * the shared laser cycle and the water and lava texture scroll, then calls update on every
 * obstacle of every loaded tile. update moves the transform, plays sounds and particles, and sets
 * or clears hazard flags in the parent tile's obstacleGrid. The particle emitters, the laser timer
 * and the list of opened chests are statics shared by all instances, and setup must fill the
 * emitters before anything emits.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance per animated cell. i indexes the first dimension of parent.obstacleGrid and j the
/// second, which runs 0..9 across the tile. type is a bit-flag value, so the order of the type
/// tests in reset and update decides which branch a combined type takes.
/// </summary>
public class animatedObstacle : gameAsset
{

	public int i, j;
	/// <summary>
	/// A value of -1 means no floating text. update shows and moves the text while 0 &lt;= textAge
	/// &lt; 3.
	/// </summary>
	public float textAge = -1;
	/// <summary>
	/// Seconds spent in the current state. update only advances it for obstacles near the player,
	/// and most state changes set it back to 0.
	/// </summary>
	public float time;
	/// <summary>
	/// Timer for the shared laser cycle that updateAll runs.
	/// </summary>
	public static float laserTime;
	public animatedObstacleType type;
	public animatedObstacleState state;
	/// <summary>
	/// One phase for all laser statues. Each statue copies it into its own state, so comparing the
	/// two spots the first frame of a new phase.
	/// </summary>
	public static animatedObstacleState laserState;
	public tile parent;

	/// <summary>
	/// Shared emitters created in setup. Callers move one to a spot and emit there. Where a caller
	/// changes worldVelocity, it saves the old value and restores it afterwards.
	/// </summary>
	public static gameAsset metal_sparks;
	public static gameAsset laser_sparks;
	public static gameAsset water_splash;
	public static gameAsset lava_splash;
	public static gameAsset portal_sparks;
	public static gameAsset dust;
	public static gameAsset blockFireParticles;
	public static gameAsset torchFireParticles;
	public static gameAsset potBubbleParticles;
	public static gameAsset coinParticles;
	public static gameAsset coinSparks;
	public static gameAsset rewardSparks;
	public static gameAsset portalParticles;
	
	/// <summary>
	/// Meaning depends on type. For a sword it is a fractional index into swingVals. For a chest, 0
	/// or nonzero picks the lid axis. For a turbine it is a signed, unbounded step count. For a
	/// spitter it is a direction from 0 to 3. A skeleton uses -1 to flag a mesh swap. A conveyor
	/// multiplies its speed by it.
	/// </summary>
	public float swingInx;
	/// <summary>
	/// For a turbine, a signed quarter position from 1 to 4. For a skeleton, a count of shots
	/// fired. For conveyors, its sign gives the direction.
	/// </summary>
	public int switchInx;
	/// <summary>
	/// Frame index into openVals for the lid animation. reset sets it to 100 for chests found in
	/// openedChests.
	/// </summary>
	public int openInx;
	
	/// <summary>
	/// Meaning depends on type. It holds the per-frame rise of the floating text, the turbine's
	/// current z angle in vel.z, the fall of a cracked block, the spitter projectile's per-frame
	/// motion, and a laser statue's home position.
	/// </summary>
	public Vector3 vel;
	public float speed;
	public Quaternion targetRot;
	
	
	public gameAsset text;
	public Vector3 textPos;

	/// <summary>
	/// World cells from getWorldPos for chests opened with openChest. reset searches this list so a
	/// chest that was opened comes back open.
	/// </summary>
	public static List<int2> openedChests;
	
	/// <summary>
	/// Texture offset shared by the water and lava materials. updateAll keeps its x at or below 1.
	/// </summary>
	public static Vector2 offsetVec;
	
	/// <summary>
	/// Read by the sword branch of update. A fractional swingInx interpolates between neighbouring
	/// entries, and the result times 125 gives the local y angle in degrees.
	/// </summary>
	public static float[] swingVals = new float[]{0.461749F,0.461659F,0.461387F,0.460924F,0.460266F,0.459403F,0.458331F,0.457041F,0.455527F,0.453782F,0.451797F,0.449567F,0.447083F,0.444337F,0.441322F,0.43803F,0.434453F,0.430582F,0.426409F,0.421926F,0.417123F,0.411993F,0.406525F,0.400711F,0.394541F,0.388006F,0.381096F,0.373802F,0.366113F,0.358019F,0.34951F,0.340577F,0.331207F,0.321392F,0.311121F,0.300383F,0.289168F,0.277162F,0.264097F,0.250031F,0.235023F,0.219137F,0.202435F,0.184982F,0.166846F,0.148096F,0.128803F,0.10904F,0.0888821F,0.0684046F,0.0476848F,0.0268009F,0.00583173F,-0.0151436F,-0.0360459F,-0.0567963F,-0.0773163F,-0.0975286F,-0.117357F,-0.136726F,-0.155562F,-0.173794F,-0.191352F,-0.208167F,-0.224175F,-0.23931F,-0.253511F,-0.266716F,-0.278867F,-0.290273F,-0.301285F,-0.311906F,-0.322139F,-0.331985F,-0.341447F,-0.350528F,-0.359232F,-0.36756F,-0.375517F,-0.383104F,-0.390325F,-0.397184F,-0.403681F,-0.409821F,-0.415607F,-0.42104F,-0.426124F,-0.430861F,-0.435253F,-0.439303F,-0.443013F,-0.446384F,-0.449419F,-0.452119F,-0.454486F,-0.456521F,-0.458225F,-0.459599F,-0.460644F,-0.46136F,-0.461749F,-0.461812F,-0.461554F,-0.460973F,-0.460069F,-0.45884F,-0.457285F,-0.455402F,-0.45319F,-0.450648F,-0.447772F,-0.444561F,-0.441013F,-0.437125F,-0.432895F,-0.428319F,-0.423394F,-0.418119F,-0.412489F,-0.406501F,-0.400152F,-0.393438F,-0.386356F,-0.378903F,-0.371074F,-0.362866F,-0.354276F,-0.345299F,-0.335932F,-0.326171F,-0.316014F,-0.305456F,-0.294495F,-0.283126F,-0.270998F,-0.2578F,-0.243592F,-0.228435F,-0.212391F,-0.195526F,-0.177905F,-0.159599F,-0.140676F,-0.121211F,-0.101277F,-0.0809493F,-0.0603064F,-0.0394265F,-0.0183889F,0.0027263F,0.0238388F,0.0448682F,0.0657345F,0.0863586F,0.106662F,0.126567F,0.145999F,0.164883F,0.183147F,0.200721F,0.217537F,0.233527F,0.248628F,0.262778F,0.275915F,0.287979F,0.299252F,0.310058F,0.320406F,0.330306F,0.339768F,0.348799F,0.35741F,0.36561F,0.373407F,0.380812F,0.387832F,0.394477F,0.400754F,0.406674F,0.412243F,0.417471F,0.422366F,0.426935F,0.431186F,0.435126F,0.438765F,0.442107F,0.445162F,0.447935F,0.450434F,0.452665F,0.454635F,0.456351F,0.457818F,0.459043F,0.460032F,0.460792F,0.461327F,0.461644F,0.461749F};
	/// <summary>
	/// Lid opening fraction for each frame. The chest branches multiply it by -130 about x or 130
	/// about y, and step one entry per update call without scaling by deltaTime. The last entry is
	/// the resting open angle.
	/// </summary>
	public static float[] openVals = new float[]{0F,0.390352F,0.63457F,0.757396F,0.793539F,0.761178F,0.695798F,0.657922F,0.666105F,0.683829F,0.701157F,0.708901F,0.705445F,0.697784F,0.690042F,0.686496F,0.687096F,0.688525F,0.690226F,0.691649F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F,0.692245F};
	/// <summary>
	/// Base durations in seconds, each divided by a bonus speed factor in update. For example,
	/// spikeDownTime 2 with a spikeSpeed of 2 makes a spike rise after 1 second.
	/// </summary>
	public static float gateTime = 5f;
	public static float spikeDownTime = 2f;
	public static float spikeUpTime = 0.75f;
	public collectableType cType;
	/// <summary>
	/// Edge flag. A sword sets it so the swing sound plays once per pass through the centre. A
	/// skeleton sets it so the stretch sounds play once per draw.
	/// </summary>
	public bool switchVal;

	/// <summary>
	/// Sources returned by sound.playClip when a skeleton starts its draw. They are stopped when
	/// the arrow fires.
	/// </summary>
	public AudioSource elastic;
	public AudioSource bones;
	
	
	public animatedObstacle (GameObject go, bool _grabMesh) : base(go, _grabMesh)
	{
		
	}
	
	


	/// <summary>
	/// Floors world x and z times 10 to get a cell key at 0.1-unit resolution. For example, x 0.27
	/// and z -1.03 give 2 and -11.
	/// </summary>
	public void getWorldPos (ref int x, ref int y)
	{
		x = (int)Mathf.Floor (trans.position.x * 10);
		y = (int)Mathf.Floor (trans.position.z * 10);
	}
	
	/// <summary>
	/// Toggles both the instance's own guiText and the separate text asset together. showIndicator
	/// enables them as a pair.
	/// </summary>
	public void hideIndicator()
	{
		guiText.enabled = false;
		text.guiText.enabled = false;
	}
	/// <summary>
	/// Called every frame while an indicator is wanted, so the bob, pulse and colour all come from
	/// Time.time. Setting textAge to 0 keeps update's text block running. Setting vel to zero stops
	/// the drift that openChest text uses. The height offset swings between 0.115 and 0.135, and
	/// the scale factor between 0.675 and 0.825.
	/// </summary>
	public void showIndicator ()
	{
		guiText.enabled = true;
		text.guiText.enabled = true;
		textAge = 0;
		textPos = parent.getTilePos(i, j) + new Vector3(0, 0.115f + (((Mathf.Sin (Time.time * 5) + 1)/2f) * 0.02f), 0);
		var tempScale = text.origScale;
		tempScale *= (0.75f + (Mathf.Sin (Time.time * 5 + 2.5f) * 0.075f));
		// The text is stretched to twice its height after the pulse is applied.
		tempScale.y *= 2;
		text.guiText.transform.localScale = tempScale;
		vel = Vector3.zero;
		text.guiText.text = "Ü";
		guiText.text = "Ü";
		// Flashes from gold toward white, at most 85 percent of the way, 20 times per 2π seconds.
		// The own guiText is drawn black.
		text.guiText.color = Color.Lerp (color.rgb (255, 205, 80), Color.white, (((Mathf.Sin (Time.time * 20) + 1)/2f) * 0.85f));
		guiText.color = Color.black;
	}
	
	
	/// <summary>
	/// Returns the obstacle to its starting state. It reparents to the tile, hides the text, clears
	/// rotation and scale, restores the environment material, and then runs the branch for its
	/// type. Random time and position offsets keep neighbouring obstacles of one type out of step.
	/// </summary>
	public void reset ()
	{
		trans.parent = parent.trans;
		cType = collectableType.none;
		
		text.guiText.enabled = false;
		guiText.enabled = false;
		textAge = -1;
		
		trans.localEulerAngles = Vector3.zero;
		trans.localScale = Vector3.one;
		
		state = animatedObstacleState.none;
		MR.sharedMaterial = _setup.thisScript.envMat;
		
		// A spike starts lowered, with a random head start of 0 to 1.5 seconds against the down
		// time.
		if (type == animatedObstacleType.spike) {
			Vector3 tempPos = trans.position;
			tempPos.y = -0.150F;
			trans.position = tempPos;
			state = animatedObstacleState.spikeDown;
			time = Random.Range (0, 1.5f);
		} else if (type == animatedObstacleType.saw) {
			// Random.Range with int arguments excludes the maximum, so this returns 0 or 1 and
			// picks either direction evenly.
			int tempX = Random.Range (0, 2);
			if (tempX == 0) {
				state = animatedObstacleState.sawLeft;
			} else {
				state = animatedObstacleState.sawRight;
			}
			Vector3 tempPos = trans.position;
			tempPos.x = Random.Range (-0.35F, 0.35F);
			trans.position = tempPos;
		} else if (type == animatedObstacleType.sword) {
			// The int overload returns an index from 0 to Length-1, so each sword starts at a
			// random point in its swing.
			swingInx = Random.Range (0, swingVals.Length);
			Vector3 tempPos = trans.position;
			tempPos.y = 1.150F;
			trans.position = tempPos;
			state = animatedObstacleState.swordSwing;
			time = 0;
		} else if (((int)type & (int)animatedObstacleType.gate) > 0 && ((int)type & (int)animatedObstacleType.buttonGateSwitch) > 0) {
			Vector3 tempPos = trans.position;
			tempPos.y = -0.25F;
			trans.position = tempPos;
			state = animatedObstacleState.gateDown;
			time = 0;
		}else if (((int)type & (int)animatedObstacleType.gate)>0){
			state = animatedObstacleState.gateUp;
			time = 0;
		}else if(((int)type & (int)animatedObstacleType.button)>0){
			state = animatedObstacleState.buttonUp;
			time = 0;
		} else if (type == animatedObstacleType.path_cracked) {
			state = animatedObstacleState.pathCrackedStay;
			time = 0;
		} else if (type == animatedObstacleType.block_fire) {
			state = animatedObstacleState.blockFireOff;
			time = Random.Range (0, 1.5f);
		} else if (type == animatedObstacleType.chest) {
			// Linear search of openedChests by world cell. On a match, the lid jumps straight to
			// the last openVals angle instead of playing the animation again.
			bool wasOpened = false;
			int _x = 0, _y = 0;
			getWorldPos (ref _x, ref _y);
			for (int i=0; i<openedChests.Count; i++) {
				if (openedChests [i].x == _x && openedChests [i].y == _y) {
					wasOpened = true;
					break;
				}
			}

			if (wasOpened) {
				state = animatedObstacleState.chestOpened;
				openInx = 100;
				Vector3 _localEulers = trans.localEulerAngles;
				// swingInx as set for this chest picks the hinge. 0 rotates about x, anything else
				// about y.
				if (swingInx == 0) {
					_localEulers.x = (openVals [openVals.Length - 1]) * -130;
				} else {
					_localEulers.y = (openVals [openVals.Length - 1]) * 130;
				}
				trans.localEulerAngles = _localEulers;
			} else {
				state = animatedObstacleState.chestClosed;
				openInx = 0;
			}

			time = 0;
		} else if (type == animatedObstacleType.chest_hero) {
			state = animatedObstacleState.chestClosed;
			time = 0;
			openInx = 0;
		} else if (type == animatedObstacleType.settings_button) {
			state = animatedObstacleState.buttonUp;
			time = 0;
		} else if (type == animatedObstacleType.wizard) {
			state = animatedObstacleState.wizard;
			time = 0;
		}else if(type == animatedObstacleType.chainsaw){
			state = animatedObstacleState.chainsawDown;
			time = Random.Range (0,1.5f);
		}else if(type == animatedObstacleType.turbine){
			vel = Vector3.zero;
			// Picks -4..-1 or 1..4 and never 0. The sign sets the spin direction, and swingInx
			// times 90 is the starting angle. For example, -3 starts at -270 degrees.
			if(Random.Range(0,2)==0){
				swingInx = Random.Range(-4,0);
			}else{
				swingInx = Random.Range(1,5);
			}
			switchInx = (int)swingInx;
			vel.z = swingInx * 90f;
			state = animatedObstacleState.turbine;
			time = Random.Range (0,1.5f);
		}else if(type == animatedObstacleType.web){
			Vector3 tempVec = trans.localEulerAngles;
			// One of 0, 90, 180 or 270 degrees about z.
			tempVec.z = Random.Range(0,4) * 90;
			trans.localEulerAngles = tempVec;
			state = animatedObstacleState.none;
			time = 0f;
		}else if(type == animatedObstacleType.spitter){
			// Starting launch direction from 0 to 3. It is advanced before each launch in update.
			swingInx = Random.Range(0,4);
			state = animatedObstacleState.spitterOff;
			time = Random.Range(0f,1.5f);
		}else if(type == animatedObstacleType.skeleton){
			// LookRotation with world up as forward and the away-from-player vector as the up hint
			// turns the model's local up axis away from the player. update fires arrows along
			// -trans.up.
			Vector3 tempP = trans.position - player.currentPosition;
			tempP.y = 0;
			targetRot = Quaternion.LookRotation(Vector3.up, tempP);
			state = animatedObstacleState.skeletonWait;
			time = Random.Range(0,2);
			switchInx = 0;
		}else if(type == animatedObstacleType.reward){
			// The reward starts rising 0.05 per frame. update damps this by 0.85 each frame.
			vel = new Vector3(0, 0.05f, 0);
			time = 0;
		}else if(type == animatedObstacleType.portal){
			// The portal emitter is shared, so it follows whichever portal was reset last.
			portalParticles.trans.position = trans.position + new Vector3(0.05f, 0, 0);
			portalParticles.trans.parent = trans;
			time = 0;
		}else if(type == animatedObstacleType.scroll){
			// The scroll enters the scroll state only if the quest items menu is active. Otherwise
			// it stays in none, and update only handles its indicator.
			trans.position = parent.getTilePos(i, j) + new Vector3(0, 0.090f, 0);
			MF.sharedMesh = _setup.questItemMeshes.getChild(questMenu.currentQuest().scrollName).MF.sharedMesh;
			MR.enabled = true;
			MR.sharedMaterial = _setup.thisScript.mainCharMat;
			trans.localScale = Vector3.one * 0.08f;
			trans.localEulerAngles = new Vector3(275, 0, 0 );
			time = 0;

			if (questMenu.itemsRoot.go.activeSelf) {
				state = animatedObstacleState.scroll;
			}

		}else if(type == animatedObstacleType.log){
			trans.position += new Vector3(0, -0.04f, 0);
			state = animatedObstacleState.logRoll;
		}else if(type == animatedObstacleType.laserStatue){
			// The statue stays hidden until the laser warms up. vel keeps its home position
			// because update rewrites the position while it jitters.
			MR.enabled = false;
			state = animatedObstacleState.none;
			vel = trans.position;
		}else if(type == animatedObstacleType.revive){
			MR.enabled = false;
			state = animatedObstacleState.reviveDown;
        }
	}


	/// <summary>
	/// Tests the cell's chest bits in the order bronze, silver, gold, and only the first match pays
	/// out. The amount scales with |groundInx| and is clamped, then 0..3 is added. At groundInx -60
	/// this gives bronze 10, silver 20 and gold 40, plus the random part. No more than 25 coins are
	/// emitted. This method does not change state, so the caller sets chestOpened.
	/// </summary>
	public void openChest ()
	{
		float vy = 0.0065f;
		Vector3 tempP = trans.position;
		tempP.y = 0.065f;
		coinParticles.trans.position = tempP;
		coinSparks.trans.position = tempP;
		if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.chest_bronze) > 0) {
			sound.chestOpen(1);
			// Integer division, so 60/6 gives exactly 10. Below 6 tiles the Max gives 1.
			int _amt = Mathf.Min (25, Mathf.Max (1, Mathf.Abs (parent.groundInx) / 6));
			_amt += Random.Range (0, 4);
			coinParticles.pe.rndVelocity = new Vector3 (0.08f, 0.05f, 0.08f);
			coinParticles.pe.Emit (Mathf.Min (25, _amt));
            if (!quality.lowQuality) {
                coinSparks.pe.Emit(10);
            }
			saveData.data.giveMoney (_amt);
			// Setting textAge to 0 and giving vel an upward value start the floating reward text
			// in update. origColor and targetColor are the two colours it flashes between.
			textAge = 0;
			textPos = trans.position + new Vector3 (0, 0.075f, 0);

			vel = new Vector3 (0, vy, 0);
			text.guiText.text = "+ ±" + _amt.ToString ();
			guiText.text = text.guiText.text;
			text.guiText.color = color.rgb (255, 195, 0);
			text.origColor = text.guiText.color;
			text.targetColor = Color.white;
			int _x = 0, _y = 0;
			getWorldPos (ref _x, ref _y);
			openedChests.Add (new int2 (_x, _y));
		} else if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.chest_silver) > 0) {
			sound.chestOpen(2);
			int _amt = Mathf.Min (50, Mathf.Max (5, Mathf.Abs (parent.groundInx) / 3));
			_amt += Random.Range (0, 4);
			coinParticles.pe.rndVelocity = new Vector3 (0.1f, 0.2f, 0.1f);
			coinParticles.pe.Emit (Mathf.Min (25, _amt));
            if (!quality.lowQuality) {
                coinSparks.pe.Emit(33);
            }
			saveData.data.giveMoney (_amt);
			textAge = 0;
			textPos = trans.position + new Vector3 (0, 0.075f, 0);

			vel = new Vector3 (0, vy, 0);
			text.guiText.text = "+ ±" + _amt.ToString ();
			guiText.text = text.guiText.text;
			text.guiText.color = color.rgb (255, 195, 0);
			text.origColor = text.guiText.color;
			text.targetColor = Color.white;
			
			int _x = 0, _y = 0;
			getWorldPos (ref _x, ref _y);
			openedChests.Add (new int2 (_x, _y));
		} else if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.chest_gold) > 0) {
			sound.chestOpen(3);
			// Cast after the float division. For example, 61/1.5 gives 40.67, which becomes 40.
			int _amt = Mathf.Min (100, Mathf.Max (10, (int)(Mathf.Abs (parent.groundInx) / 1.5f)));
			_amt += Random.Range (0, 4);
			coinParticles.pe.rndVelocity = new Vector3 (0.125f, 0.25f, 0.125f);
			coinParticles.pe.Emit (Mathf.Min (25, _amt));
            if (!quality.lowQuality) {
                coinSparks.pe.Emit(100);
            }
			saveData.data.giveMoney (_amt);
			textAge = 0;
			textPos = trans.position + new Vector3 (0, 0.075f, 0);

			vel = new Vector3 (0, vy, 0);
			text.guiText.text = "+ ±" + _amt.ToString ();
			guiText.text = text.guiText.text;
			text.guiText.color = color.rgb (255, 195, 0);
			text.origColor = text.guiText.color;
			text.targetColor = Color.white;
			
			int _x = 0, _y = 0;
			getWorldPos (ref _x, ref _y);
			openedChests.Add (new int2 (_x, _y));
		}
	}

	/// <summary>
	/// Other obstacle sounds are quieter once the player is dead.
	/// </summary>
	public float getSoundVolMultiplier ()
	{
		if (player.state == playerState.dead)
			return 0.425f;
		return 1;
	}
	
	public float getSoundVol ()
	{
		return getSoundVol (trans.position);
	}
	/// <summary>
	/// Works out volume from the player's distance on each axis. Each axis is full within 0.25 and
	/// falls to 0 over a further 0.85. The z distance scales the whole result, while x only moves
	/// it between half and full. The result never drops below 0.1. For example, dx 0.5 and dz 0.25
	/// give volX 0.706, volZ 1 and vol 0.853.
	/// </summary>
	public static float getSoundVol (Vector3 pos)
	{
		float _falloffX = 0.85f;
		float volX = 1 - Mathf.Max (0, Mathf.Min (1, ((Mathf.Abs (player.currentPosition.x - pos.x) - 0.25f) / _falloffX)));
		float volZ = 1 - Mathf.Max (0, Mathf.Min (1, ((Mathf.Abs (player.currentPosition.z - pos.z) - 0.25f) / _falloffX)));
		
		
		float vol = Mathf.Max (0.1f, volZ * ((0.5f) + (volX * 0.5f)));
		// On the home tile, volume also depends on the player's row. Row 5 halves it, and rows 0
		// or 10 leave it unchanged.
		if (player.myTile == 0) {
			float xAmt = (Mathf.Abs ((player.currentI - 5))) / 5f;
			vol *= Mathf.Lerp (0.5f, 1, xAmt);
		}
		
		return vol;
	}

	/// <summary>
	/// Per-frame step for one obstacle. Nothing runs until 5 tiles are loaded. Obstacles more than
	/// one tile from the player are skipped, except swords, so their time stands still. Next comes
	/// the floating text, then exactly one type branch.
	/// </summary>
	public void update ()
	{
		if (tiles.loadedTiles < 5)
			return;

		if (Mathf.Abs (player.getMyTile () - parent.groundInx) > 1 && type!= animatedObstacleType.sword) {
			return;
		}
		time += Time.deltaTime;

		
		// Floating text lasts 3 seconds. The world position is projected into viewport coordinates
		// for the GUIText. vel decays by 2.5 percent each frame, and the colour factor ranges from
		// 0 to 0.85.
		if (textAge >= 0 && textAge < 3) {
			guiText.enabled = true;
			text.guiText.enabled = true;
			textAge += Time.deltaTime;
			textPos += vel;
			Vector3 _indPos = player.camera.camera.WorldToViewportPoint (textPos);
			_indPos.z = 2;
			text.trans.position = _indPos;
			vel *= 0.975f;

			text.guiText.color = Color.Lerp (text.origColor, text.targetColor, ((Mathf.Sin (Time.time * 35) + 1) * 0.425f));

		} else {
			guiText.enabled = false;
			text.guiText.enabled = false;
		}


		// A spike sinks to -0.185 and waits spikeDownTime/spikeSpeed seconds, then rises and
		// writes obstacle.spike into its cell, replacing the whole value. After
		// spikeUpTime/spikeSpeed seconds it drops and writes path.
		if (type == animatedObstacleType.spike) {
			Vector3 tempPos = trans.position;
			if (state == animatedObstacleState.spikeDown) {
				tempPos.y = Mathf.Lerp (tempPos.y, -0.185f, Time.deltaTime * 10);
				
				bool supress = false;
				// With the supressSpike bonus, a spike the player is standing on stays down.
				if(bonuses.supressSpike() && player.currentTile == parent && i == player.currentI && j == player.currentJ){
					supress = true;
				}
				if (time > spikeDownTime * 1f / bonuses.spikeSpeed() && !supress) {
					
					Vector3 tempP = tempPos;
					tempP.y = 0;
					
					if(!quality.lowQuality){
						metal_sparks.trans.position = tempP;
						metal_sparks.pe.Emit ();
					}
					
					parent.obstacleGrid [i] [j] = obstacle.spike;
					state = animatedObstacleState.spikeUp;
					time = 0;
					sound.metalShing(this.getSoundVol());
					
				}
			} else if (state == animatedObstacleState.spikeUp) {
				tempPos.y = Mathf.Lerp (tempPos.y, 0f, Time.deltaTime * 25);
				bool supress = false;
				// With sabaton shoes, a raised spike under the player retracts at once.
				if(((int)saveData.data.shoes.getShoeType() & (int)shoeType.shoes_sabatons)>0 && player.currentTile == parent && player.currentI == i && player.currentJ == j){
					supress = true;
				}
				if (supress || time > spikeUpTime * 1f / bonuses.spikeSpeed()) {
					parent.obstacleGrid [i] [j] = obstacle.path;
					state = animatedObstacleState.spikeDown;
					time = 0;
					sound.metalRetract(this.getSoundVol());
					
				}
			}
			trans.position = tempPos;
		
			
			
		} else if (type == animatedObstacleType.saw) {
			Vector3 tempRot = trans.localEulerAngles;
			tempRot.y += Time.deltaTime * 2500;
			trans.localEulerAngles = tempRot;


			// Maps x to a column by flooring x times 10, adding 5 and clamping to 0..9. For
			// example, x -0.23 gives floor(-2.3)+5 = 2. The old column is cleared to path before
			// moving, and the new one is marked saw_blade, so the blade occupies one column of row
			// i.
			Vector3 tempP = trans.position;
			int tempX = Mathf.Max (0, Mathf.Min (9, (int)(Mathf.Floor (tempP.x * 10)) + 5));
			parent.obstacleGrid [i] [tempX] = obstacle.path;
			
            if (!quality.lowQuality) {
                metal_sparks.trans.position = tempP;
                metal_sparks.pe.Emit(3);
            }
			
			// sawLeft moves toward +x and sawRight toward -x. Each clamps at ±0.5 and flips state.
			if (state == animatedObstacleState.sawLeft) {
				
				tempP.x += Time.deltaTime * 0.65f * bonuses.groundSawSpeed();
				if (tempP.x >= 0.5f) {
					tempP.x = 0.5f;
					state = animatedObstacleState.sawRight;
				}

			} else if (state == animatedObstacleState.sawRight) {
				tempP.x -= Time.deltaTime * 0.65f * bonuses.groundSawSpeed();
				if (tempP.x <= -0.5f) {
					tempP.x = -0.5f;
					state = animatedObstacleState.sawLeft;
				}
			}
			tempX = Mathf.Max (0, Mathf.Min (9, (int)(Mathf.Floor (tempP.x * 10)) + 5));
			parent.obstacleGrid [i] [tempX] = obstacle.saw_blade;
			
			trans.position = tempP;
			
			
			// Several saws share one AudioSource, and Max keeps the loudest of those updated this
			// frame. Pitch rises from 0.75 at the centre to 1.15 at ±0.5.
			float _vol = Mathf.Pow(getSoundVol(), 3);
			sound.buzzsaw.volume = Mathf.Max(sound.buzzsaw.volume, _vol * getSoundVolMultiplier());
			
			float _pitchRange0 = 0.75f;
			float _pitchRange1 = 1.15f;
			
			float _lerpVal = Mathf.Lerp (_pitchRange0, _pitchRange1, Mathf.Abs (trans.position.x / 0.5f));
			sound.buzzsaw.pitch = Mathf.Max(sound.buzzsaw.pitch, _lerpVal);

		}	
		
		
		
		else if (type == animatedObstacleType.sword) {
			// Advances 60 table entries per second times swordSpeed and wraps to 0 at the end. For
			// example, swingInx 10.4 blends swingVals[10] and swingVals[11] by 0.4.
			swingInx += 60 * Time.deltaTime * bonuses.swordSpeed();
			
			if ((int)swingInx >= swingVals.Length) {
				swingInx = 0;
			}
			float val0 = swingVals [Mathf.Max (0, (int)Mathf.Floor (swingInx))];
			float val1 = swingVals [Mathf.Min (swingVals.Length - 1, (int)Mathf.Ceil (swingInx))];
			
			float decInx = swingInx - Mathf.Floor (swingInx);
			float val = Mathf.Lerp (val0, val1, decInx);
			
			Vector3 tempRot = trans.localEulerAngles;
			tempRot.y = val * 125;
			
			// The loop variable i hides the field, so this.i is the sword's row. Last frame's
			// blade cells are cleared first so that only the current arc is marked.
			for (int i=0; i<10; i++) {
				if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.sword_blade) > 0) {
					parent.obstacleGrid [this.i] [i] = obstacle.path;
				}
			}
			
			// Column i sits at lateral position (i-5)*-0.05. A column is hit when val is within
			// 0.1 of it, so val 0.15 hits columns 1 to 3. Only cells with a safe bit become
			// sword_blade, although each hit column still adds camera shake, which fades to
			// nothing at a z distance of 1.25.
			for (int i=0; i<10; i++) {
				bool canHit = false;
				float _val = val;
				float _pos = (i - 5) * -0.05f;
				if (_val > _pos - 0.1 && _val < _pos + 0.1) {
					canHit = true;
				}
				
				if (canHit) {
					float camDistMulti = Mathf.Max (0, 1 - (Mathf.Abs (this.trans.position.z - player.currentPosition.z) / 1.25f));
					player.cameraShake = Mathf.Max (player.cameraShake, 0.05f * camDistMulti);
					
					if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.safe) > 0) {
						parent.obstacleGrid [this.i] [i] = obstacle.sword_blade;
						
						Vector3 _velTemp = metal_sparks.pe.worldVelocity;
						Vector3 _posTemp = parent.getTilePos (this.i, i);
						_posTemp.y = -0.015f;
						
						int _sign = 1;
						// Sparks fly one way during the first half of the table and the other way
						// during the second half.
						if ((int)swingInx > swingVals.Length / 2f) {
							_sign = -1;
						}
                        if (!quality.lowQuality) {
                            metal_sparks.trans.position = _posTemp;
                            metal_sparks.pe.worldVelocity = new Vector3(Random.Range(0.5f, 1.5f) * _sign, Random.Range(0.1f, 0.5f), 0);
                            metal_sparks.pe.Emit(3);
                            metal_sparks.pe.worldVelocity = _velTemp;
                        }
						
					}
					
					
				}
				
			}
			
			
			
			// switchVal re-arms once the angle goes past ±50 degrees, so the whoosh plays once
			// each time the sword passes the centre. Its volume falls with z distance beyond 0.15
			// over 1.5 units, is shaped by a power of 1.5 and a random 0.35..1, and is boosted
			// 1.5x, up to 1, when the player's row is within one.
			if (Mathf.Abs (tempRot.y) > 50) {
				switchVal = false;
			} else {
				if (!switchVal) {
					switchVal = true;
					
					float camDist = 1 - Mathf.Max (0, Mathf.Min (1, (Mathf.Abs (this.trans.position.z - player.currentPosition.z) - 0.15f) / 1.5f));
					camDist = Mathf.Pow (camDist, 1.5f) * Random.Range (0.35f, 1f);
					if (Mathf.Abs (player.currentI - this.i) <= 1) {
						camDist = Mathf.Min (1, camDist * 1.5f);
					}
					
					
					float pitchDist = 1 - Mathf.Max (0, Mathf.Min (1, Mathf.Abs (this.trans.position.z - player.currentPosition.z) / 0.85f));
					float pitchRand = Mathf.Lerp (0.75f, 1.15f, pitchDist);
					sound.playClip (sound.thisScript.sword_swing, camDist * getSoundVolMultiplier (), pitchRand);
				}
			}
			trans.localEulerAngles = tempRot;
		}else if (((int)type & (int)animatedObstacleType.gate) > 0 && ((int)type & (int)animatedObstacleType.buttonGateSwitch) > 0) {
			Vector3 tempp = trans.position;
			if (state == animatedObstacleState.gateDown) {
				tempp.y = Mathf.Lerp (tempp.y, -0.25f, Time.deltaTime * 25);
				
				for (int i=0; i<10; i++) {
					parent.obstacleGrid [this.i] [i] = obstacle.path;
				}
				
				if (player.currentTile == parent && player.currentI > 0) {
					player.cameraShake = Mathf.Max (player.cameraShake, 0.1f);
					state = animatedObstacleState.gateUp;
					sound.gateRaise ();
				}
				
			} else if (state == animatedObstacleState.gateUp) {
				tempp.y = Mathf.Lerp (tempp.y, 0, Time.deltaTime * 25);
				
				for (int i=0; i<10; i++) {
					parent.obstacleGrid [this.i] [i] = obstacle.gate_block;
				}
				
			}
			trans.position = tempp;
		}else if (((int)type & (int)animatedObstacleType.gate) > 0) {
			Vector3 tempp = trans.position;
			if (state == animatedObstacleState.gateDown) {
				tempp.y = Mathf.Lerp (tempp.y, -0.25f, Time.deltaTime * 25);
				
				if (((int)type & (int)animatedObstacleType.supressable) > 0) {
					parent.obstacleGrid [i] [j] = obstacle.path;
				} else {
					for (int i=0; i<10; i++) {
						if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.path) > 0) {
							parent.obstacleGrid [this.i] [i] &= ~obstacle.gate_block;
						} else {
							parent.obstacleGrid [this.i] [i] &= ~obstacle.gate_block;
						}
					}
				}
				
				
				// For the first 0.15 seconds after lowering, the gate cannot rise.
				if (time < 0.15) {
				
					//do nothing.
				} else if (((int)type & (int)animatedObstacleType.supressable) > 0) {
			
					// A supressable gate rises once the player is on another tile with a negative
					// groundInx. The good-luck message is shown only once, because its questMenu
					// flag is cleared. Otherwise the wizard message is hidden.
					if (parent != player.currentTile && player.currentTile.groundInx < 0) {
						if (state != animatedObstacleState.gateUp) {
							if (questMenu.showGoodluckMessage) {
								wizardMessages.newMessage (messageType.good_luck, messageType.none, moodType.goodluck, messageCloseType.wait5, true);
								questMenu.showGoodluckMessage = false;
							} else {
								wizardMessages.state = messageState.hide;
							}
						}
						state = animatedObstacleState.gateUp;
						sound.gateRaise ();
					}
					 
				} else {
					
					// The ticking volume is the max of the current value and 1.5 times the
					// distance volume, capped at 1.
					sound.gateTicking.volume = Mathf.Min (1, Mathf.Max (sound.gateTicking.volume, getSoundVol () * 1.5f));
					// After gateTime/gateSpeed seconds the gate rises, unless a bonus holds it
					// down. autoLowerGate applies within 0.5 z of the player. supressGate applies
					// while the player is on this tile and row.
					if (time > gateTime * 1f / bonuses.gateSpeed()) {
						bool supress = false;
						if(Mathf.Abs(player.currentPosition.z - trans.position.z) < 0.5 && bonuses.autoLowerGate() ){
							supress = true;
						}else if(parent == player.currentTile && i == player.currentI&& bonuses.supressGate() ){
							supress = true;
						}
						if (!supress) {
							
							
							
							
							
							sound.gateRaise ();
							state = animatedObstacleState.gateUp;
						}
					} 
					
				}
			} else if (state == animatedObstacleState.gateUp) {
				tempp.y = Mathf.Lerp (tempp.y, 0, Time.deltaTime * 25);
				
				if (((int)type & (int)animatedObstacleType.supressable) > 0) {
					parent.obstacleGrid [i] [j] = obstacle.gate_block;
				} else {
					// With autoLowerGate, a raised gate lowers again when the player comes within
					// 0.5 z. time is reset, so the 0.15 second wait applies again.
					if(Mathf.Abs(player.currentPosition.z - trans.position.z) < 0.5 && bonuses.autoLowerGate() ){
						time = 0;
						state = animatedObstacleState.gateDown;
						sound.gateLower();
					}else{
						for (int i=0; i<10; i++) {
							if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.path) > 0) {
								parent.obstacleGrid [this.i] [i] |= obstacle.gate_block;
							} else {
								parent.obstacleGrid [this.i] [i] |= obstacle.gate_block;
							}
						}
					}
				}
			
			}
			trans.position = tempp;
		} else if(((int)type & (int)animatedObstacleType.button)>0){
			Vector3 tempp = trans.position;
			if (state == animatedObstacleState.buttonDown) {
				tempp.y = Mathf.Lerp (tempp.y, -0.025f, Time.deltaTime * 25);
				if (((int)type & (int)animatedObstacleType.supressable) > 0) {
					if (parent != player.currentTile) {
						state = animatedObstacleState.buttonUp;
						sound.buttonUp ();
					}
				} else {
					if (time > gateTime * 1f / bonuses.gateSpeed()) {
						state = animatedObstacleState.buttonUp;
						sound.buttonUp ();
					} 
				}
				
				
				
			} else if (state == animatedObstacleState.buttonUp) {
				tempp.y = Mathf.Lerp (tempp.y, 0, Time.deltaTime * 25);
			}
			trans.position = tempp;
		}else if (type == animatedObstacleType.settings_button) {
			// The indicator shows while saveData has settings waiting to be viewed.
			if (saveData.data.settingsToView != settingsType.none) {
				showIndicator ();
			} else { 
				hideIndicator();
			}


			Vector3 tempp = trans.position;
			float dist = Vector3.Distance(player.currentPosition, tempp);
			bool playerOnMe = (player.currentTile == parent && player.currentI == i && player.currentJ == j);



			// A pressed button closes the settings menu when the player steps off or manualClose
			// is set. manualClose is cleared once the player is more than 0.075 away, so the
			// button can trigger again.
			if (state == animatedObstacleState.buttonDown) {
				tempp.y = Mathf.Lerp (tempp.y, -0.025f, Time.deltaTime * 25);
				if (settingsMenu.manualClose || !playerOnMe) {
					
					if(dist > 0.075){
						settingsMenu.manualClose = false;
					}
					
					if (state != animatedObstacleState.buttonUp) {
						settingsMenu.closeMenu();
						state = animatedObstacleState.buttonUp;
						sound.buttonUp ();
					}
				} 
			
			
			} else if (state == animatedObstacleState.buttonUp) {
				tempp.y = Mathf.Lerp (tempp.y, 0, Time.deltaTime * 25);
				if(!playerOnMe){
					settingsMenu.manualClose = false;
				}
			}
			trans.position = tempp;

		}
		else if (type == animatedObstacleType.path_cracked) {
			// Cracked path runs hidden, then move-up, stay, wiggle and fall. With restoreBlocks it
			// goes from fall back to move-up.
			Vector3 tempPos = trans.position;
			if (state == animatedObstacleState.pathCrackHidden) {
				Vector3 tempVec = trans.position - player.currentPosition;
				tempVec.y = 0;
				// When groundInx*10 + i - 1 is a multiple of 5, the block rises as the player
				// comes within one row. C# % gives 0 for negative multiples too. For example,
				// groundInx -2 and i 6 give -15. Otherwise it pops up from -0.5 once the player is
				// within 0.125 horizontally.
				int _tileCoordI = parent.groundInx * 10 + (i - 1);
				
				if(_tileCoordI % 5 == 0 && Mathf.Abs(player.currentI - i) <= 1 && player.currentTile == parent){
					state = animatedObstacleState.pathCrackMoveup;
					sound.rockCrackReverse(getSoundVol());
				}else if (player.currentTile == parent && tempVec.magnitude <= 0.125) {
					state = animatedObstacleState.pathCrackMoveup;
					sound.rockCrackReverse(getSoundVol());
					tempPos.y = -0.5f;
				}
			} else if (state == animatedObstacleState.pathCrackMoveup) {
				// Eases toward 0 and snaps there at -0.025. While rising, the cell is rewritten as
				// p_c_1.
				tempPos.y = Mathf.Lerp (tempPos.y, 0, Time.deltaTime * 15);
				parent.obstacleGrid [i] [j] = obstacle.p_c_1;
				
				
				if (tempPos.y >= -0.025) {
					
					tempPos.y = 0;
					state = animatedObstacleState.pathCrackedStay;
					player.cameraShake = Mathf.Max (player.cameraShake, 0.025f);
					if (!quality.lowQuality) {
						dust.trans.position = parent.getTilePos (i, j) + new Vector3 (0f, 0.035f, 0f);
						dust.pe.Emit ();
					}
				
				}
			} else if (state == animatedObstacleState.pathCrackedStay) {
				vel = Vector3.zero;
				time = 0;

				// Starts wiggling only during the scroll_feather quest, once the player's z is
				// less than the block's z plus four player radii.
				if(tempPos.z+player.radius*4f > player.currentPosition.z && questMenu.currentQuest().t == questType.scroll_feather){
					state = animatedObstacleState.pathCrackedWiggle;
					time = Random.Range(0, 0.25f);
				}
				
			} else if (state == animatedObstacleState.pathCrackedWiggle) {

				sound.floorCrack.volume = Mathf.Max(sound.floorCrack.volume, Mathf.Pow(getSoundVol(), 3));

				// A primed block, meaning its cell has the hero bit, or one in a row at or ahead
				// of the player, wiggles slowly. Others wiggle faster and deeper.
				bool primed = false;
				if(((int)parent.obstacleGrid[i][j] & (int)obstacle.hero) > 0){
					primed=true;
				}

				float wiggleTime = bonuses.crackedBlockWiggleTime();

				// Ahead of the player, wiggleTime gains 3.5 and then 3 more. With a base of 1 that
				// gives 7.5 seconds. The scroll_sphere quest replaces the total with 1.5 times the
				// base, and death then cuts whatever remains to a tenth.
				if (primed || i >= player.currentI) {

					tempPos.y = -(Mathf.Abs (Mathf.Sin (time * 25f)) * 0.0065f);
					if (i >= player.currentI) {
						wiggleTime += 3.5f;
					}
				} else {
					tempPos.y = -(Mathf.Abs (Mathf.Sin (time * 35f)) * 0.01f);
				}
				vel = Vector3.zero;
				if (i >= player.currentI) {
					wiggleTime += 3;
				}
				if (questMenu.currentQuest().t == questType.scroll_sphere) {
					wiggleTime = bonuses.crackedBlockWiggleTime() * 1.5f;
				}

				if(player.state == playerState.dead){
					wiggleTime *= 0.1f;
				}
				// On collapse the lava splash emitter has its worldVelocity saved, set to rise,
				// and restored after the burst.
				if (time > wiggleTime) {
					
					sound.rockCrack (Mathf.Pow(getSoundVol(), 2f));
					state = animatedObstacleState.pathCrackedFall;
					player.cameraShake = Mathf.Max (player.cameraShake, 0.05f);
					dust.trans.position = parent.getTilePos (i, j);
					dust.pe.Emit ();
					if(((int)parent.obstacleGrid[i][j] & (int)obstacle.lava) > 0){
                        Vector3 _vel = lava_splash.pe.worldVelocity;
                        lava_splash.pe.worldVelocity = new Vector3(0, 0.2f, 0);
                        lava_splash.trans.position = parent.getTilePos(i, j) + new Vector3(0, -0.01f, 0);
                        lava_splash.pe.Emit(50);
                        lava_splash.pe.worldVelocity = _vel;
					}
					time = 0;
				}
			} else if (state == animatedObstacleState.pathCrackedFall) {

				// After 0.25 seconds of falling, the cell becomes pit, replacing its other bits.
				if(time > 0.25){
					parent.obstacleGrid [i] [j] = obstacle.pit;
				}

				// vel.y eases toward -0.01 per frame over lava, so the block sinks slowly, and
				// toward -0.25 otherwise. Movement stops below y -10.
				if(((int)parent.obstacleGrid[i][j] & (int)obstacle.lava) > 0){
					vel.y = Mathf.Lerp (vel.y, -0.01f, Time.deltaTime);
				}else{
					vel.y = Mathf.Lerp (vel.y, -0.25f, Time.deltaTime);
				}
				if(tempPos.y > -10){
					tempPos += vel;
				}

				// With restoreBlocks, a block that has fallen for 2.5 seconds comes back up from
				// -0.5 while the player is alive.
				if (bonuses.restoreBlocks () && time > 2.500 && player.state != playerState.dead) {
					sound.rockCrackReverse(getSoundVol());
                    state = animatedObstacleState.pathCrackMoveup;
					tempPos.y = -0.5f;
				}
				
				
			}
			trans.position = tempPos;
		} else if (type == animatedObstacleType.block_fire) {
			// Off for 1.25 seconds, then on for about 3 seconds. Sound and flag changes happen at
			// these edges.
			if (state == animatedObstacleState.blockFireOff) {
				if (time > 1.25f) {
					time = 0;
					state = animatedObstacleState.blockFireOn;
					sound.playClip (sound.thisScript.fire_ignite, Mathf.Pow (getSoundVol (), 2), Random.Range (0.9f, 1.1f));
				}
			} else if (state == animatedObstacleState.blockFireOn) {

				Vector3 tempP = parent.getTilePos (i, j);
				tempP.y = 0.025f;
				blockFireParticles.trans.position = tempP;
				Vector3 _velTemp = metal_sparks.pe.worldVelocity;
				// swingInx 0 shoots flame toward lower j, covering columns j-2 and j-1 clamped at
				// 0. Any other value shoots toward lower i, covering rows i-2 and i-1.
				if (swingInx == 0) {
					blockFireParticles.pe.worldVelocity = new Vector3 (-1.15f, 0, 0);
					blockFireParticles.pe.rndVelocity = new Vector3 (0.5f, 0, 0.1f);
					
					metal_sparks.pe.worldVelocity = new Vector3 (-0.25f, 0, 0);
					metal_sparks.trans.position = tempP + new Vector3 (-0.05f, 0, 0);
				} else {
					blockFireParticles.pe.worldVelocity = new Vector3 (0, 0, 1.15f);
					blockFireParticles.pe.rndVelocity = new Vector3 (0.1f, 0, 0.5f);
					
					metal_sparks.pe.worldVelocity = new Vector3 (0, 0, 0.25f);
					metal_sparks.trans.position = tempP + new Vector3 (0, 0, 0.05f);
				}
                if (!quality.lowQuality) {
                    metal_sparks.pe.Emit(Random.Range(0, 3));
                    metal_sparks.pe.worldVelocity = _velTemp;
                }
				
				int _maxDist = 2;

				// Ice in the adjacent cell in the flame's direction blocks both the fire flags and
				// the flame particles.
				bool isFrozen = false;
				if (swingInx == 0) {
					if (((int)parent.obstacleGrid [this.i] [j - 1] & (int)obstacle.ice) > 0) {
						isFrozen = true;
					}
				} else if (((int)parent.obstacleGrid [this.i - 1] [j] & (int)obstacle.ice) > 0) {
					isFrozen = true;
				}
				// After 0.25 seconds, the fire bit is added to cells in range that lack the
				// lava_easy bit.
				if (time > 0.25f) {
					if (swingInx == 0) {
						if (!isFrozen) {
							for (int i = Mathf.Max (0, j - _maxDist); i <= j - 1; i++) {
								if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.lava_easy) <= 0) {
									parent.obstacleGrid [this.i] [i] |= obstacle.fire;
								}
							}
						}
					} else {
						if (!isFrozen) {
							for (int i = Mathf.Max (0, this.i - _maxDist); i <= this.i - 1; i++) {
								if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.lava_easy) <= 0) {
									parent.obstacleGrid [i] [j] |= obstacle.fire;
								}
							}
						}
					}
				}
				if (!isFrozen && time < 3) {
					blockFireParticles.pe.Emit (3);
				}
				
				// Between 3 and 3.05 seconds the fire bits are removed every frame. Past 3.05
				// seconds the block switches off and time restarts.
				if (time > 3) {
					if(time > 3.05f){
						sound.playClip (sound.thisScript.fire_extinguish, Mathf.Pow (getSoundVol (), 2), Random.Range (0.9f, 1.1f));
						state = animatedObstacleState.blockFireOff;
						time = 0;
					}

					if (swingInx == 0) {
						for (int i = Mathf.Max (0, j - _maxDist); i <= j - 1; i++) {
							if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.lava_easy) <= 0) {
								parent.obstacleGrid [this.i] [i] &= ~obstacle.fire;
							}
						}
					} else {
						for (int i = Mathf.Max (0, this.i - _maxDist); i <= this.i - 1; i++) {
							if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.lava_easy) <= 0) {
								parent.obstacleGrid [i] [j] &= ~obstacle.fire;
							}
						}
					}
				} else {
					
					sound.fireLoop.volume = Mathf.Max (sound.fireLoop.volume, Mathf.Pow (getSoundVol (), 1.5f));
				}
			} 
		} else if (type == animatedObstacleType.chest) {
			// In the opened state, sparks fire on the first frame. The lid then follows openVals
			// one entry per frame and holds the last entry once the table ends.
			if (state == animatedObstacleState.chestOpened) {


                if (!quality.lowQuality && openInx == 0) {
                    metal_sparks.trans.position = parent.getTilePos(i, j) + new Vector3(0f, 0.065f, 0f);
                    metal_sparks.pe.Emit(Random.Range(75, 100));
                }
				Vector3 _localEulers = trans.localEulerAngles;
				if (openInx < openVals.Length) {
					if (swingInx == 0) {
						_localEulers.x = (openVals [openInx]) * -130;
					} else {
						_localEulers.y = (openVals [openInx]) * 130;
					}	
				}else{
					if (swingInx == 0) {
						_localEulers.x = (openVals [openVals.Length-1]) * -130;
					} else {
						_localEulers.y = (openVals [openVals.Length-1]) * 130;
					}
				}
				openInx ++;
				trans.localEulerAngles = _localEulers;
			} else if(((int)parent.obstacleGrid[i][j] & (int)obstacle.chest_bronze)>0 || ((int)parent.obstacleGrid[i][j] & (int)obstacle.chest_silver)>0 || ((int)parent.obstacleGrid[i][j] & (int)obstacle.chest_gold)>0){
				if(bonuses.autoChestOpen() && Vector3.Distance(player.currentPosition, trans.position) < 0.35f){
					openChest();
					state = animatedObstacleState.chestOpened;
				}
			}
		} else if (type == animatedObstacleType.chest_hero) {
			// On the home tile, goName picks which saveData item category drives this chest's
			// indicator.
			if (parent.groundInx == 0) {
				if (goName == "collectables") {
					if (saveData.data.collectableToView != collectableType.none) {
						showIndicator ();
					} else {
						hideIndicator ();
					}
				} else if (goName == "wands") {
					if (saveData.data.wandToView != wandType.none) {
						showIndicator ();
					} else {
						hideIndicator ();
					}
				} else if (goName == "armor") {
					if (saveData.data.armorToView != armorType.none) {
						showIndicator ();
					} else {
						hideIndicator ();
					}
				} else if (goName == "shoes") {
					if (saveData.data.shoesToView != shoeType.none) {
						showIndicator ();
					} else {
						hideIndicator ();
					}
				}
			}
		
		
			// An opened hero chest closes when itemMenu.manualClose is set or the player faces
			// more than 45 degrees away from it on the horizontal plane. A cell with the i_z bit
			// stays open. The return skips the rest of this frame.
			if (state == animatedObstacleState.chestOpened) {
				Vector3 _pDir = player.controller.trans.forward;
				Vector3 _pPos = player.controller.trans.position;
				Vector3 _chestPos = parent.getTilePos (i, j);
				
				_pPos.y = 0;
				_chestPos.y = 0;
				_pDir.y = 0;
				if (itemMenu.manualClose || Vector3.Angle (_pDir, _chestPos - _pPos) > 45) {
					if (((int)parent.obstacleGrid [i] [j] & (int)obstacle.i_z) <= 0) {
						itemMenu.manualClose = false;
						itemMenu.closeMenu ();
						sound.chestClose ();
						state = animatedObstacleState.chestClosed;
						return;
					}
				}
				
				
                if (!quality.lowQuality && openInx == 0) {
                    metal_sparks.trans.position = parent.getTilePos(i, j) + new Vector3(0f, 0.065f, 0f);
                    metal_sparks.pe.Emit(Random.Range(75, 100));
                }
				Vector3 _localEulers = trans.localEulerAngles;
				// Unlike the plain chest, the angle is not rewritten past the end of the table, so
				// the lid keeps its last angle.
				if (openInx < openVals.Length) {
					if (swingInx == 0) {
						_localEulers.x = (openVals [openInx]) * -130;
					} else {
						_localEulers.y = (openVals [openInx]) * 130;
					}	
				}
				openInx ++;
				trans.localEulerAngles = _localEulers;
			
			} else if(state == animatedObstacleState.chestClosed){
				// An x-hinged lid snaps shut. A y-hinged lid eases back to 0 at 25x deltaTime.
				openInx = 0;
				Vector3 _localEulers = trans.localEulerAngles;
				if (swingInx == 0) {
					trans.localEulerAngles = Vector3.zero;
				} else {
					_localEulers.y = 0;
					trans.localEulerAngles = Vector3.Lerp (trans.localEulerAngles, _localEulers, Time.deltaTime * 25);
				}	
			}
		
			
		}  else if (type == animatedObstacleType.scroll) {
			// The indicator shows while saveData has a quest waiting to be viewed.
			if (saveData.data.questToView != questType.none) {
				showIndicator ();
			} else {
				hideIndicator();
			}

			if (state == animatedObstacleState.none) {
				return;
			}

			// The quest menu closes, and the scroll goes idle, once the player turns more than 45
			// degrees away.
			if (state == animatedObstacleState.scroll) {
				Vector3 _pDir = player.controller.trans.forward;
				Vector3 _pPos = player.controller.trans.position;
				Vector3 _chestPos = parent.getTilePos (i, j);
				
				_pPos.y = 0;
				_chestPos.y = 0;
				_pDir.y = 0;
				if (Vector3.Angle (_pDir, _chestPos - _pPos) > 45) {
					questMenu.closeMenu();
					state = animatedObstacleState.none;
				}
			
			}


		}
		else if(type == animatedObstacleType.chainsaw){
			// Alternates every 2.5 seconds. While down, the chainsaw bit is cleared across the row
			// and x is reset to 0. While up, the bit is set on all 10 cells, and after 0.15
			// seconds x jitters by ±0.0175.
			float startRandRange = 2.5f;
			
			Vector3 tempPos = trans.position;
			if(state == animatedObstacleState.chainsawDown){
				tempPos.y = Mathf.Lerp(tempPos.y, -0.050f, Time.deltaTime * 25);
				tempPos.x = 0;
				
				for (int i=0; i<10; i++) {
					if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.chainsaw) > 0) {
						parent.obstacleGrid [this.i] [i] &= ~obstacle.chainsaw;
					} else {
						parent.obstacleGrid [this.i] [i] &= ~obstacle.chainsaw;
					}
				}
				
				
				// With supressSpike, the chainsaw stays down while the player stands on its cell.
				bool supress = false;
				if(player.currentTile == parent && bonuses.supressSpike() && i == player.currentI && j == player.currentJ){
					supress = true;
				}
				
				if(time > startRandRange * 1f){
					if(!supress){
						player.cameraShake = Mathf.Max(player.cameraShake, 0.075f);
						state = animatedObstacleState.chainsawUp;
						sound.playClip(sound.thisScript.gate_raise, getSoundVol(), 1);
						time = 0;
					}
				}
			}else if(state == animatedObstacleState.chainsawUp){
				
				sound.chainsaw.volume = Mathf.Max(sound.chainsaw.volume, getSoundVol());
				
				tempPos.y = Mathf.Lerp(tempPos.y, 0.015f, Time.deltaTime * 25);
				if(time > 0.15f){
					tempPos.x = Mathf.Sin(Time.time * 55) * 0.0175f;
				}
				for (int i=0; i<10; i++) {
					if (((int)parent.obstacleGrid [this.i] [i] & (int)obstacle.safe) > 0) {
						parent.obstacleGrid [this.i] [i] |= obstacle.chainsaw;
					} else {
						parent.obstacleGrid [this.i] [i] |= obstacle.chainsaw;
					}
				}
				
				if(time > startRandRange * 1f ){
					player.cameraShake = Mathf.Max(player.cameraShake, 0.075f);
					state = animatedObstacleState.chainsawDown;
					sound.playClip(sound.thisScript.gate_lower, getSoundVol() * 0.65f, 1);
					time = 0;
				}
			}
			trans.position = tempPos;

		}else if(type == animatedObstacleType.turbine){
			// The blade occupies one neighbouring cell and steps a quarter turn around the hub
			// every 0.75/swordSpeed seconds. |switchInx| gives the quarter and the sign gives the
			// direction. At each step the current cell is cleared and a diagonal cell is marked.
			// About 0.025 seconds later, this block marks the next side cell and clears that
			// diagonal.
			float startRandRange = 0.750f;
			Vector3 tempRot = trans.localEulerAngles;
			// For example, at switchInx -1 the blade is at (i, j-1). The step marks (i+1, j-1) and
			// moves to -2. This block then marks (i+1, j) and clears (i+1, j-1).
			if(time > 0.025){
				if( Mathf.Abs(switchInx) == 1 ){
					if(swingInx < 0){
						parent.obstacleGrid[i][j-1] |= obstacle.turbine;
						parent.obstacleGrid[i-1][j-1] &= ~obstacle.turbine;
					}else{
						parent.obstacleGrid[i][j+1] |= obstacle.turbine;
						parent.obstacleGrid[i-1][j+1] &= ~obstacle.turbine;
					}
				}else if( Mathf.Abs(switchInx) == 2 ){
					if(swingInx < 0){
						parent.obstacleGrid[i+1][j] |= obstacle.turbine;
						parent.obstacleGrid[i+1][j-1] &= ~obstacle.turbine;
					}else{
						parent.obstacleGrid[i+1][j] |= obstacle.turbine;
						parent.obstacleGrid[i+1][j+1] &= ~obstacle.turbine;
					}
				}else if( Mathf.Abs(switchInx) == 3 ){
					if(swingInx < 0){
						parent.obstacleGrid[i][j+1] |= obstacle.turbine;
						parent.obstacleGrid[i+1][j+1] &= ~obstacle.turbine;
					}else{
						parent.obstacleGrid[i][j-1] |= obstacle.turbine;
						parent.obstacleGrid[i+1][j-1] &= ~obstacle.turbine;
					}
				}else if(  Mathf.Abs(switchInx) == 4 ){
					if(swingInx < 0){
						parent.obstacleGrid[i-1][j] |= obstacle.turbine;
						parent.obstacleGrid[i-1][j+1] &= ~obstacle.turbine;
					}else{
						parent.obstacleGrid[i-1][j] |= obstacle.turbine;
						parent.obstacleGrid[i-1][j-1] &= ~obstacle.turbine;
					}
				}
			}
			if(time > startRandRange * 1f / bonuses.swordSpeed()){
				sound.playClip(sound.thisScript.turbine, Mathf.Pow(getSoundVol(), 1.5f) * Random.Range(0.5f,1f) * getSoundVolMultiplier(), UnityEngine.Random.Range(0.95f,1.05f));

				if(Mathf.Abs(switchInx) == 4){
					if(swingInx < 0){
						parent.obstacleGrid[i-1][j] &= ~obstacle.turbine;
						parent.obstacleGrid[i-1][j-1] |= obstacle.turbine;
					}else{
						parent.obstacleGrid[i-1][j] &= ~obstacle.turbine;
						parent.obstacleGrid[i-1][j+1] |= obstacle.turbine;
					}
				}else if(Mathf.Abs(switchInx) == 1){
					if(swingInx < 0){
						parent.obstacleGrid[i][j-1] &= ~obstacle.turbine;
						parent.obstacleGrid[i+1][j-1] |= obstacle.turbine;
					}else{
						parent.obstacleGrid[i][j+1] &= ~obstacle.turbine;
						parent.obstacleGrid[i+1][j+1] |= obstacle.turbine;
					}
				}else if(Mathf.Abs(switchInx) == 2){
					if(swingInx < 0){
						parent.obstacleGrid[i+1][j] &= ~obstacle.turbine;
						parent.obstacleGrid[i+1][j+1] |= obstacle.turbine;
					}else{
						parent.obstacleGrid[i+1][j] &= ~obstacle.turbine;
						parent.obstacleGrid[i+1][j-1] |= obstacle.turbine;
					}
				}else if(Mathf.Abs(switchInx) == 3){
					if(swingInx < 0){
						parent.obstacleGrid[i][j+1] &= ~obstacle.turbine;
						parent.obstacleGrid[i-1][j+1] |= obstacle.turbine;
					}else{
						parent.obstacleGrid[i][j-1] &= ~obstacle.turbine;
						parent.obstacleGrid[i-1][j-1] |= obstacle.turbine;
					}
				}
				
				
				
				// swingInx keeps counting, so the target angle of 90*swingInx keeps turning, while
				// switchInx wraps within ±1..4.
				if(swingInx < 0){
					swingInx--;
					switchInx--;
					if(switchInx < -4){
						switchInx = -1;
					}				
				}else{
					swingInx++;
					switchInx++;
					if(switchInx > 4){
						switchInx = 1;
					}
				}
				time = 0;
			}
			
			// vel.z eases toward the target at 20x deltaTime, giving a quick snap of 90 degrees
			// per step.
			vel.z = Mathf.Lerp (vel.z, 90f * swingInx, Time.deltaTime * 20);
			tempRot.z = vel.z;
			trans.localEulerAngles = tempRot;
		}else if(type == animatedObstacleType.web){
			
		}else if(type == animatedObstacleType.spitter){
			// While off, the spitter's own cell is cleared. After 0.25 seconds the landing cell in
			// the current direction is cleared too. At 1.5 seconds it launches from just above its
			// tile.
			if(state == animatedObstacleState.spitterOff){
				parent.obstacleGrid[i][j] &= ~obstacle.fire_spitter;
				if(time > 0.25){
					if(swingInx == 0){
						parent.obstacleGrid[i][j-1] &= ~obstacle.fire_spitter;
					}else if(swingInx == 1){
						parent.obstacleGrid[i][j+1] &= ~obstacle.fire_spitter;
					}else if(swingInx == 2){
						parent.obstacleGrid[i+1][j] &= ~obstacle.fire_spitter;
					}else if(swingInx == 3){
						parent.obstacleGrid[i-1][j] &= ~obstacle.fire_spitter;
					}
				}
				if(time > 1.500f){
					trans.position = parent.getTilePos(i,j) + new Vector3(0, 0.001f, 0);
					state = animatedObstacleState.spitterOn;
					sound.playClip(sound.thisScript.fire_spitter, getSoundVol(), UnityEngine.Random.Range(0.9f,1.1f));
					
					float yvel_base = 0.025f;
					float xzvel = 0.002f;
					// Steps the direction cyclically and stops at the first neighbour with a safe
					// bit, trying at most 4. Direction 0 is j-1 (-x), 1 is j+1 (+x), 2 is i+1 (-z)
					// and 3 is i-1 (+z). If no neighbour matches, swingInx ends where it began and
					// vel keeps its old value.
					for(int v=0; v<4; v++){
						swingInx ++;
						if(swingInx >= 4){
							swingInx = 0;
						}
						
						if(swingInx == 0){
							if(((int)parent.obstacleGrid[i][j-1] & (int)obstacle.safe) >0){
								vel = new Vector3(-xzvel, yvel_base, 0);
								break;
							}
						}else if(swingInx == 1){
							if(((int)parent.obstacleGrid[i][j+1] & (int)obstacle.safe) >0){
								vel = new Vector3(xzvel, yvel_base, 0);
								break;
							}
						}else if(swingInx == 2){
							if(((int)parent.obstacleGrid[i+1][j] & (int)obstacle.safe) >0){
								vel = new Vector3(0, yvel_base, -xzvel);
								break;
							}
						}else if(swingInx == 3){
							if(((int)parent.obstacleGrid[i-1][j] & (int)obstacle.safe) >0){
								vel = new Vector3(0, yvel_base, xzvel);
								break;
							}
						}
						
					}
					
				}
			}else if(state == animatedObstacleState.spitterOn){
				
				// Per-frame motion with gravity of 0.001 per frame. Taking the launch height as 0,
				// it climbs for 25 frames and comes down after about 51, having moved about 0.1
				// sideways, which is one tenth-unit column.
				parent.obstacleGrid[i][j] |= obstacle.fire_spitter;
				
				Vector3 pos = trans.position;
				pos += vel;
				vel += new Vector3(0, -0.001f, 0);
				
				trans.position = pos;
				
				
				blockFireParticles.trans.position = parent.getTilePos(i, j);
				blockFireParticles.pe.worldVelocity = new Vector3(0, 0.325f, 0);
				blockFireParticles.pe.rndVelocity = new Vector3(0.15f, 0, 0.15f);
				blockFireParticles.pe.Emit(2);
				
				if(pos.y > 0){
					blockFireParticles.trans.position = pos;
					blockFireParticles.pe.worldVelocity = Vector3.zero;
					blockFireParticles.pe.rndVelocity = new Vector3(0.15f, 0, 0.15f);
					blockFireParticles.pe.Emit(3);
				}else{
					if(swingInx == 0){
						parent.obstacleGrid[i][j-1] |= obstacle.fire_spitter;
					}else if(swingInx == 1){
						parent.obstacleGrid[i][j+1] |= obstacle.fire_spitter;
					}else if(swingInx == 2){
						parent.obstacleGrid[i+1][j] |= obstacle.fire_spitter;
					}else if(swingInx == 3){
						parent.obstacleGrid[i-1][j] |= obstacle.fire_spitter;
					}
					
					pos.y = 0;
					
					blockFireParticles.trans.position = pos;
					blockFireParticles.pe.worldVelocity = Vector3.zero;
					blockFireParticles.pe.rndVelocity = new Vector3(0.35f, 0, 0.35f);
					blockFireParticles.pe.Emit(50);
                    if (!quality.lowQuality) {
                        metal_sparks.trans.position = pos;
                        metal_sparks.pe.Emit(50);
                    }

					time = 0;
					state = animatedObstacleState.spitterOff;
					sound.playClip(sound.thisScript.fire_spitter_land, getSoundVol(), UnityEngine.Random.Range(0.9f,1.1f));

				}
				
				
			}
		}else if(type == animatedObstacleType.skeleton){
			// _dir points from the player to the skeleton on the horizontal plane. It is the
			// direction the model's up axis turns toward.
			Vector3 _dir = trans.position - player.currentPosition;
			_dir.y = 0;
			_dir = _dir.normalized;
			
			// After 1 second of waiting, the drawn mesh is swapped back if the last shot flagged
			// it with -1.
			if(state == animatedObstacleState.skeletonWait){
				if(time > 1){
					if(swingInx < 0){
						MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_skeleton_01").MF.sharedMesh;
						swingInx = 0;
					}
					
					// The skeleton only targets a player on a negative tile who is running or
					// bumping, and who has not reached the quest length when that length is set.
					bool saw = true;
					
					if(player.myTile >= 0){
						saw = false;
					}else if(player.state != playerState.run && player.state != playerState.bump){
						saw = false;
					}else if(questMenu.currentQuest().length > 0 && Mathf.Abs(player.myTile) >= questMenu.currentQuest().length){
						saw = false;
					}
					
					// After 1.5 seconds, if the player is within 1.25 in z, the skeleton starts
					// drawing.
					if(time > 1.5f){
						if(Mathf.Abs(trans.position.z-player.currentPosition.z) < 1.25 && saw){
							time = 0;
							state = animatedObstacleState.skeletonFire;
							switchVal = false;
						}
					}
				}
			}else if(state == animatedObstacleState.skeletonFire){
				Vector3 _dir2 = trans.position - player.currentPosition;
				_dir2.y = 0;
				
				Vector3 _rot = trans.up;
				_rot.y = 0;
				
				float _angle = Vector3.Angle(_dir2, _rot);
				
				
				// At 1.35 seconds the stretch and rattle sounds start once. At 3 seconds the arrow
				// fires toward the player from 0.035 up and 0.05 along -up, the sounds stop, and
				// switchInx counts the shot.
				if(time >= 1.35f && !switchVal){
					elastic = sound.playClip(sound.thisScript.elastic_stretch, getSoundVol(), UnityEngine.Random.Range(0.95f,1.05f));
					bones = sound.playClip(sound.thisScript.bones_shake, getSoundVol(), UnityEngine.Random.Range(0.95f,1.05f));
					switchVal = true;
				}
				
				if(time >= 3){
					switchInx ++;
					
					MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_skeleton_02").MF.sharedMesh;
                    
                    time = 0;
					state = animatedObstacleState.skeletonWait;
					swingInx = -1;
					
					arrows.newArrow(
						trans.position + new Vector3(0, 0.035f, 0) + (-trans.up * 0.05f),
						-_dir2
					);
					
					elastic.Stop();
					bones.Stop();
					
					sound.playClip(sound.thisScript.arrow_fire, getSoundVol() * 1.25f, UnityEngine.Random.Range(0.85f,1.15f));
				}
			}
			
			// Turns toward the player at 2.5x deltaTime while waiting and 5x while drawing. The
			// zero check keeps LookRotation from receiving a zero up vector.
			float _multi = 5;
			if(state == animatedObstacleState.skeletonWait){
				_multi = 2.5f;
			}
			
			if(_dir != Vector3.zero){
				targetRot = Quaternion.Slerp(targetRot, Quaternion.LookRotation(Vector3.up, _dir), Time.deltaTime * _multi);
			}
			
			trans.rotation = targetRot;
			
			// While drawing, a shake ramps in over the second second. After a shot, a wobble
			// decays as 1/(time*25) capped at 1. At time 0.2 that factor is 0.2.
			if(state == animatedObstacleState.skeletonFire && time > 1){
				Vector3 _eulers = trans.localEulerAngles;
				_eulers += (trans.up * (Mathf.Sin(Time.time * 75) * 3.5f) * Mathf.Min(1f, (time-1f)/1f));
				trans.localEulerAngles = _eulers;
			}else if(state == animatedObstacleState.skeletonWait && switchInx > 0){
				Vector3 _eulers = trans.localEulerAngles;
				_eulers += (trans.right * Mathf.Sin(Time.time * 20) * 35) * Mathf.Min(1f, (1f)/((time+0.001f) * 25));
				trans.localEulerAngles = _eulers;
			}
		}else if(type == animatedObstacleType.reward){
			// Spins, then rises with damping. Each of the 5 loop passes emits 5 sparks while vel.y
			// > 0.005, which is about the first 15 frames, and later 1 spark with chance 1/6.
			// After 3 seconds the scale shrinks 25 percent per frame until it is 0.05 or less, and
			// then the reward is hidden.
			if(trans.localScale.x > 0.05f){

				Vector3 _eulers = trans.localEulerAngles;
				_eulers.z -= Time.deltaTime * 15;
				trans.localEulerAngles = _eulers;
			
				trans.position += vel;
				vel *= 0.85f;
				
				for(int s=0; s<5; s++){
					rewardSparks.trans.position = trans.position;
					int _amt = 0;
					if(Random.Range(0,6)==0){
						_amt = 1;
					}
					if(vel.y > 0.005f){
						_amt  =5;
					}
					rewardSparks.pe.Emit(_amt);
				}
				
				if(time > 3){
					trans.localScale *= 0.75f;
				}
			}else{
				MR.enabled = false;
			}
		}else if(type == animatedObstacleType.portal){
			portalParticles.pe.Emit(3);
			
			Vector3 _eulers = trans.localEulerAngles;
			_eulers.z += Time.deltaTime * 1000;
			trans.localEulerAngles = _eulers;
		}else if(type == animatedObstacleType.log){
			Vector3 _eulers = trans.localEulerAngles;
			_eulers.y += Time.deltaTime * 250;
			trans.localEulerAngles = _eulers;
			
			Vector3 _pos = trans.position;
			// Speed eases toward 0.5..1, scaled by |groundInx|/30. For example, groundInx -15 aims
			// at 0.75. x wraps from past 1.25 back to -1.
			speed = Mathf.Lerp(speed, Mathf.Lerp(0.5f,1,Mathf.Min (1, Mathf.Abs (this.parent.groundInx/30f))), Time.deltaTime);
			_pos.x += Time.deltaTime * 0.225f * speed;
			if(_pos.x > 1.25f){
				_pos.x = -1f;
			}
			trans.position = _pos;
			
			// River volume is measured from a fixed x of 0.5 at the log's z.
			float _vol = getSoundVol(new Vector3(0.5f, 0, trans.position.z));
			sound.river.volume = Mathf.Max(sound.river.volume, _vol);
			
		}else if(type == animatedObstacleType.torch){
			sound.fire.volume = Mathf.Max(sound.fire.volume, getSoundVol());

			torchFireParticles.trans.position = trans.position + new Vector3(0, 0.215f, 0);
			torchFireParticles.pe.Emit(2);
			
		}else if(type == animatedObstacleType.pot){
			sound.cauldron.volume = Mathf.Max(sound.cauldron.volume, getSoundVol());

			potBubbleParticles.trans.position = trans.position + new Vector3(-0.05f, 0.065f, 0.05f);
			potBubbleParticles.pe.Emit(1);
			
		}else if(type == animatedObstacleType.deathSpin){
			Vector3 _eulers = trans.localEulerAngles;
			_eulers.z += Time.deltaTime * 30 * bonuses.swordSpeed();
			trans.localEulerAngles = _eulers;
		}else if(type == animatedObstacleType.deathSpin2){
			Vector3 _eulers = trans.localEulerAngles;
			_eulers.z -= Time.deltaTime * 750 * bonuses.swordSpeed();
			trans.localEulerAngles = _eulers;
			
            if (!quality.lowQuality) {
                metal_sparks.trans.position = trans.position;
                metal_sparks.pe.Emit(1);
            }
			
			// Hurts the player when the horizontal distance is below 0.175 minus the player
			// radius.
			Vector3 _ptoS = trans.position - player.currentPosition;
			_ptoS.y = 0;
			float _dist = 0.175f - player.radius;
			if(Debug.isDebugBuild){
				Debug.DrawLine(trans.position, trans.position + new Vector3(_dist, 0, 0), Color.red);
			}
			if(_ptoS.magnitude < _dist){
				player.touchSomethingBad(player.currentPosition, obstacle.saw_blade);
			}
			
			
			
			float _vol = Mathf.Pow(getSoundVol(), 3.5f);
			Vector3 _sawPos = trans.position - player.currentPosition;
			_sawPos.y = 0;
			// Volume is 1 - (d/1.25)^3. For example, d 0.625 gives 0.875, and 1.25 or more gives
			// 0.
			_vol = 1 - Mathf.Pow(Mathf.Min(1, (_sawPos.magnitude)/1.25f), 3);
			sound.buzzsaw2.volume = Mathf.Max(sound.buzzsaw2.volume, _vol * 0.425f * getSoundVolMultiplier());
			sound.conveyer.volume = Mathf.Max(sound.conveyer.volume, _vol * 0.75f * getSoundVolMultiplier());
			sound.buzzsaw2.pitch = Mathf.Max(sound.buzzsaw2.pitch, _vol * 1.15f);
			
		}else if(type == animatedObstacleType.conveyer){
			
			// Conveyor volume is measured from x 0.5 at this z and squared. slowAllBlocks caps
			// speed at 0.35 and lowers both pitch and volume.
			float volumeCont = Mathf.Max (sound.conveyer.volume, Mathf.Pow(Mathf.Min (1, getSoundVol (new Vector3(0.5f, 0, trans.position.z))), 2) * getSoundVolMultiplier ());
			
			
			Vector3 _pos = trans.position;
			// _xvel uses last frame's speed, before this frame's easing toward 1.
			float _xvel = 0.315f * swingInx * speed;
			
			speed = Mathf.Lerp(speed, 1, Time.deltaTime);
			if (bonuses.slowAllBlocks()) {
				speed = Mathf.Min (speed, 0.35f);
				sound.conveyer.pitch = Mathf.Min(sound.conveyer.pitch, 0.8f);
				sound.conveyer.volume = volumeCont * 0.65f;
			}
			else { 
				sound.conveyer.volume = volumeCont;
			}
			
			
			// The strip moves by switchInx's sign and is shifted back by 0.5 whenever it passes
			// ±0.5.
			float _xOffset = 0.5f;
			if(switchInx <0){
				_pos.x -= Time.deltaTime * _xvel;
				
				if(_pos.x < -_xOffset){
					_pos.x += _xOffset;
				}
			}else{
				_pos.x += Time.deltaTime * _xvel;
				
				if(_pos.x > _xOffset){
					_pos.x -= _xOffset;
				}
			}
			
			trans.position = _pos;
			
		}else if(type == animatedObstacleType.conveyerBlock){
			Vector3 _pos = trans.position;
			float _xvel = 0.315f * swingInx * speed;
			
			speed = Mathf.Lerp(speed, 1, Time.deltaTime);
			if(bonuses.slowAllBlocks()){
				speed = Mathf.Min(speed, 0.35f);
			}
			
			// Single blocks wrap from -0.85 to 1.3 and back, depending on direction.
			if(switchInx < 0){
				_pos.x -= Time.deltaTime * _xvel;
				
				if(_pos.x < -0.85f){
					_pos.x = 1.3f;
				}
			}else{
				_pos.x += Time.deltaTime * _xvel;
				if(_pos.x > 1.3f){
					_pos.x = -0.85f;
				}
			}
			trans.position = _pos;
		}else if(type == animatedObstacleType.laserStatue){
			// Follows the shared laserState. state != laserState marks the first frame of a phase,
			// when visibility and mesh change. Warmup returns to the home position, pulses z scale
			// between 1 and 1.7, and emits sparks with chance 1/5 per frame at two points near
			// each end of the beam.
			if(animatedObstacle.laserState == animatedObstacleState.laserOff){
				if(state != laserState){
                    MR.enabled = false;
                }
				state =  laserState;
			}else if(animatedObstacle.laserState == animatedObstacleState.laserWarmup){
				if(state != laserState){
					MR.enabled = true;
					MF.sharedMesh = tiles.obstacles_01.getChild("details_princeStatue_eyes").MF.sharedMesh;
				}
				
				state =  laserState;
				trans.position = vel;
				Vector3 tempScale = origScale;
				tempScale.z *= (1 + (Mathf.Sin(Time.time * 60)+1)*0.35f);
				trans.localScale = tempScale;
				
                int _sk = 0;
                if(Random.Range (0, 5) == 0){
                    _sk = 1;
                }

				laser_sparks.pe.worldVelocity = new Vector3(-0.5f, 0, 0);
				laser_sparks.trans.localEulerAngles = new Vector3(0, 0, 0);
				laser_sparks.trans.position = trans.position + new Vector3(-0.035f, 0, 0.015f);
                laser_sparks.pe.Emit(_sk);
				laser_sparks.trans.position = trans.position + new Vector3(-0.035f, 0, -0.015f);
                laser_sparks.pe.Emit (_sk);

                laser_sparks.pe.worldVelocity = new Vector3(0.5f, 0, 0);
				laser_sparks.trans.localEulerAngles = new Vector3(0, 0, 0);
				laser_sparks.trans.position = trans.position + new Vector3(-1.355f, 0, 0.015f);
                laser_sparks.pe.Emit(_sk);
				laser_sparks.trans.position = trans.position + new Vector3(-1.355f, 0, -0.015f);
                laser_sparks.pe.Emit(_sk);
            }else if(animatedObstacle.laserState == animatedObstacleState.laserOn){
				// While firing, z scale pulses between 1 and 1.2, the position jitters in z, 2
				// sparks are emitted per point, and the camera shakes. A player on this tile and
				// row is hurt.
				if(state != laserState){
					MF.sharedMesh = tiles.obstacles_01.getChild("details_princeStatue_laser").MF.sharedMesh;
					MR.enabled =true;
				}
				state = laserState;
				Vector3 tempScale = origScale;
				tempScale.z *= (1 + (Mathf.Sin(Time.time * 75)+1)*0.1f);
				trans.localScale = tempScale;
				trans.position = vel + new Vector3(0, 0,  Mathf.Sin(Time.time * 75) * 0.0025f);
				
				int _skipper = 2;
				
				laser_sparks.pe.worldVelocity = new Vector3(-0.5f, 0, 0);
				laser_sparks.trans.localEulerAngles = new Vector3(0, 0, 0);
				laser_sparks.trans.position = trans.position + new Vector3(-0.035f, 0, 0.015f);
				laser_sparks.pe.Emit(_skipper);
				laser_sparks.trans.position = trans.position + new Vector3(-0.035f, 0, -0.015f);
				laser_sparks.pe.Emit(_skipper);
				
				laser_sparks.pe.worldVelocity = new Vector3(0.5f, 0, 0);
				laser_sparks.trans.localEulerAngles = new Vector3(0, 0, 0);
				laser_sparks.trans.position = trans.position + new Vector3(-1.355f, 0, 0.015f);
				laser_sparks.pe.Emit(_skipper);
				laser_sparks.trans.position = trans.position + new Vector3(-1.355f, 0, -0.015f);
                laser_sparks.pe.Emit(_skipper);
                
				player.cameraShake = Mathf.Max(player.cameraShake, 0.05f);
				
				if(player.currentTile == this.parent && player.currentI == i){
					player.touchSomethingBad(player.currentPosition, obstacle.laser);
				}
				
			}
		}else if(type == animatedObstacleType.revive){
			// Visible when this cell and position match the player's revive spot, when auto-revive
			// triggers within 0.5, or once it has reached reviveUp, which it keeps.
			bool force = false;
			if(bonuses.autoRevive()){
				
				Vector3 _pos = trans.position - player.currentPosition;
				_pos.y = 0;
				if(_pos.magnitude < 0.5f){
					player.triggerRevive(this);
					force = true;
				}
				
				
			}
			
			
			if( (i == player.reviveI && j == player.reviveJ && player.revivePos == parent.getTilePos(i, j)) || (force || state == animatedObstacleState.reviveUp) ){
				state = animatedObstacleState.reviveUp;
				MR.enabled = true;
			}else{
				MR.enabled = false;
			}
			MR.sharedMaterial = _setup.thisScript.envMat_unlit;
		}
	}
	
	/// <summary>
	/// Per-frame entry point for all animated obstacles. The laser cycle only runs while the player
	/// is on a negative tile during the scroll_sphere quest: off for 5 seconds, warmup for 2, on
	/// for 3, then off again. Any other state resets to off. On tile 0 or above, the cycle is
	/// reset.
	/// </summary>
	public static void updateAll ()
	{
		if (player.myTile < 0) {
			laserTime += Time.deltaTime;
			if (questMenu.currentQuest().t == questType.scroll_sphere) {
				if (animatedObstacle.laserState == animatedObstacleState.laserOff) {
					if (animatedObstacle.laserTime > 5 && player.myTile < 0) {
						animatedObstacle.laserTime = 0;
						animatedObstacle.laserState = animatedObstacleState.laserWarmup;
						sound.laserCharge.Play();
					}
				} else if (animatedObstacle.laserState == animatedObstacleState.laserWarmup) {
					if (animatedObstacle.laserTime > 2) {
						animatedObstacle.laserTime = 0;
						animatedObstacle.laserState = animatedObstacleState.laserOn;
						sound.laserFire.Play();
					}
				} else if (animatedObstacle.laserState == animatedObstacleState.laserOn) {
					if (animatedObstacle.laserTime > 3) {
						animatedObstacle.laserTime = 0;
						animatedObstacle.laserState = animatedObstacleState.laserOff;
					}
				} else {
					animatedObstacle.laserTime = 0;
					animatedObstacle.laserState = animatedObstacleState.laserOff;
				}
			}
			
		} else {
			laserTime = 0;
			laserState = animatedObstacleState.laserOff;
		}
				
		
		
		
		
		// Scroll speed depends on the quest. For example, scroll_mechanism moves 0.175*0.75 =
		// 0.13125 per second. The wrap keeps the offset at or below 1.
		if (questMenu.currentQuest().t == questType.scroll_stone) {
			offsetVec.x += Time.deltaTime * 0.01f;
		} else if (questMenu.currentQuest().t == questType.scroll_blade) {
			offsetVec.x += Time.deltaTime * 0.065f;
		} else if (questMenu.currentQuest().t == questType.scroll_mechanism) {
			offsetVec.x += Time.deltaTime * 0.175f * 0.75f;
		} else {
			offsetVec.x += Time.deltaTime * 0.175f;
		}
		
		if (offsetVec.x > 1) {
			offsetVec.x --;
		}
		
		_setup.thisScript.envMat_water.mainTextureOffset = offsetVec;
		_setup.thisScript.envMat_lava.mainTextureOffset = offsetVec;
		
		// Updates only loaded tiles, and only their first animatedObstacleCount entries.
		for (int i = 0; i < tiles.tileList.Count; i++) {
			if (tiles.tileList [i].loaded) {
				for (int j = 0; j < tiles.tileList[i].animatedObstacleCount; j++) {
					tiles.tileList [i].animatedObstacles [j].update ();
				}
			}	
		}
	}
	
	/// <summary>
	/// Finds each shared emitter by scene object name. Must run before any reset or update that
	/// moves or emits them.
	/// </summary>
	public static void setup ()
	{
		portal_sparks = new gameAsset (GameObject.Find ("portal_sparks"), false);
		metal_sparks = new gameAsset (GameObject.Find ("metal_sparks"), false);
		laser_sparks = new gameAsset (GameObject.Find ("laser_sparks"), false);
		water_splash = new gameAsset (GameObject.Find ("water_splash"), false);
		lava_splash = new gameAsset (GameObject.Find ("lava_splash"), false);
		dust = new gameAsset (GameObject.Find ("dust"), false);
		blockFireParticles = new gameAsset (GameObject.Find ("blockFireParticles"), false);
		torchFireParticles = new gameAsset (GameObject.Find ("torchFireParticles"), false);
		potBubbleParticles = new gameAsset (GameObject.Find ("potBubbleParticles"), false);
		coinParticles = new gameAsset (GameObject.Find ("coin"), false);
		coinSparks = new gameAsset (GameObject.Find ("coin_sparks"), false);
		rewardSparks = new gameAsset (GameObject.Find ("reward_sparks"), false);
		portalParticles = new gameAsset (GameObject.Find ("portalParticles"), false);
	}
}
