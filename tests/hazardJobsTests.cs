using System;
using UnityEngine;
using Xunit;

// Hazards (J4), spiders (J5), skeleton archers (J6), hearts (J7) and the joined names they rest on: a quest is chosen
// with the game's quest menu, a hazard is found on the generated tiles and the player is stood on its cell.
public class hazardJobsTests{

	// after the tutorial, the quest unlocked and chosen as the quest menu does
	static void quest(questType t){
		game.startAfterTutorial();
		saveData.data.unlockQuest(t);
		questMenu.setQuest(questMenu.questArr.FindIndex(q => q.t == t));
		// The engine runs half a second after the quest is chosen, before any tile is searched.
		Engine.Run(0.5f);
	}

	// walks the player down a tile at a time until the tile underfoot holds an animated obstacle of that type
	static animatedObstacle find(animatedObstacleType t){
		// The player steps one tile deeper each time, from -1 to -12, standing 0.05 inside the
		// tile. The engine runs between steps so each tile underfoot can be read. If nothing is
		// found, the search throws.
		for(int z = -1; z >= -12; z--){
			player.controller.trans.position = new Vector3(-0.05f, 0, z - 0.05f);
			Engine.Run(0.3f);
			foreach(tile tl in tiles.tileList){
				// The groundInx test sits in the loop condition, so only the tile underfoot is
				// scanned.
				for(int k = 0; tl.groundInx == z && k < tl.animatedObstacleCount; k++){
					if(tl.animatedObstacles[k].type == t) return tl.animatedObstacles[k];
				}
			}
		}
		throw new Exception("no " + t + " on the first 12 tiles");
	}

	// the cell of the tile nearest (i,j) whose flags are exactly these
	static int[] cell(tile tl, int i, int j, obstacle o){
		// A cell must equal the flags exactly, so a cell with any extra flag does not match.
		// Distance is Manhattan, and ties keep the first cell in row-major order. When nothing
		// matches, null comes back and the caller's indexing throws.
		int[] best = null;
		for(int a = 0; a < 10; a++) for(int b = 0; b < 10; b++){
			if(tl.obstacleGrid[a][b] == o && (best == null || Mathf.Abs(a - i) + Mathf.Abs(b - j) < Mathf.Abs(best[0] - i) + Mathf.Abs(best[1] - j))) best = new int[]{a, b};
		}
		return best;
	}

	// the walkable cell of row i nearest its middle
	static int rowJ(tile tl, int i){
		// Columns are tried outward from 5: 5, then 4 and 6, then 3 and 7, and so on. The step
		// max(1, 2d) visits j=5 only once when d is 0. Columns outside 0..9 are skipped, and -1
		// comes back when the whole row holds stay or wall.
		for(int d = 0; d < 10; d++) for(int j = 5 - d; j <= 5 + d; j += Mathf.Max(1, 2 * d)){
			if(j >= 0 && j < 10 && (tl.obstacleGrid[i][j] & (obstacle.stay | obstacle.wall)) == 0) return j;
		}
		return -1;
	}

	static void stand(tile tl, int i, int j){
		player.controller.trans.position = tl.getTilePos(i, j);
		player.state = playerState.run;
	}

	static bool until(float seconds, Func<bool> done){
		// The condition is polled every 0.05 s. The final check means a condition that becomes
		// true on the last step still counts.
		for(float t = 0; t < seconds && !done(); t += 0.05f) Engine.Run(0.05f);
		return done();
	}

	// the hazard of that kind stood on: the cell that its animation flags, or the path cell nearest to it
	static void place(string kind){
		if(kind == "spider"){
			// Spiders need a tile with active spiders and at least one hole. The player stands on
			// the path cell nearest (0,0).
			for(int z = -1; z >= -6; z--){
				player.controller.trans.position = new Vector3(-0.05f, 0, z - 0.05f);
				Engine.Run(0.3f);
				foreach(tile tl in tiles.tileList){
					if(tl.groundInx == z && (tl.activeObstacles & tileObstacles.spiders) > 0 && tl.holes.Count > 0){
						int[] c = cell(tl, 0, 0, obstacle.path);
						stand(tl, c[0], c[1]);
						return;
					}
				}
			}
		}
		animatedObstacle a = find((animatedObstacleType)Enum.Parse(typeof(animatedObstacleType), kind));
		int[] p = new int[]{a.i, a.j};
		// Where each kind is stood on: swords and laser statues use the row's walkable cell
		// nearest the middle. Skeletons use the path cell nearest two rows past the archer, and
		// turbines one column to the right. Fire blocks use one column to the left at swingInx 0,
		// or one row back otherwise.
		if(kind == "sword" || kind == "laserStatue") p[1] = rowJ(a.parent, a.i);
		else if(kind == "skeleton") p = cell(a.parent, a.i + 2, a.j, obstacle.path);
		else if(kind == "turbine") p[1] += 1;
		else if(kind == "block_fire" && a.swingInx == 0) p[1] -= 1;
		else if(kind == "block_fire") p[0] -= 1;
		stand(a.parent, p[0], p[1]);
	}

	[Fact]
	public void spikesThatRiseHurtThePlayerOnTheirCell(){
		quest(questType.scroll_endless);
		animatedObstacle s = find(animatedObstacleType.spike);
		stand(s.parent, s.i, s.j);
		Assert.True(until(3, () => s.state == animatedObstacleState.spikeUp));
		// Once the spike is up, its grid cell reads exactly spikes.
		Assert.Equal(obstacle.spikes, s.parent.obstacleGrid[s.i][s.j]);
		Assert.True(until(0.2f, () => player.state == playerState.dead));
		// With no collectables, one spike hit takes the player from full to zero.
		Assert.Equal(0, hearts.playerHP.getVal());
		Assert.Equal(messageType.dead_spikes, player.deathType);
		game.play("wait 1");
		Assert.Equal(messageType.dead_spikes, wizardMessages.currentMessage.currentType);
		Assert.Empty(Engine.errors);
	}

	// the turbine's three tries stop at the first that fits: one turbine to a tile
	[Fact]
	public void aTileGetsOneTurbineAtMost(){
		quest(questType.scroll_axe);
		for(int z = -1; z >= -12; z--){
			player.controller.trans.position = new Vector3(-0.05f, 0, z - 0.05f);
			Engine.Run(0.3f);
			foreach(tile tl in tiles.tileList){
				// Only entries below animatedObstacleCount are checked on each tile.
				Assert.InRange(tl.animatedObstacles.GetRange(0, tl.animatedObstacleCount).FindAll(a => a.type == animatedObstacleType.turbine).Count, 0, 1);
			}
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void spidersClimbOutOfTheirHolesAndBiteThePlayerToDeath(){
		quest(questType.scroll_fang);
		// the spiders' combined skin turns their normals with their vertices, so each stays square to its face
		Mesh m = combinedSkin.skin.SMR.sharedMesh;
		Vector3[] v = m.vertices;
		int[] tr = m.triangles;
		// This is the face normal of the first triangle. A dot product of ±1 to three places with
		// its first vertex's normal means the two are parallel, whichever side either faces.
		Assert.Equal(1f, Mathf.Abs(Vector3.Dot(Vector3.Cross(v[tr[1]] - v[tr[0]], v[tr[2]] - v[tr[0]]).normalized, m.normals[tr[0]])), 3);
		place("spider");
		Assert.True(until(4, () => creeps.creepList.Exists(c => c.state == creepState.chase)));
		Assert.True(until(8, () => player.state == playerState.dead));
		Assert.Equal(messageType.dead_spider, player.deathType);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void aSkeletonArcherShootsThePlayerThatComesNear(){
		quest(questType.scroll_bow);
		place("skeleton");
		Assert.True(until(6, () => arrows.arrowList.Exists(a => a.active)));
		Assert.True(until(2, () => player.state == playerState.dead));
		Assert.Equal(messageType.dead_skeleton, player.deathType);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void collectablesGiveHalfHeartsThatAHazardTakesAndARestartRefills(){
		string folder = game.start();
		saveData.data.seeTutorial();
		saveData.data.unlockCollectable(collectableType.sage);
		game.start(folder);
		Assert.Contains("_GUI_heartsVal: –<color=#373737>—</color>", commands.screen());
		// One collectable gives one heart, and the second collectable below gives two.
		Assert.Equal(1, hearts.playerHP.getVal());
		saveData.data.unlockCollectable(collectableType.axe);
		game.start(folder);
		Assert.Equal(2, hearts.playerHP.getVal());
		animatedObstacle s = find(animatedObstacleType.spike);
		stand(s.parent, s.i, s.j);
		// One spike hit takes one heart and the player keeps running. A later hit kills, and the
		// restart fills both hearts again.
		Assert.True(until(3, () => hearts.playerHP.getVal() < 2));
		Assert.Equal(1, hearts.playerHP.getVal());
		Assert.Equal(playerState.run, player.state);
		Assert.True(until(6, () => player.state == playerState.dead));
		Assert.Contains("Restart!", game.play("wait 3"));
		game.play("tap _GUI_items_button1", "wait 3");
		Assert.Equal(gameState.play, _setup.state);
		Assert.Equal(2, hearts.playerHP.getVal());
		Assert.Empty(Engine.errors);
	}

	// each armour halves its hazard's hit (the bonuses check for that armour), and the second hit kills with the
	// hazard's own death message
	[Theory]
	[InlineData(questType.scroll_blade, "saw", armorType.armor_chainmail, "sawProtection", messageType.dead_saw)]
	[InlineData(questType.scroll_axe, "sword", armorType.armor_plated, "axeProtection", messageType.dead_sword)]
	[InlineData(questType.scroll_axe, "turbine", armorType.armor_obsidian, "bladeProtection", messageType.dead_turbine)]
	[InlineData(questType.scroll_stone, "block_fire", armorType.armor_hood, "fireProtection", messageType.dead_fire)]
	[InlineData(questType.scroll_stone, "spitter", armorType.armor_hood, "fireProtection", messageType.dead_fire)]
	[InlineData(questType.scroll_sphere, "laserStatue", armorType.armor_tinfoil, "laserProtection", messageType.dead_laser)]
	[InlineData(questType.scroll_bow, "skeleton", armorType.armor_bone, "arrowProtection", messageType.dead_skeleton)]
	[InlineData(questType.scroll_fang, "spider", armorType.armor_cape, "spiderProtection", messageType.dead_spider)]
	public void anArmourHalvesItsHazardWhichThenKillsWithItsMessage(questType q, string kind, armorType armour, string check, messageType death){
		quest(q);
		saveData.data.setArmor(armour);
		// The bonus check is found by name, so it must stay a public static method with no
		// parameters that returns bool.
		Assert.True((bool)typeof(bonuses).GetMethod(check).Invoke(null, null));
		place(kind);
		Assert.True(until(10, () => hearts.playerHP.getVal() < 1));
		// One hit with the matching armour leaves half of the single heart.
		Assert.Equal(0.5f, hearts.playerHP.getVal());
		Assert.True(until(10, () => player.state == playerState.dead));
		Assert.Equal(death, player.deathType);
		Assert.Empty(Engine.errors);
	}

	// cells that drop the player (or, for spikes, stab), and the shoes that carry him over them
	[Theory]
	[InlineData(questType.scroll_stone, "lava", obstacle.pit | obstacle.lava, shoeType.none, messageType.dead_lava)]
	[InlineData(questType.scroll_stone, "lava", obstacle.pit | obstacle.lava, shoeType.shoes_mukluk, messageType.none)]
	[InlineData(questType.scroll_stone, "lava", obstacle.path | obstacle.lava, shoeType.none, messageType.none)]
	[InlineData(questType.scroll_endless, "log", obstacle.pit | obstacle.water, shoeType.none, messageType.dead_drown)]
	[InlineData(questType.scroll_endless, "log", obstacle.pit | obstacle.water, shoeType.shoes_hightops, messageType.none)]
	[InlineData(questType.scroll_endless, "spike", obstacle.pit, shoeType.none, messageType.dead_fall)]
	[InlineData(questType.scroll_endless, "spike", obstacle.none, shoeType.shoes_sabatons, messageType.none)]
	public void aCellKillsAsItsFlagsSayUnlessTheShoesCounterIt(questType q, string kind, obstacle flags, shoeType shoes, messageType death){
		quest(q);
		saveData.data.setShoes(shoes);
		animatedObstacle a = find((animatedObstacleType)Enum.Parse(typeof(animatedObstacleType), kind));
		// obstacle.none means standing on the hazard's own cell. Otherwise the player stands on
		// the cell with exactly those flags nearest the centre (5,5).
		int[] c = flags == obstacle.none ? new int[]{a.i, a.j} : cell(a.parent, 5, 5, flags);
		stand(a.parent, c[0], c[1]);
		// The result is ignored, because the rows that survive need the full 4 s to pass.
		until(4, () => player.state == playerState.dead);
		Assert.Equal(death == messageType.none ? playerState.run : playerState.dead, player.state);
		if(death != messageType.none) Assert.Equal(death, player.deathType);
		Assert.Empty(Engine.errors);
	}

	// stepping on a button lowers the tile's gate for 5 s; it rises under the player unless heels or the staff hold it
	[Theory]
	[InlineData(shoeType.none, wandType.none, messageType.dead_gate)]
	[InlineData(shoeType.shoes_heels, wandType.none, messageType.none)]
	[InlineData(shoeType.none, wandType.wand_staff, messageType.none)]
	public void aGateLoweredByItsButtonRisesUnderThePlayerUnlessHeld(shoeType shoes, wandType wand, messageType death){
		quest(questType.scroll_mechanism);
		saveData.data.setShoes(shoes);
		saveData.data.setWand(wand);
		animatedObstacle g = find(animatedObstacleType.gate);
		animatedObstacle b = g.parent.animatedObstacles.Find(a => a.type == animatedObstacleType.button);
		stand(g.parent, b.i, b.j);
		Assert.True(until(0.5f, () => g.state == animatedObstacleState.gateDown));
		// While the gate is down, the row's walkable cell has no spearGate flag.
		Assert.Equal(obstacle.none, g.parent.obstacleGrid[g.i][rowJ(g.parent, g.i)] & obstacle.spearGate);
		stand(g.parent, g.i, rowJ(g.parent, g.i));
		// Seven seconds cover the 5 s the gate stays down.
		until(7, () => player.state == playerState.dead);
		Assert.Equal(death == messageType.none ? playerState.run : playerState.dead, player.state);
		if(death != messageType.none) Assert.Equal(death, player.deathType);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(shoeType.none, 0.12f)]
	[InlineData(shoeType.shoes_soles, 0.35f)]
	public void aWebSlowsThePlayerUnlessHisSolesSlipThrough(shoeType shoes, float maxSpeed){
		quest(questType.scroll_fang);
		saveData.data.setShoes(shoes);
		animatedObstacle w = find(animatedObstacleType.web);
		player.controller.trans.position = w.parent.getTilePos(w.i, w.j);
		// The swipe turns toward the free neighbour: left goes to column j+1, and right is used at
		// column 9 or when j+1 is blocked.
		game.play(w.j < 9 && (w.parent.obstacleGrid[w.i][w.j + 1] & (obstacle.wall | obstacle.stay)) == 0 ? "swipe left" : "swipe right");
		float top = 0;
		// The 20 s cap on Time.time stops the loop if the player never leaves the web's column.
		while(player.currentJ == w.j && Time.time < 20){
			top = Mathf.Max(top, player.travelSpeed);
			Engine.Frame();
		}
		Assert.InRange(top, maxSpeed - 0.1f, maxSpeed);
		Assert.Empty(Engine.errors);
	}

	// a bubble stays while its close rule holds (4 s standing on the same cell) and goes when the rule breaks
	[Theory]
	[InlineData(messageCloseType.wait5, "wait 2")]
	[InlineData(messageCloseType.rotate, "swipe left")]
	[InlineData(messageCloseType.changeTile, "tile")]
	[InlineData(messageCloseType.changeY, "row")]
	public void aMessageClosesByTheCloseTypeItsCallerGave(messageCloseType close, string breakRule){
		game.startAfterTutorial();
		wizardMessages.newMessage(messageType.can_revive, messageType.none, moodType.info, close, true, false);
		game.play("wait 4");
		Assert.Equal(messageState.show, wizardMessages.state);
		Assert.Equal(messageType.can_revive, wizardMessages.currentMessage.currentType);
		// One unit of z is a whole tile. A tenth of a unit only changes the row.
		if(breakRule == "tile") player.controller.trans.position += new Vector3(0, 0, -1);
		else if(breakRule == "row") player.controller.trans.position += new Vector3(0, 0, -0.1f);
		else game.play(breakRule);
		game.play("wait 0.5");
		Assert.NotEqual(messageState.show, wizardMessages.state);
		Assert.Empty(Engine.errors);
	}
}
