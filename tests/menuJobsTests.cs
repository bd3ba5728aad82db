// Jobs 8-10 and 12: chests and coins, the item menu, the death screen, the quest menu and the toll gate.
using UnityEngine;
using Xunit;

/// <summary>
/// Finds cells by scanning the generated tiles' obstacle grids, puts the player there and drives
/// him with swipes and taps, then checks coins, menus, the death screen and the quests.
/// </summary>
public class menuJobsTests{

	// a swipe for each step on the grid: up runs to a higher row (deeper), left to a higher column
	static readonly int[] di = {1, -1, 0, 0};
	/// <summary>
	/// Index d pairs di[d] and dj[d] with swipes[d]: 0 is up (i+1), 1 down (i-1), 2 left (j+1) and
	/// 3 right (j-1).
	/// </summary>
	static readonly int[] dj = {0, 0, 1, -1};
	static readonly string[] swipes = {"swipe up", "swipe down", "swipe left", "swipe right"};

	/// <summary>
	/// Returns null when no loaded tile has that ground index.
	/// </summary>
	static tile tileAt(int inx){
		foreach(tile t in tiles.tileList) if(t.groundInx == inx) return t;
		return null;
	}

	/// <summary>
	/// Looks only at the first animatedObstacleCount entries and returns the first one on that
	/// cell, or null.
	/// </summary>
	static animatedObstacle obstacleAt(tile t, int i, int j){
		for(int k = 0; k < t.animatedObstacleCount; k++){
			if(t.animatedObstacles[k].i == i && t.animatedObstacles[k].j == j) return t.animatedObstacles[k];
		}
		return null;
	}

	/// <summary>
	/// A cell is plain if it is inside the 10 by 10 grid, has some flag, and has no flag but path
	/// or path_main. For example, path|path_main is plain, while none or path|chest_coins is not.
	/// </summary>
	static bool plain(tile t, int i, int j){
		if(i < 0 || i > 9 || j < 0 || j > 9) return false;
		obstacle c = t.obstacleGrid[i][j];
		return c != obstacle.none && (c & ~(obstacle.path | obstacle.path_main)) == 0;
	}

	// the player stands on that cell (the game's own position state)
	static void placeAt(tile t, int i, int j){
		player.controller.trans.position = t.getTilePos(i, j);
		// The 0.5 s run lets the game's own position state catch up with the moved transform.
		Engine.Run(0.5f);
	}

	// a cell of tiles -1..-3 that ends, after 'from' to 'to' cells of plain path, in a cell that 'wanted' accepts:
	// the player is put there; gives the swipe and the end cell
	static string lineUp(System.Func<tile, int, int, bool> start, System.Func<obstacle, bool> wanted, int from, int to, out tile t, out int ei, out int ej){
		// Tiles are searched from -1 down to -3, cell by cell and in the order of the direction
		// tables, and the first match wins.
		for(int inx = -1; inx >= -3; inx--){
			t = tileAt(inx);
			for(int i = 0; i < 10; i++) for(int j = 0; j < 10; j++){
				if(!start(t, i, j)) continue;
				for(int d = 0; d < 4; d++){
					// k stops at the first cell that is not plain, so k-1 plain cells lie between
					// the start and the end cell.
					int k = 1;
					while(plain(t, i + di[d] * k, j + dj[d] * k)) k++;
					ei = i + di[d] * k;
					ej = j + dj[d] * k;
					// Worked case with from=2 and to=9: plain, plain, then a coin chest gives k=3,
					// so k-1=2 is accepted and the chest is the end cell. A run that leaves the
					// grid, is too short or too long, or ends in an unwanted cell tries the next
					// direction.
					if(k - 1 < from || k - 1 > to || ei < 0 || ei > 9 || ej < 0 || ej > 9 || !wanted(t.obstacleGrid[ei][ej])) continue;
					placeAt(t, i, j);
					return swipes[d];
				}
			}
		}
		// Assert.Fail throws; the assignments after it exist only because C# requires every out
		// parameter and return to be set on each path.
		Assert.Fail("no such cell on tiles -1..-3");
		t = null; ei = ej = 0;
		return null;
	}

	[Fact]
	public void aCoinChestInTheDungeonGivesCoins(){
		game.startAfterTutorial();
		tile t; int ci, cj;
		// Starts on a plain cell with 2 to 9 plain cells, then a coin chest, in one straight line.
		string swipe = lineUp(plain, c => (c & obstacle.chest_coins) > 0, 2, 9, out t, out ci, out cj);
		int money = saveData.data.getMoney();
		game.play(swipe, "wait 1");
		int got = saveData.data.getMoney() - money;
		Assert.InRange(got, 1, 103);
		Assert.Equal(animatedObstacleState.chestOpened, obstacleAt(t, ci, cj).state);
		Assert.Equal("+ ±" + got, obstacleAt(t, ci, cj).text.guiText.text);
		// The chest just opened is the only one recorded as opened.
		Assert.Single(animatedObstacle.openedChests);
		Assert.Empty(Engine.errors);
	}

	// the quest-end chest (4,5) of the last tile gives the quest's collectable, or coins once it is owned;
	// the portal (7,5) below it ends the quest
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void theQuestEndChestGivesTheRewardAndThePortalEndsTheQuest(bool owned){
		game.startAfterTutorial();
		int length = questMenu.questArr[questMenu.getItemInx(questType.scroll_sage)].length;
		// The player is moved near the quest's far end before the quest is chosen, so the tile at
		// -length is among those generated.
		player.controller.trans.position = new Vector3(-0.05f, 0f, -length + 0.25f);
		questMenu.setQuest(questMenu.getItemInx(questType.scroll_sage));
		if(owned) saveData.data.unlockCollectable(collectableType.sage);
		Engine.Run(1);
		tile end = tileAt(-length);
		// Row 2 is two rows below the chest at (4,5), so the swipe up runs into it.
		placeAt(end, 2, 5);
		int money = saveData.data.getMoney();
		game.play("swipe up", "wait 1");
		Assert.Equal(animatedObstacleState.chestOpened, obstacleAt(end, 4, 5).state);
		Assert.True((saveData.data.unlockedCollectables.getCollectableType() & collectableType.sage) > 0);
		Assert.Equal(!owned, player.newCollectable);
		// Coins come only when the collectable was already owned; otherwise the collectable is the
		// reward.
		Assert.Equal(owned ? questMenu.currentQuest().getCashReward() : 0, saveData.data.getMoney() - money);

		placeAt(end, 8, 5);
		// From (8,5) a swipe down lowers i and runs toward the portal at (7,5).
		game.play("swipe down", "wait 2");
		Assert.Equal(playerState.dead, player.state);
		Assert.Equal(messageType.portal_enter, player.deathType);
		Assert.Equal(deathScreenState.show_mystery, death.state);
		Assert.Equal(1, questProgress.getQuest(questType.scroll_sage).numTimesBeaten.getVal());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void theItemMenuBrowsesRefusesBuysEquipsAndCloses(){
		game.startAfterTutorial();
		// The first swipe left opens the item menu on the wands; the next one scrolls to an item
		// that is locked and costs more than the player has.
		game.play("swipe left", "wait 2");
		Assert.Equal(menuState.open, itemMenu.state);
		Assert.Equal(menuType.wands, itemMenu.mType);

		string screen = game.play("swipe left", "wait 3");
		itemIcon item = itemMenu.itemArr[itemMenu.getItemInxByX()];
		Assert.False(item.isUnlocked());
		Assert.Contains("_GUI_items_name: " + item.name, screen);
		int money = saveData.data.getMoney();
		Assert.True(money < item.cost.getVal());

		screen = game.play("tap _GUI_items_button", "wait 1");
		Assert.Equal(money, saveData.data.getMoney());
		Assert.False(item.isUnlocked());
		Assert.Equal(messageType.buy_item, wizardMessages.currentMessage.currentType);
		Assert.Contains("Earn", screen);

		// Giving exactly the cost lets the buy go through, spends all of it and equips the wand.
		saveData.data.giveMoney(item.cost.getVal());
		game.play("tap _GUI_items_button", "wait 1");
		Assert.True(item.isUnlocked());
		Assert.Equal(money, saveData.data.getMoney());
		Assert.Equal(item.wType, saveData.data.wand.getWandType());

		game.play("tap _GUI_items_X", "wait 2");
		Assert.Equal(menuState.none, itemMenu.state);
		Assert.Empty(Engine.errors);
	}

	// the player dies in a pit after stepping on a revive block, says No to the revive, the mystery chest opens, Restart
	[Fact]
	public void theDeathScreenOpensTheMysteryChestAndRestarts(){
		game.startAfterTutorial();
		// A countdown of 1 means this death reaches the mystery chest.
		saveData.data.deathChestCountdown.set(1);
		tile t; int pi, pj;
		// Starts on a revive block of tile -2 or -3, with 0 to 3 plain cells before a pit.
		string swipe = lineUp(onRevive, c => (c & obstacle.pit) > 0, 0, 3, out t, out pi, out pj);
		string screen = game.play(swipe, "wait 2");
		Assert.Equal(deathScreenState.show_revive, death.state);
		Assert.Contains("_GUI_death_name: Revive!", screen);

		// The third button declines the revive; the 8 s wait lets the chest open and the restart
		// button appear.
		game.play("tap _GUI_items_button3", "wait 8");
		Assert.Equal(deathScreenState.show_mystery, death.state);
		Assert.Equal(deathScreenState.show_restartButton, death.subState);
		Assert.NotEqual("What's in the <color=#d232ff>Mystery Chest?</color> . . . ", death.deathChestName.guiText.text);
		Assert.Contains("You unlocked the", commands.screen());

		game.play("tap _GUI_items_button1", "wait 3");
		Assert.Equal(gameState.play, _setup.state);
		Assert.Equal(0, player.getMyTile());
		Assert.Equal(messageType.greeting_died, wizardMessages.currentMessage.currentType);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Only tiles -2 and -3 qualify, and the cell's flags must be exactly revive.
	/// </summary>
	static bool onRevive(tile t, int i, int j){
		return t.groundInx <= -2 && t.obstacleGrid[i][j] == obstacle.revive;
	}

	// a revive is paid for, or free when a frame lagged just before the fall
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void aReviveIsPaidOrFreeAfterLag(bool lag){
		game.startAfterTutorial();
		tile t; int pi, pj;
		// At least one plain cell must lie between the revive block and the pit, so a frame can
		// pass between the swipe and the fall.
		string swipe = lineUp(onRevive, c => (c & obstacle.pit) > 0, 1, 3, out t, out pi, out pj);
		game.play(swipe);
		if(lag){
			// A target of 3 frames a second makes the next frame a long one, which stands for lag
			// just before the fall.
			Application.targetFrameRate = 3;
			Engine.Frame();
		}
		game.play("wait 2");
		Assert.Equal(deathScreenState.show_revive, death.state);
		int cost = player.getReviveCost();
		// Lag makes the revive free (cost 0) with the free_revive bubble; otherwise it is offered
		// for sale.
		Assert.Equal(lag, cost == 0);
		Assert.Equal(lag ? messageType.free_revive : messageType.can_buy_revive, wizardMessages.currentMessage.currentType);
		int money = saveData.data.getMoney();
		game.play("tap _GUI_death_button", "wait 2");
		Assert.Equal(money - cost, saveData.data.getMoney());
		Assert.Equal(playerState.none, player.state);
		Assert.Equal(messageType.revive, wizardMessages.currentMessage.currentType);
		// The player is put back within 0.06 of the revive position.
		Assert.True(Vector3.Distance(player.revivePos, player.controller.trans.position) < 0.06f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void theQuestMenuBuysALockedQuestAndSelectsIt(){
		game.startAfterTutorial();
		game.play("swipe down", "wait 2");
		Assert.Equal(menuState.open, questMenu.state);

		game.play("swipe left", "wait 3");
		questIcon quest = questMenu.questArr[questMenu.getItemInx()];
		Assert.False(quest.isUnlocked());
		Assert.Equal(questType.scroll_endless, questMenu.currentQuest().t);
		// Row 4 of tile -1 is copied so a change of layout can be seen once the new quest is
		// chosen.
		obstacle[] before = tileAt(-1).obstacleGrid[4].ToArray();

		// Exactly the cost is given, so the money after the buy should be the sum before it minus
		// the cost.
		saveData.data.giveMoney(quest.cost.getVal());
		int money = saveData.data.getMoney();
		game.play("tap _GUI_items_button", "wait 2");
		Assert.True(quest.isUnlocked());
		Assert.Equal(money - quest.cost.getVal(), saveData.data.getMoney());
		Assert.Equal(quest.t, questMenu.currentQuest().t);
		Assert.Equal(quest.t, saveData.data.quest.getQuestType());
		Assert.NotEqual(before, tileAt(-1).obstacleGrid[4].ToArray());

		game.play("tap _GUI_items_X", "wait 2");
		Assert.Equal(menuState.none, questMenu.state);
		Assert.Empty(Engine.errors);
	}

	// the toll button (8,5) takes the quest's toll and lowers the gate, or shows the toll bubble with Earn/Buy when short
	[Theory]
	[InlineData(25)]
	[InlineData(0)]
	public void theTollButtonTakesTheTollOrOffersCoins(int money){
		game.startAfterTutorial();
		saveData.data.unlockQuest(questType.scroll_sage);
		questMenu.setQuest(questMenu.getItemInx(questType.scroll_sage));
		// giveMoney gets the difference, which is negative for 0, so the balance becomes exactly
		// the case's amount.
		saveData.data.giveMoney(money - saveData.data.getMoney());
		int toll = questMenu.currentQuest().toll;
		Assert.True(toll > 0);
		// From (7,5) of tile 0 the swipe up reaches the toll button at (8,5).
		placeAt(tileAt(0), 7, 5);
		string screen = game.play("swipe up", "wait 1");
		if(money >= toll){
			Assert.Equal(money - toll, saveData.data.getMoney());
			Assert.True(player.getMyTile() < 0);
			Assert.Equal(messageType.good_luck, wizardMessages.currentMessage.currentType);
		}else{
			Assert.Equal(0, saveData.data.getMoney());
			Assert.Equal(0, player.getMyTile());
			Assert.Equal(messageType.toll, wizardMessages.currentMessage.currentType);
			Assert.Contains("Earn", screen);
			Assert.Contains("Buy", screen);
		}
		Assert.Empty(Engine.errors);
	}

	// issue item 22: a buy tapped while the scrolls still spring back from a drag past the last one buys the last one
	[Fact]
	public void aQuestBoughtRightAfterADragPastTheLastScrollIsTheLastOne(){
		game.startAfterTutorial();
		game.play("swipe down", "wait 2");
		saveData.data.giveMoney(1000);
		// Three drags from x 620 to x 20 scroll past the last scroll; the 2 s run lets the box
		// spring back onto it.
		for(int k = 0; k < 3; k++) drag(620, 20);
		Engine.Run(2);
		questIcon last = questMenu.questArr[questMenu.questArr.Count - 1];
		Assert.Same(last, questMenu.questArr[questMenu.getItemInx()]);
		Assert.False(last.isUnlocked());
		int money = saveData.data.getMoney();
		// One more drag, then an immediate tap while the box still springs back: the buy must go
		// to the last scroll.
		drag(620, 20);
		game.play("tap _GUI_items_button", "wait 1");
		Assert.True(last.isUnlocked());
		Assert.Equal(money - last.cost.getVal(), saveData.data.getMoney());
		game.play("tap _GUI_items_X", "wait 2");
		Assert.Equal(menuState.none, questMenu.state);
		Assert.Empty(Engine.errors);
	}

	// a finger drawn across the scroll box and lifted at once
	static void drag(float x0, float x1){
		// Eleven frames with the finger down move it in even steps from x0 to x1 at height 600;
		// for 620 to 20 each step is 60 px.
		for(int k = 0; k <= 10; k++){
			Input.SetMouse(true, new Vector3(Mathf.Lerp(x0, x1, k / 10f), 600f, 0f));
			Engine.Frame();
		}
		// The finger lifts on a single frame at x1, with no pause before it.
		Input.SetMouse(false, new Vector3(x1, 600f, 0f));
		Engine.Frame();
	}
}
