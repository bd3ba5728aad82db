using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class hazardJobsTests{

	static StringBuilder sb = new StringBuilder();

	static void quest(int q){
		game.startAfterTutorial();
		saveData.data.unlockQuest(questMenu.questArr[q].t);
		questMenu.setQuest(q);
		creeps.lastSpawnTime = 0; creep.lastBiteTime = 0;
		Engine.Run(0.5f);
	}

	// walks down tile by tile until a tile holds an animated obstacle of that type
	static animatedObstacle find(animatedObstacleType t, int maxTile){
		for(int z = -1; z >= -maxTile; z--){
			player.controller.trans.position = new Vector3(-0.05f, 0, z - 0.05f);
			Engine.Run(0.3f);
			foreach(tile tl in tiles.tileList){
				if(tl.groundInx != z) continue;
				for(int k = 0; k < tl.animatedObstacleCount; k++){
					if(tl.animatedObstacles[k].type == t) return tl.animatedObstacles[k];
				}
			}
		}
		return null;
	}

	static void stand(tile tl, int i, int j){
		player.controller.trans.position = tl.getTilePos(i, j);
		player.state = playerState.run;
	}

	static void watch(string name, float secs, animatedObstacle a){
		sb.AppendLine("--- " + name + " hp " + hearts.playerHP.getVal() + " at tile " + player.getMyTile());
		float hp = hearts.playerHP.getVal();
		playerState st = player.state;
		for(float t = 0; t < secs; t += 0.05f){
			Engine.Run(0.05f);
			if(hearts.playerHP.getVal() != hp || player.state != st){
				hp = hearts.playerHP.getVal(); st = player.state;
				sb.AppendLine(string.Format("  t={0:F2} hp={1} state={2} death={3} aState={4} cell={5} I,J={6},{7}", t, hp, st, player.deathType, a == null ? "" : a.state.ToString(), player.currentTile == null ? "" : player.currentTile.obstacleGrid[player.currentI][player.currentJ].ToString(), player.currentI, player.currentJ));
			}
		}
		sb.AppendLine("  end state " + player.state + " death " + player.deathType + " speed " + player.travelSpeed + " msg " + wizardMessages.currentMessage.currentType + " errors " + Engine.errors.Count);
		foreach(var e in Engine.errors) sb.AppendLine("  ERR " + e);
	}

	static void run(string name, int q, animatedObstacleType t, int maxTile, int di, int dj, float secs, Action item){
		quest(q);
		if(item != null) item();
		animatedObstacle a = find(t, maxTile);
		if(a == null){ sb.AppendLine("--- " + name + ": none found"); return; }
		stand(a.parent, a.i + di, a.j + dj);
		watch(name + " " + a.type + "@" + a.parent.groundInx + ":" + a.i + "," + a.j, secs, a);
	}

	static int pathJ(tile tl, int i){
		for(int j = 0; j < 10; j++) if((tl.obstacleGrid[i][j] & obstacle.path) > 0 && (tl.obstacleGrid[i][j] & obstacle.stay) == 0) return j;
		return -1;
	}

	static void runRow(string name, int q, animatedObstacleType t, int maxTile, float secs, Action item){
		quest(q);
		if(item != null) item();
		animatedObstacle a = find(t, maxTile);
		if(a == null){ sb.AppendLine("--- " + name + ": none found"); return; }
		int j = pathJ(a.parent, a.i);
		stand(a.parent, a.i, j);
		watch(name + " " + a.type + "@" + a.parent.groundInx + ":" + a.i + "," + j, secs, a);
	}

	static void two(){ saveData.data.unlockCollectable(collectableType.sage | collectableType.axe); hearts.reset(); }

	static void dump(tile tl){
		sb.AppendLine(" tile " + tl.groundInx);
		for(int i = 0; i < 10; i++){
			StringBuilder r = new StringBuilder("  ");
			for(int j = 0; j < 10; j++){
				obstacle o = tl.obstacleGrid[i][j];
				string c = ".";
				if((o & obstacle.block) > 0) c = "#";
				else if((o & obstacle.pit) > 0) c = ((o & obstacle.lava) > 0) ? "L" : "_";
				else if((o & obstacle.lava) > 0) c = "l";
				else if((o & obstacle.water) > 0) c = "w";
				else if(o == obstacle.none) c = "0";
				r.Append(c);
			}
			sb.AppendLine(r.ToString());
		}
	}

	static bool cell(tile tl, obstacle has, obstacle not, out int ci, out int cj){
		for(int i = 1; i < 9; i++) for(int j = 1; j < 9; j++){
			obstacle o = tl.obstacleGrid[i][j];
			if((o & has) == has && (o & not) == 0){ ci = i; cj = j; return true; }
		}
		ci = cj = -1; return false;
	}

	static void runCell(string name, int q, animatedObstacleType t, int maxTile, obstacle has, obstacle not, float secs, Action item){
		quest(q);
		if(item != null) item();
		animatedObstacle a = find(t, maxTile);
		if(a == null){ sb.AppendLine("--- " + name + ": none found"); return; }
		int i, j;
		if(!cell(a.parent, has, not, out i, out j)){ sb.AppendLine("--- " + name + ": no cell"); return; }
		stand(a.parent, i, j);
		watch(name + " @" + a.parent.groundInx + ":" + i + "," + j + " " + a.parent.obstacleGrid[i][j], secs, a);
	}

	static animatedObstacle on(tile tl, animatedObstacleType t){
		for(int k = 0; k < tl.animatedObstacleCount; k++) if(tl.animatedObstacles[k].type == t) return tl.animatedObstacles[k];
		return null;
	}

	static void gate(string name, Action item, bool press){
		quest(7);
		if(item != null) item();
		animatedObstacle g = find(animatedObstacleType.gate, 14);
		animatedObstacle b = on(g.parent, animatedObstacleType.gate_button);
		sb.AppendLine("--- " + name + " gate@" + g.parent.groundInx + ":" + g.i + " button " + b.i + "," + b.j + " gstate " + g.state);
		if(press){
			stand(g.parent, b.i, b.j);
			Engine.Run(0.3f);
			sb.AppendLine("  after button: gate " + g.state + " button " + b.state + " row " + g.parent.obstacleGrid[g.i][5]);
		}
		int j = -1;
		for(int q = 0; q < 10; q++) if((g.parent.obstacleGrid[g.i][q] & obstacle.pit) == 0) j = q;
		stand(g.parent, g.i, j);
		watch(name + " on row " + g.i + "," + j + " " + g.parent.obstacleGrid[g.i][j], 7, g);
	}

	static void web(string name, Action item){
		quest(4);
		if(item != null) item();
		animatedObstacle w = find(animatedObstacleType.web, 10);
		tile tl = w.parent;
		string dir = "";
		if(w.j < 9 && (tl.obstacleGrid[w.i][w.j+1] & (obstacle.block|obstacle.pit)) == 0) dir = "left";
		else if(w.j > 0 && (tl.obstacleGrid[w.i][w.j-1] & (obstacle.block|obstacle.pit)) == 0) dir = "right";
		else if(w.i < 9 && (tl.obstacleGrid[w.i+1][w.j] & (obstacle.block|obstacle.pit)) == 0) dir = "up";
		else dir = "down";
		stand(tl, w.i, w.j);
		player.state = playerState.none;
		commands.swipe(dir);
		float max = 0;
		for(int f = 0; f < 20; f++){ Engine.Frame(); if(player.currentTile == tl && player.currentI == w.i && player.currentJ == w.j) max = Mathf.Max(max, player.travelSpeed); }
		sb.AppendLine("--- " + name + " web@" + tl.groundInx + ":" + w.i + "," + w.j + " swipe " + dir + " max speed on web " + max + " state " + player.state + " errors " + Engine.errors.Count);
	}

	static tile spiderTile(int maxTile){
		for(int z = -1; z >= -maxTile; z--){
			player.controller.trans.position = new Vector3(-0.05f, 0, z - 0.05f);
			Engine.Run(0.3f);
			foreach(tile tl in tiles.tileList) if(tl.groundInx == z && (tl.activeObstacles & tileObstacles.spiders) > 0 && tl.holes.Count > 0) return tl;
		}
		return null;
	}

	static void spider(string name, Action item){
		quest(4);
		if(item != null) item();
		tile tl = spiderTile(10);
		int i, j;
		cell(tl, obstacle.path, obstacle.pit | obstacle.block | obstacle.web, out i, out j);
		stand(tl, i, j);
		watch(name + " @" + tl.groundInx + ":" + i + "," + j + " holes " + tl.holes.Count, 1, null);
		for(int k = 0; k < 30; k++){
			Engine.Run(0.5f);
			float best = 99; creepState bs = creepState.disabled; int chase = 0;
			foreach(creep c in creeps.creepList){ if(c.state == creepState.chase) chase++; Vector3 d = c.currentPosition - player.currentPosition; d.y = 0; if(c.state != creepState.disabled && d.magnitude < best){ best = d.magnitude; bs = c.state; } }
			sb.AppendLine("  t+" + (k*0.5f+1) + " hp " + hearts.playerHP.getVal() + " state " + player.state + " closest " + best + " " + bs + " chasing " + chase + " pos " + player.currentPosition);
		}
		int n = 0; foreach(creep c in creeps.creepList) if(c.state != creepState.disabled) n++;
		sb.AppendLine("  creeps not disabled " + n + " speed " + bonuses.getSpiderSpeed());
	}

	static void archer(string name, Action item){
		quest(8);
		if(item != null) item();
		animatedObstacle a = find(animatedObstacleType.skeleton, 10);
		tile tl = a.parent;
		int bi = -1, bj = -1;
		for(int i = 0; i < 10; i++) for(int j = 0; j < 10; j++){
			obstacle o = tl.obstacleGrid[i][j];
			if((o & obstacle.path) > 0 && (o & (obstacle.pit | obstacle.block)) == 0 && Mathf.Abs(i - a.i) + Mathf.Abs(j - a.j) >= 2 && (bi < 0 || Mathf.Abs(i - a.i) + Mathf.Abs(j - a.j) < Mathf.Abs(bi - a.i) + Mathf.Abs(bj - a.j))){ bi = i; bj = j; }
		}
		stand(tl, bi, bj);
		watch(name + " skel@" + tl.groundInx + ":" + a.i + "," + a.j + " player " + bi + "," + bj, 12, a);
	}

	[Fact]
	public void explore9(){
		string folder = game.start();
		saveData.data.seeTutorial();
		saveData.data.unlockCollectable(collectableType.sage);
		game.start(folder);
		sb.AppendLine("1 coll: hp " + hearts.playerHP.getVal() + " screen " + commands.screen().Replace("\n", " | "));
		saveData.data.unlockCollectable(collectableType.axe);
		game.start(folder);
		sb.AppendLine("2 coll: hp " + hearts.playerHP.getVal() + " screen " + commands.screen().Replace("\n", " | "));
		animatedObstacle s = find(animatedObstacleType.spike, 6);
		stand(s.parent, s.i, s.j);
		for(int k = 0; k < 40 && player.state != playerState.dead; k++){ Engine.Run(0.1f); sb.AppendLine("  hp " + hearts.playerHP.getVal() + " " + player.state + " " + hearts.heartTxt.guiText.text); }
		for(int k = 0; k < 8; k++){ sb.AppendLine(" death " + death.state + " : " + game.play("wait 1").Replace("\n", " | ")); }
		sb.AppendLine(" tap: " + game.play("tap _GUI_items_button1", "wait 3").Replace("\n", " | "));
		sb.AppendLine(" after: hp " + hearts.playerHP.getVal() + " state " + _setup.state + " tile " + player.getMyTile());
		foreach(var e in Engine.errors) sb.AppendLine("  ERR " + e);
		game.startAfterTutorial();
		sb.AppendLine(" at " + player.currentI + "," + player.currentJ + " " + player.travelDir);
		foreach(string d in new string[]{"left","right","up","down"}){ game.play("swipe " + d); sb.AppendLine(" swipe " + d + " dir " + player.travelDir + " state " + player.state + " msg " + wizardMessages.currentMessage.currentType + " " + wizardMessages.state); game.play("wait 1"); }
		File.WriteAllText("/tmp/B/explore9.txt", sb.ToString());
	}
}
