/*
 * Defines the quest data and the scrolling quest picker. questIcon holds a quest's texts, rewards,
 * cost and per-obstacle interp ranges, and interp turns a 0-to-1 difficulty into a count limit.
 * questMenu lays quest icons into the shared item slots of the items GUI and snaps the horizontal
 * list to 0.15-wide slots. As soon as the centred quest is unlocked, setQuest makes it the current
 * quest. Call setup, fill questArr, then initMenu to start, and update each frame; update walks
 * state (init, open, close) and, while open, subState for drag, buy, ad and purchase flows.
 */
using UnityEngine;
using System.Collections.Generic;


public enum tileSet
{
	cave,
	dungeon,
	ice,
	beach,
	swamp
}

/// <summary>
/// Maps a difficulty between interpMin and 1 onto a range running from rangeMax down to rangeMin.
/// The constructor takes the maximum before the minimum.
/// </summary>
public struct interp
{
	// base diff is a parm given by the tilePath manager, between 0 and 1 depending on how far player has traveled...
	public float	interpMin;
	
	public int		rangeMin;
	public int		rangeMax;





	public interp(float _i, int _max, int _min)
	{
		interpMin	= _i;
		
		rangeMin	=	_min;
		rangeMax	=	_max;
	}
	public float getDifficultyInterp(float difficultyInterp)
	{
		// Rescales difficulty so interpMin maps to 0 and 1 maps to 1; e.g. interpMin 0.2 and
		// difficulty 0.6 give 0.5. Values below interpMin come out negative.
		return (difficultyInterp - interpMin) / (1.0f - interpMin);
	}
	public int getLerp(float difficultyInterp)
	{
		// Mathf.Lerp clamps t to 0..1, so a difficulty at or below interpMin yields rangeMax and a
		// difficulty of 1 yields rangeMin. With max 10, min 2 and t 0.5 the result is 6, truncated
		// toward zero.
		return (int)Mathf.Lerp(rangeMax, rangeMin, getDifficultyInterp(difficultyInterp));
	}
	public int getRand(float difficultyInterp)
	{
		// A rangeMax of zero or less turns this feature off and returns -1. Otherwise a random
		// value comes from tiles.getRand, with the lerped limit as its upper bound.
		if (rangeMax > 0)
			return tiles.getRand(0, getLerp(difficultyInterp));
		else
			return -1;
	}
}
/// <summary>
/// One selectable quest: display texts and icon, the questType flag t used in bitmask checks
/// against save data, the gate toll, the collectable and coin rewards, and per-feature interp
/// settings.
/// </summary>
public class questIcon
{

	public int				currentDeaths;


	public string			name;
	public string			desc;
	
	public Texture2D		tex;
	public string			scrollName;
	
	
	public questType		t;
	
	
	public int				toll;
	public collectableType	reward;
	
	public int				length;
	

	public int				interpRange;
	
	public int				rewardCoins;
	public intVal			cost;
	
	public interp			tinypathInterp;
	
	public interp			spidersInterp;
	public interp			websInterp;
	public interp			cracksInterp;
	
	
	public interp			spikesInterp;
	public interp			fireInterp;
	public interp			gatesInterp;
	public interp			sawsInterp;
	public interp			swordsInterp;
	public interp			blocksInterp;
	public interp			pitsInterp;
	public interp			chainsawInterp;
	public interp			turbineInterp;
	public interp			spittersInterp;
	public interp			skeletonsInterp;
	public interp			riversInterp;
	public interp			conveyersInterp;
	
	public interp			chestsBlueInterp;
	public interp			chestsRedInterp;
	public interp			chestsGoldInterp;







	public string[]			pathStrings;		// main color for each tile theme (beach, forest, mountain, etc.)...
	
	public string[]			pathPatternStrings;	// level of detail	(tiny, small, med, big, flowery, etc.)...
	public string[]			blockStrings;		// block pattern...
	public string[]			cracksStrings;		// cracks pattern...
	
	
	public Color			envMat_back;
	public Color			envMat_backGround;


	public questIcon(string _n, string _d, int _t, collectableType _r, int _rc, string _i, questType _T)
	{
		name			= _n;
		desc			= _d;
		toll			= _t;
		reward			= _r;
		rewardCoins		= _rc;

		
		// The texture is loaded from Resources under gui/items, and the same key is kept in
		// scrollName.
		tex				= Resources.Load("gui/items/" + _i, typeof(Texture2D)) as Texture2D;
		scrollName		= _i;
		
		
		t				= _T;
	}
	/// <summary>
	/// Each getter picks a random entry through tiles.getRand with the array length as the bound.
	/// The arrays must be filled and non-empty first.
	/// </summary>
	public string getPathString()			{ return pathStrings[tiles.getRand(0, pathStrings.Length)]; }
	public string getPathPatternString()	{ return pathPatternStrings[tiles.getRand(0, pathPatternStrings.Length)]; }
	
	public string getCracksString()			{ return cracksStrings[tiles.getRand(0, cracksStrings.Length)]; }
	public string getBlockString()			{ return blockStrings[tiles.getRand(0, blockStrings.Length)]; }



	public int getCashReward()
	{
		// Each win above the first lowers the coin reward by 25, never below 50; e.g. rewardCoins
		// 200 beaten 3 times gives 200 - 2*25 = 150.
		int timesBeaten = Mathf.Max(0, questProgress.getQuest(t).numTimesBeaten.getVal() - 1);

		return Mathf.Max(50, rewardCoins - timesBeaten * 25);
	}

	public bool isUnlocked()
	{
		// The quest counts as unlocked when the saved unlocked-quest flags share a bit with this
		// quest's flag.
		if ((questProgress.getQuest(t).unlocked.getQuestType() & t) > 0)
			return true;

		return false;
	}
}





public class questMenu
{
	public static gameAsset itemsRoot = null;
	public static GUIItem itemsList = null;

	public static GUIItem itemsBox = null;
	public static GUIItem itemName = null;
	public static GUIItem itemDesc = null;
	
	public static List<questIcon> questArr;

	/// <summary>
	/// Index into questArr of the active quest. currentQuest reads it without a range check.
	/// </summary>
	public static int currQuestInx = 0;
	
	
	/// <summary>
	/// Index chosen on the previous setItem call. Setting it to -1 makes the next call treat the
	/// selection as new.
	/// </summary>
	public static int lastItem;
	public static menuState state;
	public static menuState subState;
	public static menuState nextState;

	public static menuType mType;

	
	public static Vector3 startPos;
	
	public static GUIItem guiCurrentQuest;

	/// <summary>
	/// List velocity in local units per frame. Dragging sets it, and autoSlideBar decays it after
	/// release.
	/// </summary>
	public static float menuBarVel = 0;
	public static float lastMenuX = 0;

	public static bool showGoodluckMessage;
	public static bool showReviveMessage;

	public static void setup()
	{
		// GameObject.Find only returns active objects, so the shared items root is switched on
		// while the children are looked up; the root is switched off again at the end.
		itemMenu.itemsRoot.go.SetActive(true);

		guiCurrentQuest = new GUIItem(GameObject.Find("_GUI_currentQuest"));
		guiCurrentQuest.bounceInx = 0;
		guiCurrentQuest.set(true);
		
		
		itemsRoot = new gameAsset(GameObject.Find("_GUI_items"), false);
		
		itemsBox			= new GUIItem(GameObject.Find("_GUI_items_box"));
		itemsBox.setAll(true);
		
		
		itemsList			= new GUIItem(GameObject.Find("_GUI_items_list"));
		itemsList.setAll(true);
		
		itemName			= new GUIItem(GameObject.Find("_GUI_items_name"));
		itemName.setAll(true);
		
		itemDesc			= new GUIItem(GameObject.Find("_GUI_items_desc"));
		itemDesc.setAll(true);
		
		
		itemsRoot.go.SetActive(false);

		questArr = new List<questIcon>();

		showGoodluckMessage = true;
		showReviveMessage = true;
	}

	public static questIcon currentQuest()
	{
		return questArr[currQuestInx];
	}

	public static void closeMenu()
	{
		if (state == menuState.open)		state = menuState.close;
	}



	public static void initMenu()
	{	
		// The menu starts only when fully closed; calls while it is open or closing do nothing.
		if (state != menuState.none)		return;
		
		settingsMenu.itemCurrency.set(false);
		
		itemMenu.itemBuyButton.set(false);
		
		wizardMessages.newMessage(messageType.quest_info, messageType.none, moodType.info, messageCloseType.rotate, false, false);
		
		// Every shared slot is hidden and cleared first, because the item and settings menus use
		// the same slots. Then one slot per quest is shown, which needs itemSlots to hold at least
		// questArr.Count entries.
		for (int i = 0; i < itemMenu.itemSlots.Count; i++)
		{
			itemMenu.itemSlots[i].setAll(false);
			itemMenu.itemSlots[i].guiText.text = "";

			itemMenu.itemSlots[i].transform.localScale = itemMenu.itemSlots[i].origScale;
		}
		
		for (int i = 0; i < questArr.Count; i++)
		{
			itemMenu.itemSlots[i].set(true);

			// assign images...
			itemMenu.itemSlots[i].guiTexture.texture	= questArr[i].tex;
		}
		
		if (state == menuState.close || state == menuState.none)
			state = menuState.init;
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Rebuilds name and description for the quest at inx and tints every slot. A selected unlocked
	/// quest shows toll, distance and reward. A selected locked one shows the buy button, coloured
	/// by whether the player can afford it. Unselected slots are dim when unlocked and dark when
	/// locked. An inx that matches no quest leaves name and description hidden.
	/// </summary>
	public static void updateItems(int inx)
	{
		itemName.set(false);
		itemDesc.set(false);
		
		itemMenu.itemBuyButton.setAll(false);

		for (int i = 0; i < questArr.Count; i++)
		{
			if (i == inx)
			{
				itemName.set(true);
				itemDesc.set(true);
				
				// questToView flags quests not yet seen. The first view clears the bit and saves,
				// so the marker appears once; endless quests never get the prefix.
				if (((saveData.data.questToView) & (questArr[inx].t)) > 0)
				{
					if (questArr[inx].t != questType.scroll_endless)
						itemName.guiText.text = color.hexPurple + "New: " + color.hexEnd + questArr[i].name;
					else
						itemName.guiText.text = questArr[i].name;

					saveData.data.questToView &= ~questArr[inx].t;
					saveData.save();
				}
				else
					itemName.guiText.text = questArr[i].name;
				
				itemName.guiText.color = color.rgb(130, 255, 115);


				if (questArr[inx].isUnlocked())
				{
					wizardMessages.newMessage(messageType.quest_info, messageType.none, moodType.info, messageCloseType.rotate, true, false);

					itemName.guiText.text += "\n";

					if (questArr[i].toll != 0)
						itemName.guiText.text +=	color.hexBlue + "Gate fee: " + color.hexEnd + " <color=#ffd700>±" + questArr[i].toll.ToString() + " </color>";

					if (questArr[i].length > 0)
					{
						// Distance is shown as (length - 1) * 10, so a length of 5 reads 40. A
						// length of zero or less shows a different glyph instead.
						itemName.guiText.text += color.hexBlue + "Distance: " + color.hexEnd + "<color=#ffffff>›" + ((questArr[i].length - 1) * 10).ToString() + "</color>";
					}
					else
					{
						itemName.guiText.text += color.hexBlue + "Distance: " + color.hexEnd + "<color=#ffffff>›§</color>";
					}



					bool hasAlreadyCollectedReward = false;
					// Once the reward collectable is owned, the reward line switches from the item
					// name to the coin amount from getCashReward.
					if ((saveData.data.unlockedCollectables.getCollectableType() & questArr[i].reward) > 0)
						hasAlreadyCollectedReward = true;

					if (hasAlreadyCollectedReward == false)
					{
						if (questArr[i].reward == collectableType.none)
						{
							itemDesc.guiText.text = questArr[i].desc;
						}
						else
						{
							itemDesc.guiText.text = questArr[i].desc + "\n<color=#c846fa>Reward: " + itemMenu.items_collectables[itemMenu.getItemInx(questArr[i].reward)].name + "</color>";
						}
					}
					else
					{
						if (questArr[i].reward == collectableType.none)
						{
							itemDesc.guiText.text = questArr[i].desc;
						}
						else
						{
							itemDesc.guiText.text = questArr[i].desc + "\n<color=#c846fa>Reward:</color> <color=#ffd237>±" + questArr[i].getCashReward().ToString() + "</color>";
						}
					}
					itemDesc.guiText.color = color.rgb(150, 210, 255);
					
					
					
					
					
					
					// if the quest is unlocked, make the image kinda clear, to distinguish from locked quests...
					
					itemMenu.itemSlots[i].guiTexture.color = Color.white * 0.5f;
				}
				else
				{
					itemMenu.itemBuyButton.set(true);
					itemMenu.itemBuyButton.guiTexture.enabled = true;

					int cost =  questArr[inx].cost.getVal();
					
					itemMenu.itemBuyButton.guiText.text = "±" + cost.ToString();
					
					if (saveData.data.playerMoney.getVal() >= cost)
					{
						wizardMessages.newMessage(messageType.can_buy_quest, messageType.none, moodType.info, messageCloseType.rotate, true, false);

						itemMenu.itemBuyButton.guiTexture.color = color.rgb(150, 120, 90);
						itemMenu.itemBuyButton.guiText.color = color.rgb(255, 210, 55);
					}
					else
					{
						wizardMessages.newMessage(messageType.buy_quest, messageType.buyMenu, moodType.sad, messageCloseType.rotate, true, false);

						itemMenu.itemBuyButton.guiTexture.color = color.rgb(95, 15, 15);
						itemMenu.itemBuyButton.guiText.color = color.rgb(255, 70, 70);
					}


					
					itemDesc.guiText.text = questArr[i].desc;
					itemName.guiText.text += " º";

					itemName.guiText.color = color.rgb(255, 60, 60);
					itemDesc.guiText.color = color.rgb(255, 60, 60);
					



					// if the quest is *NOT* unlocked, tint it "secret"...
					itemMenu.itemSlots[i].guiTexture.color = color.rgb(0, 0, 0, 100);
				}


			}



			// if the quest *has* been unlocked, make it show in color...

			else
			{
				if (questArr[i].isUnlocked())
				{
					itemMenu.itemSlots[i].guiTexture.color = color.rgb(70, 70, 70, 70);
				}
				else
				{
					// otherwise, tint it "secret"...
					itemMenu.itemSlots[i].guiTexture.color = color.rgb(0, 0, 0, 100);
				}
			}
		}

	}

	/// <summary>
	/// Switching to a different index zeroes that quest's death counter and re-arms the good-luck
	/// message; reselecting the current quest keeps both. The quest is then stored in the save and
	/// the game is reset through _setup.resetQuest. Last, every scroll obstacle on every tile is
	/// reset.
	/// </summary>
	public static void setQuest(int inx)
	{
		// reset current deaths if a new quest is started...
		if (currQuestInx != inx)
		{
			questArr[inx].currentDeaths = 0;
			showGoodluckMessage = true;
		}

		currQuestInx = inx;



		guiCurrentQuest.guiTexture.texture = questArr[inx].tex;
		
		saveData.data.setQuest(questArr[inx].t);

		_setup.resetQuest();
		
		// re-animate scroll...
		for (int j = 0; j < tiles.tileList.Count; j++)
		{
			for (int k = 0; k < tiles.tileList[j].animatedObstacles.Count; k++)
			{
				animatedObstacle ao = tiles.tileList[j].animatedObstacles[k];

				if (ao.type == animatedObstacleType.scroll)
				{
					ao.reset();
				}
			}
		}
	}
	
	/// <summary>
	/// Runs each frame while the menu is open. A changed selection or the open substate collapses
	/// name, description and buy button to zero scale so they grow back; in open every slot
	/// collapses too. Otherwise the slots ease back to full size. A newly selected unlocked quest
	/// becomes the current quest at once, with sound and camera shake, so scrolling alone switches
	/// quests.
	/// </summary>
	public static void setItem()
	{
		float lerpVal = 10;


		int itemInx = getItemInx();
		
		if (itemInx != lastItem || subState == menuState.open)
		{
			itemName.transform.localScale			= Vector3.zero;
			itemDesc.transform.localScale			= Vector3.zero;
			itemMenu.itemBuyButton.transform.localScale	= Vector3.zero;
			
			if (subState == menuState.open)
			{
				for (int i = 0; i < itemMenu.itemSlots.Count; i++)
				{
					itemMenu.itemSlots[i].transform.localScale = Vector3.zero;
				}
			}
		}
		else
		{
			for (int i = 0; i < itemMenu.itemSlots.Count; i++)
			{
				itemMenu.itemSlots[i].transform.localScale = Vector3.Lerp(itemMenu.itemSlots[i].transform.localScale, itemMenu.itemSlots[i].origScale, Time.deltaTime * lerpVal);
			}
		}
		
		
		if (itemInx >= 0 && itemInx < questArr.Count && subState != menuState.open)
		{
			itemName.transform.localScale = Vector3.Lerp(itemName.transform.localScale, itemName.origScale, Time.deltaTime * lerpVal);
			itemDesc.transform.localScale = Vector3.Lerp(itemDesc.transform.localScale, itemDesc.origScale, Time.deltaTime * lerpVal);
			
			// While the buy button's bounce index lies inside bounceVals, the bounce animation
			// sets its scale. After that the button eases to origScale.
			if (itemMenu.itemBuyButton.bounceInx < 0 || itemMenu.itemBuyButton.bounceInx >= GUIItem.bounceVals.Length)
				itemMenu.itemBuyButton.transform.localScale		= Vector3.Lerp(itemMenu.itemBuyButton.transform.localScale, itemMenu.itemBuyButton.origScale, Time.deltaTime * lerpVal);
			else
				itemMenu.itemBuyButton.bounce();
			
			if (lastItem != itemInx)
			{

				if (questArr[itemInx].isUnlocked())
				{
					sound.itemUnlocked();

					guiCurrentQuest.bounceInx = 0;

					if (currentQuest().t != questArr[itemInx].t)
					{
						setQuest(itemInx);

						player.cameraShake = Mathf.Max(player.cameraShake, 0.075f);

						sound.questSelect();
					}
				}
				else
					sound.itemLocked();



				updateItems(itemInx);
			}
		}

		lastItem = itemInx;
	}
	
	
	
	public static int getItemInx(questType t)
	{
		for (int i = 0; i < questArr.Count; i++)
		{
			if (questArr[i].t == t)
				return i;
		}

		return -1;
	}
	
	public static int getItemInx()
	{
		// Each slot is 0.15 wide and the list moves left as the index grows. Adding half a slot
		// rounds to the nearest slot, and the result is clamped to 0..Count-1; e.g. x = -0.2 gives
		// (0.2 + 0.075) / 0.15 = 1.83, so index 1.
		return (int)Mathf.Min(questArr.Count - 1, Mathf.Max(0, (-itemsList.transform.localPosition.x + 0.075f) / 0.15f));
	}
	
	
	
	
	
	
	
	// slice width is 0.15f
	
	public static void autoSlideBar()
	{
		// Velocity is clamped to ±0.0225 and loses 1% per call, a per-frame rate. Under 0.0025 the
		// list eases to the exact slot position inx * -0.15. Otherwise it coasts, and passing
		// either end quarters the velocity so it soon drops under the threshold and snaps back.
		float maxBarVel = 0.0225f;
		
		menuBarVel = Mathf.Max(-maxBarVel, Mathf.Min(menuBarVel, maxBarVel));
		
		menuBarVel *= 0.99f;
		
		
		int inx = getItemInx();
		
		inx = Mathf.Max(0, Mathf.Min(questArr.Count - 1, inx));
		
		if (Mathf.Abs(menuBarVel) < 0.0025)
		{
			Vector3 target = itemsList.transform.localPosition;
			
			target.x = Mathf.Lerp(target.x, inx * -0.15f, Time.deltaTime * 10);
			
			itemsList.transform.localPosition = target;
		}

		else
		{
			Vector3 target = itemsList.transform.localPosition;
			
			target.x += menuBarVel;
			
			// bounce...
			if (target.x > 0.0f)
			{
				menuBarVel *= 0.25f;
			}
			else if (target.x < -(questArr.Count - 1) * 0.15f)
			{
				menuBarVel *= 0.25f;
			}
			
			itemsList.transform.localPosition = target;
		}
		
		setItem();
	}







	/// <summary>
	/// Returns true on frames where the menu handles or holds a touch, or is still settling after
	/// opening; all other frames return false.
	/// </summary>
	public static bool update()
	{
		guiCurrentQuest.bounce();



		if (state == menuState.init)
		{
			// The root starts off-screen at y 1.5 and the open branch eases it down. The list is
			// placed so the current quest sits in the centre slot.
			Vector3 pos = itemsRoot.origPos;
			pos.y = 1.5f;
			itemsRoot.trans.localPosition = pos;
			
			itemsRoot.go.SetActive(true);

			state = menuState.open;

			// update unlock count...
			itemMenu.itemUnlockCount.set(true);

			int unlockedCount = 0;
			int totalCount = questArr.Count;
			for (int i = 0; i < questArr.Count; i++)
			{
				if (questArr[i].isUnlocked())		unlockedCount++;
			}
			
			itemMenu.itemUnlockCount.guiText.text = "š " + unlockedCount.ToString() + "/" + totalCount.ToString();






			Vector3 listPos		= itemsList.transform.localPosition;
			
			updateItems(currQuestInx);
			
			listPos.x = -currQuestInx * 0.15f;
			
			itemsList.transform.localPosition = listPos;
			
			setItem();
			
			

			subState = menuState.open;
		}
		else if (state == menuState.open)
		{
			itemMenu.itemCloseButton.set(!iaps.purchaseInProgress);




			itemDesc.bounce();



			Vector3 pos = itemsRoot.trans.localPosition;
			pos.y = itemsRoot.origPos.y;
			itemsRoot.trans.localPosition = Vector3.Lerp(itemsRoot.trans.localPosition, pos, Time.deltaTime * 15);
			
			
			
			setItem();
			
			// Until the root is within 0.05 of its rest height, velocity stays zero and input is
			// ignored. waitForNoInput then requires the finger that opened the menu to lift before
			// a new press counts.
			if (subState == menuState.open)
			{
				menuBarVel	= 0;
				lastMenuX	= itemsList.transform.localPosition.x;
				

				if (Mathf.Abs(itemsRoot.trans.localPosition.y - itemsRoot.origPos.y) < 0.05)
					subState = menuState.waitForNoInput;

				
				return true;
			}

			// wait for no input...
			else if (subState == menuState.waitForNoInput)
			{
				if (Input.GetMouseButton(0) == false)
				{
					subState = menuState.waitForInput;
				}
			}
			else if (subState == menuState.waitForInput)
			{
				if (Input.GetMouseButton(0) == true)
				{
					// A running in-app purchase disables all buttons. A hit on the close button
					// also blocks the other buttons for this press.
					bool skipButtons = iaps.purchaseInProgress;

					if (!skipButtons && itemMenu.itemCloseButton.guiText.enabled)
					{
					
						if (itemMenu.itemCloseButton.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
						{
							closeMenu();
							
							for (int i = 0; i < player.currentTile.animatedObstacles.Count; i++)
							{
								if (player.currentTile.animatedObstacles[i].type == animatedObstacleType.scroll)
								{
									player.currentTile.animatedObstacles[i].state = animatedObstacleState.none;
								}
							}
							
							if (wizardMessages.state == messageState.show)
							{
								wizardMessages.state = messageState.hide;
							}
							
							skipButtons = true;
						}
					}

					if (!skipButtons)
					{
						// earn button...
						if (wizardMessages.earnButtonEnabled)
						{
							if (wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
							{
								subState = menuState.waitForBounce;
								nextState = menuState.waitForAd;

								wizardMessages.button1.bounceInx = 0;

								sound.play(sound.thisScript.gui_button_press);

								return true;
							}
						}
						// purchase...
						if (wizardMessages.buyButtonEnabled)
						{
							if (wizardMessages.button2.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
							{
								subState = menuState.waitForBounce;
								nextState = menuState.waitForPurchase;

								wizardMessages.button2.bounceInx = 0;

								sound.play(sound.thisScript.gui_button_press);

								return true;
							}
						}
						
						if (itemMenu.itemBuyButton.guiTexture.enabled)
						{
							if (itemMenu.itemBuyButton.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
							{
								subState = menuState.buyItemHold;
								
								return true;
							}
						}
						
						if (itemsBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
						{
							startPos = Input.mousePosition;
							subState = menuState.slideBar;
							
							return true;
						}
					}
					
					// A press that hit nothing waits for release, so sliding can only start inside
					// the items box.
					subState = menuState.waitForNoInput;
				}
				
				autoSlideBar();
			}
			else if (subState == menuState.waitForBounce)
			{
				// The pressed wizard button finishes its bounce first; bounce returns false when
				// done. Then the ad or the coin purchase starts.
				if (nextState == menuState.waitForAd)
				{
					if (wizardMessages.button1.bounce() == false)
					{
						unityAds.showIncentivisedAd();
						
						subState = nextState;
					}
				}
				else if (nextState == menuState.waitForPurchase)
				{
					if (wizardMessages.button2.bounce() == false)
					{
						iaps.initPurchase("coins_500");
						
						subState = nextState;
					}
				}
			}
			else if (subState == menuState.waitForAd)
			{
				// Resetting lastItem makes setItem treat the selection as new after the ad.
				lastItem = -1;
				setItem();
				updateItems(lastItem);
				
				subState = menuState.open;
			}
			else if (subState == menuState.waitForPurchase)
			{
				// make sure player stays where he is...
				player.purchaseLock = true;
				// The lock and the read state are set again each frame until processIAP reports
				// completion.
				player.state = playerState.read;


				if (iaps.processIAP())
				{
					lastItem = -1;
					setItem();
					updateItems(lastItem);
					
					subState = menuState.open;
				}
			}
			
			
			
			else if (subState == menuState.slideBar)
			{
				if (Input.GetMouseButton(0) == false)
				{
					subState = menuState.waitForInput;
					return false;
				}
				
				// The pixel delta is divided by Screen.width, so the list moves by the fraction of
				// screen width dragged; e.g. 100 px on a 1000 px screen moves it 0.1, two thirds
				// of a slot.
				float dX = Input.mousePosition.x - startPos.x;
				
				
				startPos = Input.mousePosition;

				
				Vector3 target = itemsList.transform.localPosition;
				
				target.x += dX / Screen.width;
				
				itemsList.transform.localPosition = target;
				
				
				dX /= Screen.width;
				// Reversing direction or holding still eases velocity toward the new delta instead
				// of jumping to it. The clamp to ±0.0175 limits the fling that autoSlideBar
				// continues after release.
				if (menuBarVel < 0 && dX > 0 || (menuBarVel > 0 && dX < 0) || dX == 0)
				{
					menuBarVel = Mathf.Lerp(menuBarVel, dX, Time.deltaTime * 15);
				}
				else
				{
					menuBarVel = dX;
				}
				

				menuBarVel = Mathf.Max(-0.0175f, Mathf.Min(menuBarVel, 0.0175f));
				

				lastMenuX = dX;

				
				return true;
			}
			
			
			else if (subState == menuState.buyItemHold)
			{
				// The button shrinks to 75% while held. Releasing over its hit box buys on the
				// next frame; releasing elsewhere cancels.
				itemMenu.itemBuyButton.transform.localScale = Vector3.Lerp(itemMenu.itemBuyButton.transform.localScale, itemMenu.itemBuyButton.origScale * 0.75f, Time.deltaTime * 25);

				if (Input.GetMouseButton(0) == false)
				{
					if (itemMenu.itemBuyButton.guiTexture.enabled)
					{
						if (itemMenu.itemBuyButton.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
						{
							subState = menuState.buyItem;
							return true;
						}
					}
						
					subState = menuState.waitForInput;
				}
				else
				{
					return true;
				}
			}
			
			else if (subState == menuState.buyItem)
			{
				itemMenu.itemBuyButton.bounceInx = 0;
				
				int price = 10000;
				
				int inx = getItemInx();
				
				
				// The price is read from the quest under the list, and money is checked again at
				// purchase time.
				price = questArr[inx].cost.getVal();
				
				
				if (saveData.data.playerMoney.getVal() >= price)
				{

					sound.play(sound.thisScript.purchase);
					saveData.data.giveMoney(-price);
					saveData.data.unlockQuest(questArr[inx].t);

					QKanalytics.queuedHits.Add(new QKanalytic("Buy_quest", questArr[inx].t.ToString(), "Success", 1));
					QKanalytics.processQueue(true);

					lastItem = -1;
					setItem();
					updateItems(inx);
				}
				else
				{
					wizardMessages.newMessage(messageType.buy_item, messageType.buyMenu, moodType.sad, messageCloseType.rotate, true, true);
				}
				

				
				// waitForNoInput followed by waitForInput requires a fresh press before the next
				// action.
				subState = menuState.waitForNoInput;
			}
		}
		else if (state == menuState.close)
		{
			// Closing puts the list back on its first slot at once and slides the root up. Above y
			// 1.3 the root is deactivated and state returns to none, so initMenu can run again.
			Vector3 start		= itemsList.origPosition;
			
			start.x = 0;
			
			itemsList.transform.localPosition = start;

			Vector3 pos = itemsRoot.trans.localPosition;
			pos.y = 1.5f;
			itemsRoot.trans.localPosition = Vector3.Lerp(itemsRoot.trans.localPosition, pos, Time.deltaTime * 6.5f);
			
			itemMenu.itemUnlockCount.set(false);

			if (itemsRoot.trans.localPosition.y > 1.3f)
			{
				itemsRoot.go.SetActive(false);
				state = menuState.none;
			}
		}
		
		return false;
	}
}
