/*
 * Runs one spider enemy. It climbs out of a random hole on the player's tile, chases the player
 * across a 10x10 obstacle grid, bites, and falls when it lingers in a hole or crosses into a
 * second one. The creeps manager calls update every frame. update runs a state machine over
 * disabled, climb, chase and fall, and calls trySpawn to reset and maybe respawn the creep once it
 * is more than 1.25 units from the player in z. getObstacle returns its grid cell through the
 * static lastTile, lastI, lastJ and lastObstacleInx fields, so callers must read them straight
 * after the call. This class only sets the position and target rotation; the manager copies them
 * onto the transform.
 */
using UnityEngine;
using System.Collections.Generic;
public class creep
{
	[System.NonSerialized]
	public gameAsset ga;
	[System.NonSerialized]
	public int			arrInx;
	
	[System.NonSerialized]
	public Vector3 		currentPosition;
	[System.NonSerialized]
	public Vector3 		travelDir;
	[System.NonSerialized]
	public Vector3		flockPos;
	[System.NonSerialized]
	public bool			useFlock;
	[System.NonSerialized]
	public float		detour;
	[System.NonSerialized]
	public hole			insideHole;
	[System.NonSerialized]
	public bool			active;
	/// <summary>
	/// Per-creep factor on the bonus-derived chase speed, set to 0.75–1.25 by setup.
	/// </summary>
	public float		mySpeedMult = 1;
	
	[System.NonSerialized]
	public Vector3		upDir;
	[System.NonSerialized]
	public Quaternion 	targetRot;
	/// <summary>
	/// Contact countdown. A bite can only start once it has reached 0.
	/// </summary>
	[System.NonSerialized]
	public float 		timeToBite;
	/// <summary>
	/// Shared by every creep, so bites from different creeps are at least 0.25 s apart.
	/// </summary>
	[System.NonSerialized]
	public static float 		lastBiteTime;
	/// <summary>
	/// Extra offset added to wantedPos in each chase frame and then halved, so 0.005 decays to
	/// 0.0025, 0.00125, and so on.
	/// </summary>
	[System.NonSerialized]
	public Vector3		pushVec;
	[System.NonSerialized]
	public bool			climbing;
	[System.NonSerialized]
	public bool			falling;
	[System.NonSerialized]
	public float		holeTime;
	
	public creepState	state;
	[System.NonSerialized]
	public int			myI;
	[System.NonSerialized]
	public int			myJ;
	/// <summary>
	/// Grid (i, j) of the hole cell being crossed. Vector2.zero means no cell has been recorded
	/// yet.
	/// </summary>
	[System.NonSerialized]
	public Vector2		holeID = Vector2.zero;
	[System.NonSerialized]
	public int			searchDir = 1;
	
	/// <summary>
	/// Exit points built by trySpawn, one for each direction flag of the chosen hole.
	/// </summary>
	[System.NonSerialized]
	public List<hole>	sides = new List<hole>();
	
	[System.NonSerialized]
	public float radius = 0.05f;
	
	/// <summary>
	/// Where the next flocking pass over creepList resumes. It stays at or above arrInx + 1, so a
	/// creep only flocks with creeps after it in the list and never with itself.
	/// </summary>
	[System.NonSerialized]
	public int flockStart;
	
	[System.NonSerialized]
	public float mySpeed = 0.175f;
	
	[System.NonSerialized]
	public float lastBiteSoundTime = 0;
	[System.NonSerialized]
	public float nextBiteSoundTime = 0;

	public void setup()
	{
		mySpeedMult = Random.Range(0.75f, 1.25f);
	}

	/// <summary>
	/// If the two points are closer than rad1 + rad2 on the horizontal plane, both are pushed apart
	/// by the overlap, eased by deltaTime * strength, and the method returns true. Example: with
	/// radii of 0.05 each and a distance of 0.06, the overlap is 0.04; strength 10 at a deltaTime
	/// of 0.016 moves pos1 16% of 0.04, which is 0.0064. A strength of 0 leaves that point where it
	/// is.
	/// </summary>
	public bool flock(ref Vector3 pos1, ref Vector3 pos2, float strength1, float strength2, float rad1, float rad2)
	{
		Vector3 dir = pos1 - pos2;
		dir.y = 0;
		float dist = dir.magnitude;
		if(dist < rad1 + rad2)
		{
			dir = dir.normalized * (rad1 + rad2 - dist);
			pos1 = Vector3.Lerp (pos1, pos1 + dir, Time.deltaTime * strength1);
			pos2 = Vector3.Lerp (pos2, pos2 - dir, Time.deltaTime * strength2);
			return true;
		}
		return false;
	}
	
	public static tile 		lastTile = null;
	public static int lastI;
	public static int lastJ;
	public static Vector2 lastObstacleInx = Vector2.zero;
	
	/// <summary>
	/// Picks the tile whose groundInx equals floor(z + 0.4) and converts pos into that tile's local
	/// space. Local x and z in [-0.5, 0.5] map to cells 0–9 at 0.1 per cell, with the row flipped
	/// to 9 - y. Example: local x 0.23 gives floor(7.3) = 7, so j is 7; local z 0.35 gives
	/// floor(7.5) = 7, so i is 2. If no tile matches, the method returns path, lastTile stays null
	/// and lastI/lastJ keep their earlier values.
	/// </summary>
	public static obstacle getObstacle(Vector3 pos)
	{
		lastTile = null;
		lastObstacleInx = Vector2.zero;
		
		// The same -0.1 z offset is applied to the cell row below.
		int groundInx = (int)Mathf.Floor(pos.z + 0.5f - 0.1f);
		
		for(int i = 0; i < tiles.tileList.Count; i++)
		{
			if(tiles.tileList[i].groundInx == groundInx)
			{
				lastTile = tiles.tileList[i];
				pos -= tiles.tileList[i].trans.position;
				
				float x = Mathf.Floor(pos.x * 10 + 5);
				float y = Mathf.Floor((pos.z - 0.1f) * 10 + 5);
				
				// Clamping keeps positions at the tile edge inside the grid arrays.
				x = Mathf.Max(0, Mathf.Min(x, 9));
				y = Mathf.Max(0, Mathf.Min(y, 9));
				
				lastObstacleInx =  new Vector2(9 - (int)y, (int)x);
				
				lastI = 9 - (int)y;
				lastJ = (int)x;
				
				// A local x beyond ±0.5 counts as off the tile's sides and is reported as pit.
				if(pos.x > 0.5f)
					return obstacle.pit;
				else if(pos.x < -0.5f)
					return obstacle.pit;
				
				return tiles.tileList[i].obstacleGrid[9 - (int)y][(int)x];
			}
		}
		
		return obstacle.path;
	}
	
	/// <summary>
	/// The creep is first marked inactive. It then spawns only if all of these hold: 0.015 s have
	/// passed since any creep spawned, player.myTile is negative, a tile matches the player's
	/// groundInx, that tile has holes, and spiders are among its activeObstacles. On spawn it
	/// starts 0.65 below a random hole, offset toward one of the hole's open sides, plays its walk
	/// animation at 1.5x with a random scale of 1–1.5, and enters climb.
	/// </summary>
	public void trySpawn()
	{
		insideHole.dir = holeDir.none;
		active = false;
		
		// lastSpawnTime changes only on a successful spawn, and Time.time is constant within a
		// frame, so at most one creep spawns per frame.
		if(Time.time - creeps.lastSpawnTime < 0.015f)	return;
		if(player.myTile >= 0) return;
		
		int closestTileIndex = -1;
		
		if(player.currentTile != null)
		if(tiles.tileList != null)
		for(int i = 0; i < tiles.tileList.Count; i++)
		{	
			if(tiles.tileList[i].groundInx == player.currentTile.groundInx)
			{
				closestTileIndex = i;
				break;
			}
		}
		
		if(closestTileIndex < 0) return;
		
		bool hasSpiderTile = false;
		if(tiles.tileList.Count > closestTileIndex &&  0 < tiles.tileList[closestTileIndex].holes.Count)
		if(hasSpiderTile || 0 < ((int)tiles.tileList[closestTileIndex].activeObstacles & (int)tileObstacles.spiders) )
		{
			active = true;
			
			sides.Clear();
			
			hole curHole = tiles.tileList[closestTileIndex].holes[Random.Range(0, tiles.tileList[closestTileIndex].holes.Count)];
		
			// Holes with a smaller z than the player are used only if they are at most 0.25 behind
			// and 0.5 across. Example: with the player at z 3.0, a hole at z 2.8 passes, because
			// 2.8 + 0.25 ≥ 3.0.
			if(curHole.pos.z < player.currentPosition.z)
			{
				float spiderDistToHole = 0.25f;
				if(curHole.pos.z + spiderDistToHole < player.currentPosition.z)
				{
					return;
				}
				if(Mathf.Abs(curHole.pos.x - player.currentPosition.x) > 0.5f)
				{
					return;
				}
			}
			
			float sideOffset = 0.05f;
			
			currentPosition = curHole.pos + new Vector3(0,-0.65f,0);
			climbing = true;
			
			timeToBite = 0.5f;
			
			upDir = curHole.pos;
			
			float rad = 0.015f;
			
			Vector3 point = Vector3.zero;
			// Each direction bit on the hole adds a side point 0.05 along its axis. point adds a
			// ±0.015 jitter on the perpendicular axis.
			if(0 < ((int)curHole.dir & (int)holeDir.left))
			{
				hole sideLeft = new hole();
				sideLeft.pos = new Vector3(sideOffset, 0, 0);
				sideLeft.dir = holeDir.left;
				point = new Vector3(0,0, Random.Range(-rad, rad));
				sides.Add(sideLeft);
			}
			if(0 < ((int)curHole.dir & (int)holeDir.right))
			{
				hole sideRight = new hole();
				sideRight.pos = new Vector3(-sideOffset, 0, 0);
				point = new Vector3(0,0, Random.Range(-rad, rad));
				sideRight.dir = holeDir.right;
				sides.Add(sideRight);
			}
			if(0 < ((int)curHole.dir & (int)holeDir.back))
			{
				hole sideBack = new hole();
				sideBack.pos = new Vector3(0, 0, -sideOffset);
				point = new Vector3(Random.Range(-rad, rad), 0, 0);
				sideBack.dir = holeDir.back;
				sides.Add(sideBack);
			}
			if(0 < ((int)curHole.dir & (int)holeDir.front))
			{
				hole sideFront = new hole();
				sideFront.pos = new Vector3(0, 0, sideOffset);
				point = new Vector3(Random.Range(-rad, rad), 0, 0);
				sideFront.dir = holeDir.front;
				sides.Add(sideFront);
			}
			
			
			int index = Random.Range(0, sides.Count);
			
			// upDir becomes the up vector for LookRotation while climbing, so the spider is
			// oriented against the wall it climbs.
			if(0 < ((int)sides[index].dir & (int)holeDir.front))
			{
				upDir = new Vector3(0,0,-1);
			}
			else if(0 < ((int)sides[index].dir & (int)holeDir.back))
			{
				upDir = new Vector3(0,0,1);
			}
			else if(0 < ((int)sides[index].dir & (int)holeDir.left))
			{
				upDir = new Vector3(-1,0,0);
			}
			else if(0 < ((int)sides[index].dir & (int)holeDir.right))
			{
				upDir = new Vector3(1,0,0);
			}
			
			currentPosition += sides[index].pos + point;
			holeTime = 0;
			holeID = Vector2.zero;
			// The chosen side becomes insideHole. Its dir is cleared to none once the spider
			// reaches the surface.
			insideHole = sides[index];
			creeps.lastSpawnTime = Time.time;
			
			ga.animation.Rewind("walk_01");
			ga.animation.Play("walk_01");
			ga.animation["walk_01"].speed = 1.5f;
			ga.trans.localScale = Vector3.one * Random.Range(1.0f,1.5f);
			
			state = creepState.climb;
		}
	
	}
	
	public void update()
	{
		// A creep more than 1.25 units from the player in z is retired and tries to respawn in the
		// same call. A disabled creep within that range stays disabled.
		float distApart = Mathf.Abs(player.getCurrentPosition().z - currentPosition.z);
		if(state == creepState.disabled || distApart > 1.25f)
		{
			state = creepState.disabled;
			active = false;
			
			if(distApart > 1.25f)
				trySpawn();
			
			return;
		}
		
		Vector3 wantedPos = currentPosition;
		
		// flockPos was written by another creep's flocking pass and is used once.
		if(useFlock)
		{
			wantedPos = flockPos;	
			useFlock = false;
		}
		
		// The move uses last frame's speed. The speed is then eased toward the bonus speed times
		// mySpeedMult at a rate of 15 * deltaTime.
		wantedPos += travelDir.normalized * mySpeed * Time.deltaTime;
		mySpeed = Mathf.Lerp(mySpeed, bonuses.getSpiderSpeed() * mySpeedMult, Time.deltaTime * 15);
		
		// Clamps x to the tile width with uneven margins. With radius 0.05 the range is [-0.505,
		// 0.4875].
		wantedPos.x = Mathf.Max(-0.5f -(radius * 0.1f), Mathf.Min(wantedPos.x, 0.5f - (radius * 1.0f / 4.0f)));
		
		// Loudness falls linearly from 1 to 0 as the horizontal squared distance goes from 0 to
		// 0.5, and is scaled by a height factor that is 1 at y 0 and 0 at |y| ≥ 0.5. Example: a
		// squared distance of 0.125 at ground level gives 0.75. Taking the max lets the loudest
		// creep win, and the pitch follows volume from 0.85 to 1.25 with a ±0.15 sine wobble.
		if(state == creepState.climb || state == creepState.chase || state == creepState.detour)
		{
			Vector3 diff = player.currentPosition - currentPosition;
			diff.y = 0;
			float dist_raw = diff.sqrMagnitude;
			
			float dist_val = 1.0f - Mathf.Min(1.0f, dist_raw / (0.5f)); 
			
			float above = Mathf.Max(0, 1 - Mathf.Abs(currentPosition.y * 2));
			
			dist_val *= above;
			
			sound.spiders1.volume = Mathf.Max(sound.spiders1.volume, dist_val);
			sound.spiders2.volume = Mathf.Max(sound.spiders2.volume, dist_val);
			sound.spiders3.volume = Mathf.Max(sound.spiders3.volume, dist_val);
			
			
			sound.spiders2.pitch = Mathf.Lerp(0.85f, 1.25f, sound.spiders2.volume) + Mathf.Sin(Time.time * 2) * 0.15f;
			sound.spiders3.pitch = Mathf.Lerp(0.85f, 1.25f, sound.spiders3.volume) + Mathf.Sin(Time.time * 2.5f) * 0.15f;
		}
		
		// Rises straight up at 1.5x spider speed from y -0.65. At y 0.015 it snaps to the ground,
		// aims at the player, stops and switches to chase. The return skips the facing code at the
		// end, so targetRot keeps upDir while climbing.
		if(state == creepState.climb)
		{
			travelDir = new Vector3(0,1,0);
			mySpeed = bonuses.getSpiderSpeed() * 1.5f;
			
			currentPosition = wantedPos;
			
			if(currentPosition.y >= 0.015f)
			{
				climbing = false;
				currentPosition.y = 0;
				
				travelDir = (player.getCurrentPosition() - currentPosition).normalized * 0.2f;
				insideHole.dir = holeDir.none;
				state = creepState.chase;
				mySpeed = 0;
			}
			
			targetRot = Quaternion.LookRotation(travelDir,upDir);
			
			timeToBite = 0.5f;
			holeTime = 0;
			holeID = Vector2.zero;
			
			timeToBite = 1.5f;
			
			return;
		}
		else if(state == creepState.fall)
		{
			travelDir = new Vector3(0,-1,0);
			mySpeed = bonuses.getSpiderSpeed() * 2.5f;
			currentPosition = wantedPos;
			if(currentPosition.y < -0.75f)
			{
				currentPosition = new Vector3(0,-1,50);
				state = creepState.disabled;
				
				mySpeed = 0;
			}
		}
		else if(state == creepState.detour)  {

		}
		else if(state == creepState.chase)  {
			Vector3 playerPos = player.getCurrentPosition();
			
			// A player strength of 0 means only the spider is moved out of the player's radius. A
			// return of true means the two are in contact.
			if(flock(ref wantedPos, ref playerPos, 10, 0, radius, player.radius))
			{
				// A bite nudges the spider 0.005 toward the player and cuts player.travelSpeed by
				// 20%. Its sound is picked from index 1 upward, leaving index 0 for the fatal bite
				// below.
				if(timeToBite <= 0 && Time.time - lastBiteTime > 0.25f)
				{
					
					pushVec = -(wantedPos - playerPos).normalized * 0.005f;
					
					player.travelSpeed *= 0.8f;
					ga.animation.Play("attack");
				
					lastBiteTime = Time.time;
					
					lastBiteSoundTime = Time.time;
					nextBiteSoundTime = Random.Range(1.5f,3.5f);
					
					int r = Random.Range(1,sound.thisScript.spider_bites.Length);
					
					sound.play(sound.thisScript.spider_bites[r]);
				}
				
				// Damage is applied in every frame of contact where the attack clip is past its
				// midpoint and the player is not tripping, dead, falling or in a portal.
				if(ga.animation["attack"].normalizedTime > 0.5f)
				if(player.state != playerState.trip
				&& player.state != playerState.dead
				&& player.state != playerState.fall
				&& player.state != playerState.portal)
				{
					if(bonuses.spiderProtection())
					{
						bonuses.playerProtected();
					}
					else
					{
						hearts.hurt();
					}
					
					// With no hearts left, the player is put into trip. That state also fails the
					// check above, so no further damage is applied.
					if(!hearts.hasHeart())
					{
						sound.play(sound.thisScript.spider_bites[0]);
						
						player.charRoot.animation.Play("trip");
						player.addDeath();
						player.deathType = messageType.dead_spider;
						player.state = playerState.trip;
						
						itemMenu.emitBurst();
						
						player.tripTime = Time.time;
					}
				}
				
				timeToBite -= Time.deltaTime;
				
			}
			else
			{
				// After losing contact the countdown is at least 0.5 s, so the next contact cannot
				// bite at once.
				timeToBite = Mathf.Max(0.5f, timeToBite);
			}
			
			int cnt = 0;
			
			// Separates this creep from each chasing creep it visits with strength 5 on both
			// sides. The other creep's new position is passed through flockPos/useFlock and
			// applied on its own next update. flockStart advances and wraps each time, so each
			// frame checks at most 26 entries and resumes where the last pass stopped.
			for(int i = flockStart; i < creeps.creepList.Count; i++)
			{	
				if(creeps.creepList[i].state == creepState.chase)
				{
					Vector3 pos = creeps.creepList[i].currentPosition;
					
					flock(ref wantedPos, ref pos, 5, 5, radius, creeps.creepList[i].radius);
					
					creeps.creepList[i].flockPos = pos;
					creeps.creepList[i].useFlock = true;
				}
				flockStart++;
				if(flockStart >= creeps.creepList.Count)
					flockStart = arrInx + 1;
				
				cnt++;
				if(cnt > 25) break;
			}
			
			wantedPos += pushVec;
			pushVec *= 0.5f;
			
			// getObstacle's static outputs are read straight after the call, before any other call
			// can overwrite them.
			obstacle myObstacle = getObstacle(wantedPos);
			
			myI = creep.lastI;
			myJ = creep.lastJ;
			
			Vector2 currentObstacleInx = new Vector2(creep.lastI, creep.lastJ);
			
			// The first hole cell entered is recorded. The spider falls if it moves to a different
			// hole cell or holeTime passes 1.5. Leaving holes clears both.
			if(0 < ((int)myObstacle & (int)obstacle.hole))
			{
				if(holeID == Vector2.zero)
				{
					holeID = currentObstacleInx;
				}
				else if(holeID != currentObstacleInx)
				{
					state = creepState.fall;
					return;
				}
				
				if(holeTime > 1.5f)
				{
					state = creepState.fall;
					return;
				}
			}
			else
			{
				holeTime = 0;
				holeID = Vector2.zero;
			}
			
			// On these cells currentPosition is not advanced. Instead the spider gets a 0.015 push
			// backward along its facing.
			if((0 < ((int)myObstacle & (int)obstacle.pickup_swing))
			|| (0 < ((int)myObstacle & (int)obstacle.spider))
			|| (0 < ((int)myObstacle & (int)obstacle.swipe_up))
			|| (0 < ((int)myObstacle & (int)obstacle.pit))
			|| (0 < ((int)myObstacle & (int)obstacle.double_jump)))
			{
				pushVec = -ga.trans.forward * 0.015f;
			}
			else if(0 < ((int)myObstacle & (int)obstacle.block))
			{
				insideHole.dir = holeDir.none;
				
				currentPosition = wantedPos;
				
				float desiredHeight = 0.0825f;
				
				if(myObstacle == obstacle.block)
				{
					desiredHeight = 0.05f;
				}
				else if(myObstacle == (obstacle.block | obstacle.water))
				{
					desiredHeight = 0.075f;
				}
				
				if(
					(0 < ((int)myObstacle & (int)obstacle.duck))
					|| (0 < ((int)myObstacle & (int)obstacle.swipe_left))
					|| (0 < ((int)myObstacle & (int)obstacle.single_jump))
					|| (0 < ((int)myObstacle & (int)obstacle.swipe_right))
				)
				{
					desiredHeight = 0.0825f;
				}
				
				currentPosition.y = Mathf.Lerp(currentPosition.y, desiredHeight, Time.deltaTime * 10);
				if(currentPosition.y < desiredHeight * 0.95f)
				{
					travelDir = Vector3.Lerp(travelDir, player.getCurrentPosition() - wantedPos, Time.deltaTime * 25).normalized * 0.025f;
					mySpeed *= 0.05f;
				}
				else
				{
					travelDir = Vector3.Lerp(travelDir, player.getCurrentPosition() - wantedPos, Time.deltaTime * 25).normalized * 0.5f;
				}
			}
			else
			{
				// On open ground y settles back to 0 and travelDir turns toward the player.
				currentPosition = wantedPos;
				currentPosition.y = Mathf.Lerp(currentPosition.y, 0, Time.deltaTime * 7.5f);
				
				travelDir = Vector3.Lerp(travelDir, player.getCurrentPosition() - wantedPos, Time.deltaTime * 25).normalized;
			}
			
			// Looks half a radius ahead (0.025 at radius 0.05). A hole there makes the spider
			// steer sideways by a quarter of the perpendicular and slow to the larger of 15% of
			// spider speed or 75% of its current speed.
			Vector3 facingDir = travelDir.normalized * radius * 0.5f;
			obstacle checkObstacle = getObstacle(wantedPos + facingDir);
			
			if(0 < ((int)checkObstacle & (int)obstacle.hole))
			{
				if(currentPosition.x > player.currentPosition.x)
				{
					travelDir += Vector3.Cross(Vector3.up, travelDir) * 0.25f;
				}
				else
				{
					travelDir -= Vector3.Cross(Vector3.up, travelDir) * 0.25f;
				}
				
				mySpeed = Mathf.Max(bonuses.getSpiderSpeed() * 0.15f, mySpeed * 0.75f);
			}
		}
		
		if(state != creepState.disabled)
		{
			// Facing uses only the horizontal part of travelDir and falls back to +z when that is
			// zero.
			Vector3 rotDir = travelDir;
			rotDir.y = 0;
			if(rotDir != Vector3.zero)
				targetRot = Quaternion.LookRotation(new Vector3(rotDir.x,0,rotDir.z));
			else
				targetRot = Quaternion.LookRotation(new Vector3(0,0,1));
			
			if(!ga.animation.IsPlaying("attack"))
			if(!ga.animation.IsPlaying("walk_01"))
			{
				ga.animation.Play("walk_01");
			}
		}
	}
}
