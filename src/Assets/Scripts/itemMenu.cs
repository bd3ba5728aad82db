/*
 * Runs the in-game item menu for wands, shoes, armor and collectables: it builds the four item
 * lists, puts the chosen items on the player model, and drives a per-frame state machine that
 * opens, scrolls, buys and closes the panel. setup must run first, to find the GUI objects and
 * fill the equipment lists. initCollectables then orders collectables by quest reward, and
 * initMenu picks a category by name and flags the menu for init. update is then called every
 * frame; it animates the panel, sends presses through the subState branches, and calls setItem or
 * autoSlideBar, which turn the list's x position into an item index and pass any change to
 * updateItems. All state sits in static fields shared with player, saveData and wizardMessages,
 * and itemArr points at one of the four lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemMenu{

	/* Class members */

	//root
	public static gameAsset itemsRoot = null;

	//gui
	public static GUIItem itemsList;
	/// <summary>
	/// Screen area where a press starts dragging the list.
	/// </summary>
	public static GUIItem itemsBox;

	//slots
	public static List<GUIItem> itemSlots;

	//details
	public static GUIItem itemName;
	public static GUIItem itemDesc;

	//buttons
	public static GUIItem itemBuyButton;
	public static GUIItem itemUnlockCount;
	public static GUIItem itemCloseButton;

	//item lists
	public static List<itemIcon> items_wands;
	public static List<itemIcon> items_shoes;
	public static List<itemIcon> items_armor;
	public static List<itemIcon> items_collectables;
	/// <summary>
	/// Points at whichever list is showing, not a copy; code elsewhere tells the category apart by
	/// comparing this reference with each of the four lists.
	/// </summary>
	public static List<itemIcon> itemArr;

	//state management
	public static menuState state;
	/// <summary>
	/// subState steps through input handling while state is open; nextState holds the state that
	/// waitForBounce moves to once a button's bounce ends.
	/// </summary>
	public static menuState subState;
	public static menuState nextState;
	/// <summary>
	/// Set by initMenu together with itemArr.
	/// </summary>
	public static menuType mType;

	//scrolling
	public static Vector3 startPos;

	//last viewed items
	public static collectableType lastCollectable;
	/// <summary>
	/// The item last viewed in each category, or none; update's init state scrolls back to it when
	/// that category is reopened.
	/// </summary>
	public static armorType lastArmor;
	public static shoeType lastShoe;
	public static wandType lastWand;

	/// <summary>
	/// List velocity in local x units per frame. The drag branch writes it and autoSlideBar clamps
	/// it and decays it.
	/// </summary>
	public static float menuBarVel;
	public static float lastMenuX;
	public static bool hasSeenCollectableInfo;
	/// <summary>
	/// Time of setItem's last run, used for its throttle; setting it to -1 or 0 lets the next call
	/// through at once.
	/// </summary>
	public static float lastMenuTime;
	/// <summary>
	/// Index that setItem handled last; setting -1 makes the next setItem treat the current item as
	/// new.
	/// </summary>
	public static int lastItem;
	/// <summary>
	/// Set when the close button is pressed and cleared on init.
	/// </summary>
	public static bool manualClose;

	/// <summary>
	/// Reparents the equipped wand's burst emitter to the torch flame and starts it at a fixed 1000
	/// particles; fadeBurst then winds it down.
	/// </summary>
	public static void emitBurst(){
		itemIcon i = items_wands [getItemInx (saveData.data.wand.getWandType ())];
		i.burst.trans.parent = player.torchFire.trans;
		i.burst.trans.position = player.torchFire.trans.position;
		i.burst.pe.minEmission = 1000;
		i.burst.pe.maxEmission = 1000;
		i.burst.pe.emit = true;
	}
	/// <summary>
	/// Meant to be called repeatedly: each call scales emission by 0.9 and stops it below 50, so
	/// from 1000 it takes 29 calls (1000 × 0.9^29 ≈ 47).
	/// </summary>
	public static void fadeBurst(){
		itemIcon i = items_wands [getItemInx (saveData.data.wand.getWandType ())];
		i.burst.pe.minEmission *= 0.9f;
		i.burst.pe.maxEmission = i.burst.pe.minEmission;
		if (i.burst.pe.minEmission < 50) {
			i.burst.pe.emit = false;
		}
	}
	/// <summary>
	/// Stops the burst on every wand, not only the equipped one, so a burst left on an earlier wand
	/// cannot keep emitting.
	/// </summary>
	public static void disableWandBurst(){
		//turn fire off for everyone!
		for (int i = 0; i < items_wands.Count; i++) {
			items_wands [i].burst.pe.emit = false;
		}
	}
	public static void disableWandParticles(){
		//turn fire off for everyone!
		for (int i = 0; i < items_wands.Count; i++) {
			items_wands [i].particles.pe.emit = false;
		}
	}
	/// <summary>
	/// Silences particles and bursts on every wand, then reattaches and starts only the equipped
	/// wand's particles at the torch flame, so one wand is left emitting.
	/// </summary>
	public static void resetWandParticles(){
		disableWandParticles ();
		disableWandBurst ();

		//turn fire on for the current wand!
		itemIcon i = items_wands [getItemInx (saveData.data.wand.getWandType ())];
		i.particles.trans.parent = player.torchFire.trans;
		i.particles.trans.position = player.torchFire.trans.position;
		i.particles.pe.emit = true;
		// The point light takes the first colour of the wand's particle colour animation, so the
		// light matches the flame.
		player.light_point.light.color = i.particles.pa.colorAnimation [0];
	}

	//member functions
	public static void setup(){
		//load the items prefab!
		GameObject p = Object.Instantiate (_setup.thisScript.items) as GameObject;

		//root
		{
			// GameObject.Find locates each GUI piece by its exact object name in the scene, which
			// is why the prefab is instantiated first; a renamed object would leave its field
			// built from a missing object.
			itemsRoot = new gameAsset (GameObject.Find ("_GUI_items"), false);

			//state boxes
			itemsBox = new GUIItem (GameObject.Find ("_GUI_items_box"));
			itemsBox.setAll (true);

			itemsList = new GUIItem (GameObject.Find ("_GUI_items_list"));
			itemsList.setAll (true);

			itemBuyButton = new GUIItem (GameObject.Find ("_GUI_items_button"));
			// The button's texture is taken from its child box rather than from the button object;
			// hit tests in update use the separate hitBox instead.
			itemBuyButton.guiTexture = itemBuyButton.transform.Find ("_GUI_items_button_box").guiTexture;
			itemBuyButton.setAll (false);



			//light
			GameObject.Find("_GUI_items_spotLight").guiTexture.enabled = true;

			//item slots
			itemSlots = new List<GUIItem> ();
			// The template slot is cloned 31 times and then deactivated, so at most 31 slots exist
			// for initMenu to fill; armor, with 22 entries, is the largest equipment list.
			Transform t = GameObject.Find ("_GUI_items_slot_").transform;
			for (int i = 0; i < 31; i++) {
				Transform trans = (Object.Instantiate (t.gameObject) as GameObject).transform;
				trans.parent = t.parent;
				trans.localPosition = t.localPosition;
				trans.name += i.ToString ();

				Vector3 v = t.transform.localPosition;
				// Slots sit 0.15 apart in local x (slot 3 at 0.45), the same step that
				// getItemInxByX and autoSlideBar use to turn the list's x offset into an index.
				v.x = (float)i*0.15f;
				trans.transform.localPosition = v;

				itemSlots.Add(new GUIItem(trans.gameObject));
				itemSlots [itemSlots.Count - 1].setAll (true);
			}
			t.gameObject.SetActive(false);

			itemUnlockCount = new GUIItem (GameObject.Find ("_GUI_items_unlockCount"));

			itemCloseButton = new GUIItem (GameObject.Find ("_GUI_items_X"));
			itemCloseButton.set (true);

			itemName = new GUIItem (GameObject.Find ("_GUI_items_name"));
			itemName.setAll (true);

			itemDesc = new GUIItem (GameObject.Find ("_GUI_items_desc"));
			itemDesc.setAll (true);

			// The whole panel stays hidden until update's init state activates it.
			itemsRoot.go.SetActive (false);
		}

		//data
		{
			//item containers
			items_wands = new List<itemIcon> ();
			items_shoes = new List<itemIcon> ();
			items_armor = new List<itemIcon> ();
			items_collectables = new List<itemIcon> ();

			//item costs
			int wandHigh1 = 150;
			int wandHigh2 = 250;
			int wandHigh3 = 500;
			int wandHigh4 = 1000;

			/*-----------------------------------------------------------------------------------*/

			//wands
			{
				// The first entry of each equipment list is the free default item at cost 0. The
				// getItemInx fallbacks return index 0 and equip that default, so it must stay
				// first.
				items_wands.Add (new itemIcon ("Small Torch of a Peasant Boy",
					"Illuminates your path ahead",
					"torch",
					0,
					wandType.wand_torch,
					new string[]{"torch"}));

				// The last argument names the item's meshes. setCharWand reads meshList[0] with no
				// null check, so, unlike the default shoes and armor, every wand passes a name
				// array.
				items_wands.Add (new itemIcon ("Ruling Staff of the Sorcerer",
					"Lowers nearby gates",
					"staff",
					wandHigh1,
					wandType.wand_staff,
					new string[]{"staff"}));

				items_wands.Add (new itemIcon ("Wooden Dowel of the Kingdom's Carpenter",
					"Slows moving blocks",
					"dowel",
					wandHigh1,
					wandType.wand_dowel,
					new string[]{"dowel"}));

				items_wands.Add (new itemIcon ("Kinetic Rod of the Psychonaut",
					"Opens nearby chests",
					"rod",
					wandHigh1,
					wandType.wand_rod,
					new string[]{"rod"}));

				items_wands.Add (new itemIcon ("Fear Beacon of the Bog Baron",
					"Slows nearby spiders",
					"beacon",
					wandHigh2,
					wandType.wand_beacon,
					new string[]{"beacon"}));

				items_wands.Add (new itemIcon ("Rotten Femur of the Skeleton King",
					"Slows arrows",
					"femur",
					wandHigh2,
					wandType.wand_femur,
					new string[]{"femur"}));
	
				items_wands.Add (new itemIcon ("Twisted Scepter of the Automaton",
					"Slows ground saws",
					"scepter",
					wandHigh3,
					wandType.wand_scepter,
					new string[]{"scepter"}));
	
				items_wands.Add (new itemIcon ("Revealing Wand of the Blind Emperor",
					"Exposes loose blocks",
					"wand",
					wandHigh3,
					wandType.wand_wand,
					new string[]{"wand"}));
	
				items_wands.Add (new itemIcon ("Crooked Cane of the Old Seer",
					"Slows nearby spikes",
					"cane",
					wandHigh3,
					wandType.wand_cane,
					new string[]{"cane"}));
	
				items_wands.Add (new itemIcon ("Antenna of the Termite Princess",
					"Restores fallen blocks",
					"antenna",
					wandHigh3,
					wandType.wand_antenna,
					new string[]{"antenna"}));
	
				items_wands.Add (new itemIcon ("Survival Stake of the Vampire Hunter",
					"Activates nearby revive blocks",
					"stake",
					wandHigh3,
					wandType.wand_stake,
					new string[]{"stake"}));

				//load the wand particles
				foreach (itemIcon w in items_wands) {
					w.getParticles ();
				}
			}

			/*-----------------------------------------------------------------------------------*/

			//shoes
			{
				// A null mesh-name array marks the bare default: setCharShoes and setCharArmor
				// switch the renderers off when meshList is null.
				items_shoes.Add (new itemIcon ("Simple Shoes of a Peasant Boy",
					"Keeps your feet warm",
					"shoe",
					0,
					shoeType.shoes_shoe,
					null));

				items_shoes.Add (new itemIcon ("Stone Heels of the Old Witch",
					"Gates under foot will remain lowered",
					"heel",
					wandHigh1,
					shoeType.shoes_heels,
					new string[]{"heel"}));

				items_shoes.Add (new itemIcon ("Crampons of the Immortal Lumberjack",
					"Floating logs under foot will slow down",
					"crampon",
					wandHigh1,
					shoeType.shoes_crampons,
					new string[]{"crampon"}));

				items_shoes.Add (new itemIcon ("Magma Mukluks of the Stone Eskimo",
					"Allows you to walk on lava",
					"mukluk",
					wandHigh2,
					shoeType.shoes_mukluk,
					new string[]{"mukluk"}));

				items_shoes.Add (new itemIcon ("Enchanted Sandals of the Alchemist",
					"Loosened blocks take longer to fall",
					"sandal",
					wandHigh2,
					shoeType.shoes_sandals,
					new string[]{"sandal"}));

				items_shoes.Add (new itemIcon ("Slippery Soles of the Slime Goblin",
					"Spider webs won't slow you down",
					"sole",
					wandHigh3,
					shoeType.shoes_soles,
					new string[]{"sole"}));

				items_shoes.Add (new itemIcon ("Holy Hightops of the Stylish Savior",
					"Allows you to walk on water",
					"hightop",
					wandHigh3,
					shoeType.shoes_hightops,
					new string[]{"hightop"}));

				items_shoes.Add (new itemIcon ("Iron Sabatons of the Royal Knight",
					"Spikes under foot will remain lowered",
					"sabaton",
					wandHigh3,
					shoeType.shoes_sabatons,
					new string[]{"sabaton"}));

				items_shoes.Add (new itemIcon ("Nimble Boots of the Oracle's Servant",
					"Allows you to jump over small holes",
					"boot",
					wandHigh4,
					shoeType.shoes_boots,
					new string[]{"boot"}));

				items_shoes.Add (new itemIcon ("Lead Loafers of the Mystic Mafia",
					"Causes you to walk slower",
					"loafer",
					1500,
					shoeType.shoes_loafers,
					new string[]{"loafer"}));

				items_shoes.Add (new itemIcon ("Crossy Cleats of the Beatnik Porpoise",
					"Move one block at a time",
					"cleat",
					2500,
					shoeType.shoes_cleats,
					new string[]{"cleat"}));
			}

			/*-----------------------------------------------------------------------------------*/

			//armor
			{
				items_armor.Add (new itemIcon ("Tattered Smock of a Peasant Boy",
					"Keeps your body snug",
					"smock",
					0,
					armorType.armor_smock,
					null));

				// Armor arrays list the body mesh first and an optional head mesh second;
				// setCharArmor maps index 0 to the body and index 1 to the head.
				items_armor.Add (new itemIcon ("Heavy Cloak of the Hunchback",
					"Moving blocks don't push you as much",
					"cloak_armor",
					wandHigh2,
					armorType.armor_cloak,
					new string[]{"cloak_body","cloak_head"}));

				items_armor.Add (new itemIcon("Plated Armor of the Paladin",
					"Swinging axes only take half a heart",
					"plated_armor",
					wandHigh2,
					armorType.armor_plated,
					new string[]{"plated_body","plated_head"}));

				items_armor.Add (new itemIcon("Golden Chainmail of the Imperial Blacksmith",
					"Spinning saws only take half a heart",
					"chainmail_armor",
					wandHigh2,
					armorType.armor_chainmail,
					new string[]{"chainmail_body","chainmail_head"}));

				items_armor.Add (new itemIcon ("Hood of Hephaestus",
					"Fire only takes half a heart",
					"hood_armor",
					wandHigh3,
					armorType.armor_hood,
					new string[]{"hood_body","hood_head"}));
	
				items_armor.Add (new itemIcon("Rib Cage of the Skeleton King",
					"Arrows only take half a heart",
					"bone_armor",
					wandHigh3,
					armorType.armor_bone,
					new string[]{"bone_cage_body","bone_cage_head"}));
	
				items_armor.Add (new itemIcon("Obsidian Armor of the Elder Gods",
					"Slashing knives only take half a heart",
					"obsidian_armor",
					wandHigh3,
					armorType.armor_obsidian,
					new string[]{"obsidian_body","obsidian_head"}));

				// Only one mesh name is given, so setCharArmor leaves the head renderer off for
				// this item.
				items_armor.Add (new itemIcon ("Arcane Cape of the Dark Wizard",
					"Spider bites only take half a heart",
					"cape_armor",
					wandHigh3,
					armorType.armor_cape,
					new string[]{"cape_body"}));

				items_armor.Add (new itemIcon("Tin Foil Shield of the Truther",
					"Lasers only take half a heart",
					"tinfoil_armor",
					wandHigh3,
					armorType.armor_tinfoil,
					new string[]{"tinfoil_body","tinfoil_head"}));

				items_armor.Add (new itemIcon("Bat Suit",
					"Become a bat!",
					"bat_armor",
					wandHigh1,
					armorType.armor_bat,
					new string[]{"bat_body","bat_head"}));

				items_armor.Add (new itemIcon("Bear Suit",
					"Become a bear!",
					"bear_armor",
					wandHigh1,
					armorType.armor_bear,
					new string[]{"bear_body","bear_head"}));

				items_armor.Add (new itemIcon("Bunny Suit",
					"Become a bunny!",
					"bunny_armor",
					wandHigh1,
					armorType.armor_bunny,
					new string[]{"bunny_body","bunny_head"}));

				items_armor.Add (new itemIcon("Cat Suit",
					"Become a cat!",
					"cat_armor",
					wandHigh1,
					armorType.armor_cat,
					new string[]{"cat_body","cat_head"}));

				items_armor.Add (new itemIcon("Chicken Suit",
					"Become a chicken!",
					"chicken_armor",
					wandHigh1,
					armorType.armor_chicken,
					new string[]{"chicken_body","chicken_head"}));

				items_armor.Add (new itemIcon("Demon Suit",
					"Become a demon!",
					"devil_armor",
					wandHigh1,
					armorType.armor_devil,
					new string[]{"devil_body","devil_head"}));

				items_armor.Add (new itemIcon("Dog Suit",
					"Become a dog!",
					"dog_armor",
					wandHigh1,
					armorType.armor_dog,
					new string[]{"dog_body","dog_head"}));

				items_armor.Add (new itemIcon("Fish Suit",
					"Become a fish!",
					"fish_armor",
					wandHigh1,
					armorType.armor_fish,
					new string[]{"fish_body","fish_head"}));

				items_armor.Add (new itemIcon("Lobster Suit",
					"Become a lobster!",
					"lobster_armor",
					wandHigh1,
					armorType.armor_lobster,
					new string[]{"lobster_body","lobster_head"}));

				items_armor.Add (new itemIcon("Pig Suit",
					"Become a pig!",
					"pig_armor",
					wandHigh1,
					armorType.armor_pig,
					new string[]{"pig_body","pig_head"}));

				items_armor.Add (new itemIcon("Robot Suit",
					"Become a robot!",
					"robot_armor",
					wandHigh1,
					armorType.armor_robot,
					new string[]{"robot_body","robot_head"}));

				items_armor.Add (new itemIcon("Space Suit",
					"Become a spaceman!",
					"space_armor",
					wandHigh1,
					armorType.armor_space,
					new string[]{"space_body","space_head"}));

				items_armor.Add (new itemIcon("Spider Suit",
					"Become a spider!",
					"spider_armor",
					wandHigh1,
					armorType.armor_spider,
					new string[]{"spider_body","spider_head"}));
			}

			/*-----------------------------------------------------------------------------------*/

			setCharClothing ();
		}

		//clear old data!
		lastCollectable = collectableType.none;
		lastArmor = armorType.none;
		lastShoe = shoeType.none;
		lastWand = wandType.none;

		// The prefab instance is destroyed only after every Find call above has run.
		Object.Destroy (p);
	}
	/// <summary>
	/// Builds the collectables in quest order. The nine quest rewards are created in a temporary
	/// list and copied into items_collectables in the order questMenu.questArr names them, and five
	/// extras are then appended. It needs the empty list from setup and a filled quest list, and it
	/// appends without clearing the list first.
	/// </summary>
	public static void initCollectables(){
		List<itemIcon> temp = new List<itemIcon>();
		temp.Add (
			new itemIcon ("Blade of the Great Knight",
				"An ancient relic the Old War",
				"blade",
				collectableType.blade,
				null));

		temp.Add (
			new itemIcon ("Axe of the Minotaur",
				"The legendary weapon of a mythical beast",
				"axe",
				collectableType.axe,
				null));

		temp.Add (
			new itemIcon ("Venomous Fang",
				"A spider fang brimming with a deadly cocktail",
				"fang",
				collectableType.fang,
				null));

		temp.Add (
			new itemIcon ("Charred Obelisk",
				"A sacred pillar the Order of the Flame",
				"stone",
				collectableType.stone,
				null));

		temp.Add (
			new itemIcon ("Corrupt Mechanism",
				"An archaic part of a cursed machine",
				"mechanism",
				collectableType.mechanism,
				null));

		temp.Add (
			new itemIcon ("Angel Feather",
				"A mystical plume from an angel's wing",
				"feather",
				collectableType.feather,
				null));

		temp.Add (
			new itemIcon ("Diviner's Sage",
				"A rare herb grown by the Oracle of Ozar",
				"sage",
				collectableType.sage,
				null));

		temp.Add (
			new itemIcon ("Bow of the Undead",
				"A trusted weapon of the skeleton armies",
				"bow",
				collectableType.bow,
				null));

		temp.Add (
			new itemIcon ("The Zenith Sphere",
				"A gateway to the Realm of Chaos",
				"sphere",
				collectableType.sphere,
				null));

		//loop the quest list and auto find the correct collectable
		for (int i = 0; i < questMenu.questArr.Count; i++) {
			// Quests with no reward are skipped. A reward shared by two quests adds the same
			// itemIcon twice, and a reward with no match only logs an error, so the list follows
			// the quest list rather than the temporary one.
			if (questMenu.questArr [i].reward != collectableType.none) {
				bool rewardFound = false;
				for (int b = 0; b < temp.Count; b++) {
					if (temp[b].cType == questMenu.questArr [i].reward) {
						rewardFound = true;
						items_collectables.Add (temp[b]);
						break;
					}
				}
				if (!rewardFound) {
					Debug.Log ("ERROR: cannot match collectable to quest!: "+questMenu.questArr [i].reward.ToString());
				}
			}
		}

		// These extras always follow the quest rewards, whatever the quests are.
		items_collectables.Add (
			new itemIcon ("???Shrunken head of Mellemex the Dev",
				"Lightly salted",
				"shrunkenHead",
				collectableType.shrunkenHead,
				null));

		items_collectables.Add (
			new itemIcon ("???Inspirational Chicken",
				"Enjoys long walks aross the road",
				"chicken",
				collectableType.chicken,
				null));

		items_collectables.Add (
			new itemIcon ("???Science-Based, 100% Dragon MMO",
				"The only copy in existence",
				"mmo",
				collectableType.mmo,
				null));

		items_collectables.Add (
			new itemIcon ("???Shiny Bitcoin",
				"(internet not included)",
				"bitcoin",
				collectableType.bitcoin,
				null));

		items_collectables.Add (
			new itemIcon ("???Gnome Child",
				"Browses dank memes",
				"dank",
				collectableType.dank,
				null));
	}
	public static void closeMenu(){
		// Only an open menu moves to close; update then slides the panel away and ends in none.
		if (state == menuState.open) {
			state = menuState.close;
		}
	}
	/// <summary>
	/// Re-applies the saved shoes, armor and wand; each setter also writes its value back to the
	/// save data.
	/// </summary>
	public static void setCharClothing(){
		setCharShoes (saveData.data.shoes.getShoeType ());
		setCharArmor (saveData.data.armor.getArmorType ());
		setCharWand (saveData.data.wand.getWandType());
	}
	/// <summary>
	/// Equips one item through whichever of its type fields is not none, checking shoes first, then
	/// armor, then wand.
	/// </summary>
	public static void setCharClothing(itemIcon i){
		if (i.sType != shoeType.none) {
			setCharShoes (i.sType);
		} else if (i.aType != armorType.none) {
			//suit check
			if (saveData.data.armor.getArmorType () != i.aType) {
				player.setSuit ();
			}
			setCharArmor (i.aType);
		} else if (i.wType != wandType.none) {
			setCharWand (i.wType);
		}
	}

	/// <summary>
	/// Linear search by type. If the type is not in the list, the torch is equipped and saved and 0
	/// is returned, so callers always get a valid index; that fallback calls back into this method
	/// and finds the torch at index 0.
	/// </summary>
	public static int getItemInx(wandType t){
		for (int i = 0; i < items_wands.Count; i++) {
			if (items_wands [i].wType == t) {
				return i;
			}
		}
		setCharWand (wandType.wand_torch);
		return 0;
	}
	/// <summary>
	/// Same search as the wand overload, falling back to equipping the default shoe and returning
	/// 0.
	/// </summary>
	public static int getItemInx(shoeType t){
		for (int i = 0; i < items_shoes.Count; i++) {
			if (items_shoes [i].sType == t) {
				return i;
			}
		}
		setCharShoes (shoeType.shoes_shoe);
		return 0;
	}
	/// <summary>
	/// Same search again, falling back to the smock and returning 0.
	/// </summary>
	public static int getItemInx(armorType t){
		for (int i = 0; i < items_armor.Count; i++) {
			if (items_armor [i].aType == t) {
				return i;
			}
		}
		setCharArmor (armorType.armor_smock);
		return 0;
	}
	/// <summary>
	/// There is no default collectable, so a type that is not listed yields -1 rather than a usable
	/// index.
	/// </summary>
	public static int getItemInx(collectableType t){
		for (int i = 0; i < items_collectables.Count; i++) {
			if (items_collectables [i].cType == t) {
				return i;
			}
		}
		return -1;
	}
	public static void setCharShoes(shoeType t){
		// Both renderers are switched off first, so an item with no meshes leaves bare feet;
		// otherwise both feet share meshList[0].
		int inx = getItemInx (t);

		//disable mesh
		player.leftShoeGA.MR.enabled = false;
		player.rightShoeGA.MR.enabled = false;

		if (items_shoes [inx].meshList != null) {
			player.leftShoeGA.MR.enabled = true;
			player.rightShoeGA.MR.enabled = true;
			player.leftShoeGA.MF.sharedMesh = items_shoes [inx].meshList [0];
			player.rightShoeGA.MF.sharedMesh = items_shoes [inx].meshList [0];
		}

		saveData.data.setShoes (t);
	}
	public static void setCharWand(wandType t){
		int inx = getItemInx(t);

		//enable the torch part - we need it
		player.torchGA.MR.enabled = true;

		player.torchGA.MF.sharedMesh = items_wands [inx].meshList [0];

		// setWand must come before resetWandParticles, because that method reads the equipped wand
		// back from the save data to decide which flame to light.
		saveData.data.setWand (t);
		resetWandParticles ();
	}
	public static void setCharArmor(armorType t){
		// The body takes meshList[0] and the head takes meshList[1] when there is one; a null list
		// hides both, and a one-entry list hides the head.
		int inx = getItemInx(t);

		//disable mesh
		player.bodyGA.MR.enabled = false;
		player.headGA.MR.enabled = false;

		if (items_armor [inx].meshList != null) {
			player.bodyGA.MR.enabled = true;
			player.bodyGA.MF.sharedMesh = items_armor [inx].meshList [0];

			if (items_armor [inx].meshList.Length > 1) {
				player.headGA.MR.enabled = true;
				player.headGA.MF.sharedMesh = items_armor [inx].meshList [1];
			}
		}

		saveData.data.setArmor (t);
	}

	/// <summary>
	/// Loads one category into the slots by name ("wands", "shoes", "armor" or "collectables"). An
	/// unknown name blanks every slot but leaves itemArr and mType unchanged. Only a closed or idle
	/// menu is moved to init, so calling this while the menu is open just swaps the slot contents.
	/// </summary>
	public static void initMenu(string goName){
		// Reset on every call, so the first collectable viewed after this call gets the full info
		// message.
		hasSeenCollectableInfo = false;

		//disable money
		settingsMenu.itemCurrency.set (false);

		//init everything as off
		for (int i = 0; i < itemSlots.Count; i++) {
			itemSlots [i].setAll (false);
			itemSlots [i].guiText.text = string.Empty;
			itemSlots [i].transform.localScale = itemSlots [i].origScale;
		}

		//setup item arrays
		if (goName == "wands") {
			mType = menuType.wands;
			itemArr = items_wands;
			for (int i = 0; i < items_wands.Count; i++) {
				itemSlots [i].set (true);
				itemSlots [i].guiTexture.texture = items_wands[i].tex;
			}

		} else if (goName == "shoes") {
			mType = menuType.shoes;
			itemArr = items_shoes;
			for (int i = 0; i < items_shoes.Count; i++) {
				itemSlots [i].set (true);
				itemSlots [i].guiTexture.texture = items_shoes[i].tex;
			}
		} else if (goName == "armor") {
			itemArr = items_armor;
			mType = menuType.armor;
			for (int i = 0; i < items_armor.Count; i++) {
				itemSlots [i].set (true);
				itemSlots [i].guiTexture.texture = items_armor[i].tex;
			}
		} else if (goName == "collectables") {
			itemArr = items_collectables;
			mType = menuType.collectables;
			for (int i = 0; i < items_collectables.Count; i++) {
				itemSlots [i].set (true);
				itemSlots [i].guiTexture.texture = items_collectables[i].tex;
			}
		}
		if (state == menuState.close || state == menuState.none) {
			state = menuState.init;
		}
	}

	/// <summary>
	/// Refreshes the details panel for the item at inx and tints every slot: the selected slot
	/// brighter if unlocked, other unlocked slots grey, and locked slots dark. Viewing an unlocked
	/// item equips and saves it, while viewing a locked one shows the buy button with its cost. An
	/// inx outside itemArr selects nothing, so the name, description and button stay hidden.
	/// </summary>
	public static void updateItems(int inx){
		//disable stuff we will need to update
		itemName.set(false);
		itemDesc.set(false);
		itemBuyButton.setAll (false);

		//////////////////////////////////

		for (int i = 0; i < itemArr.Count; i++) {
			if (i == inx) {
				itemName.set(true);
				itemDesc.set(true);
				itemDesc.guiText.text = itemArr [i].desc;

				//show the item name if we've found the item - hide stuff we haven't found
				if(itemArr [i].hideNameTilFound && !itemArr [i].isUnlocked()){
					itemName.guiText.text = "? ? ?";

				}else if (itemArr == items_armor) {
					// The ToView fields are bit masks of item types not yet seen. A set bit adds
					// the purple "New: " prefix once, then the bit is cleared with &= ~type and
					// saved, so the tag shows only on the first view. The default smock never gets
					// the tag, but its bit is cleared all the same.
					if((saveData.data.armorToView & itemArr [inx].aType) > 0){
						if (itemArr [inx].aType != armorType.armor_smock) {
							itemName.guiText.text = color.hexPurple + "New: " +color.hexEnd+ itemArr [i].name;
						} else {
							itemName.guiText.text = itemArr [i].name;
						}

						saveData.data.armorToView &= ~itemArr [inx].aType;
						saveData.save();
					} else {
						itemName.guiText.text = itemArr [i].name;
					}
				} else if (itemArr == items_shoes) {
					// Same one-time New tag for shoes, with the default shoe exempt.
					if((saveData.data.shoesToView & itemArr [inx].sType) > 0){
						if (itemArr [inx].sType != shoeType.shoes_shoe) {
							itemName.guiText.text = color.hexPurple + "New: " +color.hexEnd+ itemArr [i].name;
						} else {
							itemName.guiText.text = itemArr [i].name;
						}
						saveData.data.shoesToView &= ~itemArr [inx].sType;
						saveData.save();
					}else{
						itemName.guiText.text = itemArr [i].name;
					}

				} else if (itemArr == items_wands) {
					if ((saveData.data.wandToView & itemArr [inx].wType) > 0) {
						if (itemArr [inx].wType != wandType.wand_torch) {
							itemName.guiText.text = color.hexPurple + "New: " +color.hexEnd+ itemArr [i].name;
						} else {
							itemName.guiText.text = itemArr [i].name;
						}
						saveData.data.wandToView &= ~itemArr [inx].wType;
						saveData.save ();
					} else {
						itemName.guiText.text = itemArr [i].name;
					}
				} else if (itemArr == items_collectables) {
					// Collectables have no default item, so none is exempt from the tag.
					if ((saveData.data.collectableToView & itemArr [inx].cType) > 0) {
						itemName.guiText.text = color.hexPurple + "New: " +color.hexEnd+ itemArr [i].name;
						saveData.data.collectableToView &= ~itemArr [inx].cType;
						saveData.save ();
					} else {
						itemName.guiText.text = itemArr [i].name;
					}
				}

				if (itemArr [i].isUnlocked ()) {
					itemName.guiText.color = color.rgb (130, 255, 115);
					itemSlots [i].guiTexture.color = Color.white * 0.5f;

					itemDesc.guiText.color = color.rgb (150, 210, 255);

					// Scrolling onto an unlocked item equips it at once and writes it to the save
					// data; there is no separate equip step.
					setCharClothing(itemArr[inx]);

					//wizard item comments
					if (itemArr == items_collectables) {
						// The first collectable viewed since initMenu shows the collectable info
						// message, and later ones show the heart info message.
						if (!hasSeenCollectableInfo) {
							wizardMessages.newMessage (messageType.collectable_info, messageType.none, moodType.info, messageCloseType.rotate, false, false);
							hasSeenCollectableInfo = true;
						} else {
							wizardMessages.newMessage (messageType.heart_info, messageType.none, moodType.info, messageCloseType.rotate, true, false);
						}
					} else if (i > 0) {
						wizardMessages.newMessage (messageType.item_equip, messageType.none, moodType.info, messageCloseType.rotate, true, false);
					} else {
						wizardMessages.newMessage (messageType.item_info, messageType.none, moodType.info, messageCloseType.rotate, false, false);
					}
				} else {
					// Locked equipment picks its message by whether the player can afford the
					// cost; the buy_item message also carries the buyMenu follow-up.
					if (itemArr != items_collectables) {
						int cost = itemArr [inx].cost.getVal();
						if (saveData.data.playerMoney.getVal () < cost) {
							wizardMessages.newMessage (messageType.buy_item, messageType.buyMenu, moodType.sad, messageCloseType.rotate, true, false);
						} else {
							wizardMessages.newMessage (messageType.can_buy, messageType.none, moodType.info, messageCloseType.rotate, true, false);
						}
					} else {
						//collectable message
						if (!hasSeenCollectableInfo) {
							wizardMessages.newMessage (messageType.collectable_info, messageType.none, moodType.info, messageCloseType.rotate, false, false);
							hasSeenCollectableInfo = true;
						} else {
							wizardMessages.newMessage (messageType.heart_info, messageType.none, moodType.info, messageCloseType.rotate, false, false);
						}
					}


					//write the name in red
					itemName.guiText.text += " º";
					itemName.guiText.color = color.rgb (245, 60, 60);

					//write the desc in red
					itemDesc.guiText.color = color.rgb (245, 60, 60);

					//disable the image and re-enable the text
					itemSlots [i].guiTexture.color = color.rgb (20,30,40,100);

					//handle show/update the button
					//write the desc
					if (itemArr == items_collectables) {
						itemDesc.guiText.text = "This artifact is still missing";
					} else {
						itemBuyButton.set (true);
						itemBuyButton.guiTexture.enabled = true;

						//write the cost + red / green
						int cost = itemArr [inx].cost.getVal();
						itemBuyButton.guiText.text = "±" + cost.ToString ();
						if (saveData.data.playerMoney.getVal () >= cost) {
							itemBuyButton.guiTexture.color = color.rgb (150, 120, 90);
							itemBuyButton.guiText.color = color.rgb (255, 210, 55);
						} else {
							itemBuyButton.guiTexture.color = color.rgb (95, 15, 15);
							itemBuyButton.guiText.color = color.rgb (255, 70, 70);
						}
					}

					// This last tint replaces the one set earlier in this branch, so a selected
					// locked slot ends the same dark shade as the other locked slots.
					itemSlots [i].guiTexture.color = color.rgb (0,0,0,100);
				}
			} else if (itemArr [i].isUnlocked ()) {
				// Slots that are not selected only get a tint: grey if unlocked, dark if locked.
				itemSlots [i].guiTexture.color = color.rgb (70, 70, 70, 70);
			} else {
				itemSlots [i].guiTexture.color = color.rgb (0,0,0,100);
			}
		}
	}

	/// <summary>
	/// Items are 0.15 apart and the list moves left as you advance. Adding half a step (0.075)
	/// before the truncating cast rounds to the nearest item: x = -0.38 gives (0.38 + 0.075) / 0.15
	/// ≈ 3.03, so index 3, and x = -0.31 gives ≈ 2.57, so index 2. Right of 0.075 the quotient
	/// turns negative, but truncation toward zero keeps 0 until x reaches 0.225; x = 0.3 gives -1.
	/// </summary>
	public static int getItemInxByX(){
		return (int)((-itemsList.transform.localPosition.x + 0.075f) / 0.15f);
	}

	/// <summary>
	/// Per-frame handler for the list. It finds the centred item and collapses the details whenever
	/// the item changes or the panel is opening, then grows them back. On a new item it plays a
	/// sound, calls updateItems and remembers the item for its category. A call within 0.016 s of
	/// the last run returns at once.
	/// </summary>
	public static void setItem(){
		//dumb hack: prevent double updates while scrolling
		if (Time.time - lastMenuTime < 0.016f) {
			return;
		}
		lastMenuTime = Time.time;

		//closer to 1 = faster
		float scrollSpeed = 10f;

		//find the current item
		int inx = getItemInxByX ();

		// While the item keeps changing, the details stay at zero scale and only grow back once
		// the list rests on one item; during the opening substate the slots collapse too.
		if (inx != lastItem || subState == menuState.open) {
			itemName.transform.localScale = Vector3.zero;
			itemDesc.transform.localScale = Vector3.zero;
			itemBuyButton.transform.localScale = Vector3.zero;

			if (subState == menuState.open) {
				for (int i = 0; i < itemSlots.Count; i++) {
					itemSlots [i].transform.localScale = Vector3.zero;
				}
			}

		} else {
			for (int i = 0; i < itemSlots.Count; i++) {
				itemSlots[i].transform.localScale = Vector3.Lerp(itemSlots[i].transform.localScale, itemSlots[i].origScale, Time.deltaTime * scrollSpeed);
			}
		}

		//reset scrolling variables
		if (inx >= 0 && inx < itemArr.Count && subState != menuState.open) {
			itemName.transform.localScale = Vector3.Lerp (itemName.transform.localScale, itemName.origScale, Time.deltaTime * scrollSpeed);
			itemDesc.transform.localScale = Vector3.Lerp (itemDesc.transform.localScale, itemDesc.origScale, Time.deltaTime * scrollSpeed);

			// A bounceInx inside GUIItem.bounceVals means a bounce is under way (buyItem starts
			// one at 0), so the bounce plays instead of the plain scale-up.
			if (itemBuyButton.bounceInx >= 0 && itemBuyButton.bounceInx < GUIItem.bounceVals.Length) {
				itemBuyButton.bounce ();
			} else {
				itemBuyButton.transform.localScale = Vector3.Lerp (itemBuyButton.transform.localScale, itemBuyButton.origScale, Time.deltaTime * scrollSpeed);
			}

			// lastItem still holds the previous run's index here, so setting it to -1 elsewhere
			// forces this branch on the next run.
			if (lastItem != inx) {

				if (itemArr [inx].isUnlocked ()) {
					sound.itemUnlocked ();
				} else {
					sound.itemLocked ();
				}
				updateItems (inx);
				//reset the terrain so the arrows update
				tiles.skipZero = true;

				questMenu.setQuest (questMenu.getItemInx(questMenu.currentQuest().t));

				//assign the last item
				if (itemArr == items_collectables) {
					lastCollectable = itemArr [inx].cType;
				} else if (itemArr == items_armor) {
					lastArmor = itemArr [inx].aType;
				} else if (itemArr == items_wands) {
					lastWand = itemArr [inx].wType;
				} else if (itemArr == items_shoes) {
					lastShoe = itemArr [inx].sType;
				}
			}
		}

		//last
		lastItem = inx;
	}
	/// <summary>
	/// Coasts the list after release. Velocity is clamped to ±0.0225 and multiplied by 0.99 each
	/// frame, and once its size drops below 0.0025 x eases toward the nearest item at -index ×
	/// 0.15. For example, a velocity of 0.01 falls below 0.0025 after 138 frames of friction alone,
	/// since 0.99^138 ≈ 0.25.
	/// </summary>
	public static void autoSlideBar(){
		float menuMaxSpeed = 0.0225f;

		//limit speed
		itemMenu.menuBarVel = Mathf.Max(-menuMaxSpeed,Mathf.Min(itemMenu.menuBarVel,menuMaxSpeed));

		//friction
		itemMenu.menuBarVel *= 0.99f;

		//find nearest item
		int inx = (int)((-itemsList.transform.localPosition.x + 0.075f) / 0.15f);
		// Unlike getItemInxByX, this index is clamped to 0..Count-1, so the snap target is always
		// a real item even when the list is overscrolled.
		inx = Mathf.Max (0, Mathf.Min(itemArr.Count - 1, inx));

		//snap to nearest item when stopped
		if (Mathf.Abs (itemMenu.menuBarVel) < 0.0025) {
			Vector3 v = itemsList.transform.localPosition;
			v.x = Mathf.Lerp (v.x, (float)inx * -0.15f, Time.deltaTime * 10);
			itemsList.transform.localPosition = v;
		} else {
			Vector3 v = itemsList.transform.localPosition;
			v.x += itemMenu.menuBarVel;

			//limit 1st 2nd and last item geting stuck
			if (v.x > 0) {
				menuBarVel *= 0.25f;
			} else if (v.x < -(itemArr.Count - 1) * 0.15) {
				menuBarVel *= 0.25f;
			}

			itemsList.transform.localPosition = v;
		}

		//always update
		setItem ();
	}

	/// <summary>
	/// Per-frame driver: init shows the panel and jumps to the right item, open runs the input
	/// substates, and close slides the panel away. It returns true on frames where an open-state
	/// branch has taken the input (the opening substate, button hits, dragging, holding the buy
	/// button), and false otherwise, including every init and close frame.
	/// </summary>
	public static bool update(){
		if (state == menuState.init) {
			manualClose = false;
			Vector3 v = itemsRoot.origPos;
			// The panel starts raised at local y 1.5 and eases down to its original y while open.
			v.y = 1.5f;
			itemsRoot.trans.localPosition = v;
			itemsRoot.go.SetActive (true);
			state = menuState.open;

			//show category count
			itemUnlockCount.set(true);

			//count unlocks
			int u = 0;
			int t = itemArr.Count;
			for (int i = 0; i < itemArr.Count; i++) {
				if (itemArr == items_armor) {
					if ((saveData.data.unlockedArmor.getArmorType () & itemArr [i].aType) > 0) {
						u++;
					}
				} else if (itemArr == items_wands) {
					if ((saveData.data.unlockedWands.getWandType () & itemArr [i].wType) > 0) {
						u++;
					}
				} else if (itemArr == items_shoes) {
					if ((saveData.data.unlockedShoes.getShoeType () & itemArr [i].sType) > 0) {
						u++;
					}
				} else if (itemArr == items_collectables) {
					if ((saveData.data.unlockedCollectables.getCollectableType () & itemArr [i].cType) > 0) {
						u++;
					}
				}
			}
			itemUnlockCount.guiText.text = "š "+u.ToString()+"/" + t.ToString ();

			//scroll to the current wand
			Vector3 vS = itemsList.transform.localPosition;
			if (itemArr == items_armor) {
				if (lastArmor != armorType.none) {
					updateItems (getItemInx (lastArmor));
					vS.x = -(getItemInx (lastArmor)) * 0.15f;
				} else {
					updateItems (getItemInx (saveData.data.armor.getArmorType ()));
					vS.x = -(getItemInx (saveData.data.armor.getArmorType ())) * 0.15f;
				}
			} else if (itemArr == items_wands) {
				if (lastWand != wandType.none) {
					updateItems (getItemInx (lastWand));
					vS.x = -(getItemInx (lastWand)) * 0.15f;
				} else {
					updateItems (getItemInx (saveData.data.wand.getWandType ()));
					vS.x = -(getItemInx (saveData.data.wand.getWandType ())) * 0.15f;
				}
			} else if (itemArr == items_shoes) {
				if (lastShoe != shoeType.none) {
					updateItems (getItemInx (lastShoe));
					vS.x = -getItemInx (lastShoe) * 0.15f;
				} else {
					updateItems (getItemInx (saveData.data.shoes.getShoeType ()));
					vS.x = -getItemInx (saveData.data.shoes.getShoeType ()) * 0.15f;
				}
			} else if (itemArr == items_collectables) {
				if (lastCollectable != collectableType.none) {
					updateItems (getItemInx (lastCollectable));
					vS.x = -getItemInx (lastCollectable) * 0.15f;
				} else {
					// With no collectable remembered, the first collectable is shown.
					updateItems (0);
					vS.x = 0;
				}
			}
			itemsList.transform.localPosition = vS;
			setItem ();
			// The opening substate keeps the details and slots collapsed in setItem until the
			// panel settles.
			subState = menuState.open;
		} else if (state == menuState.open) {

			// The close button is hidden while a purchase is in progress.
			itemCloseButton.set (!iaps.purchaseInProgress);

			Vector3 v = itemsRoot.trans.localPosition;
			v.y = itemsRoot.origPos.y;
			// Eases the panel toward its original y at a rate of 15 × deltaTime each frame.
			itemsRoot.trans.localPosition = Vector3.Lerp (itemsRoot.trans.localPosition, v, Time.deltaTime * 15);

			//always update the item slots
			setItem ();

			//allow swiping + allow buying
			if (subState == menuState.open) {
				// Velocity is zeroed while opening so the list cannot coast; input is accepted
				// only once the panel is within 0.05 of its resting y.
				menuBarVel = 0;
				lastMenuX = itemsList.transform.localPosition.x;

				if (Mathf.Abs (itemsRoot.trans.localPosition.y - itemsRoot.origPos.y) < 0.05f) {
					subState = menuState.waitForNoInput;
				}
				return true;

			} else if (subState == menuState.waitForNoInput) {
				// A release is required before the next press counts, so a touch still held from
				// an earlier action cannot trigger a button.
				if (!Input.GetMouseButton (0)) {
					subState = menuState.waitForInput;
				}
			} else if (subState == menuState.waitForInput) {
				if (Input.GetMouseButton (0)) {
					if (!iaps.purchaseInProgress) {
						//new close button
						if (itemCloseButton.guiText.enabled && itemCloseButton.hitBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
							// Pressing close only sets manualClose and hides any shown wizard
							// message; state stays open here.
							manualClose = true;
							if (wizardMessages.state == messageState.show) {
								wizardMessages.state = messageState.hide;
							}
						} else {
							//earn / purchase buttons
							if (wizardMessages.earnButtonEnabled) {
								if (wizardMessages.button1.hitBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
									// The earn and buy wizard buttons first play their bounce in
									// waitForBounce, and the ad or purchase named in nextState
									// starts only afterwards.
									subState = menuState.waitForBounce;
									nextState = menuState.waitForAd;
									wizardMessages.button1.bounceInx = 0;
									sound.play (sound.thisScript.gui_button_press);
									return true;
								}
							}
							if (wizardMessages.buyButtonEnabled) {
								if (wizardMessages.button2.hitBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
									subState = menuState.waitForBounce;
									nextState = menuState.waitForPurchase;
									wizardMessages.button2.bounceInx = 0;
									sound.play (sound.thisScript.gui_button_press);
									return true;
								}
							}

							//buy item
							if (itemBuyButton.guiTexture.enabled) {
								if (itemBuyButton.hitBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
									subState = menuState.buyItemHold;
									return true;
								}
							}

							//slide box
							if (itemsBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
								// A press anywhere on itemsBox starts a drag, and the press point
								// is stored so each frame can measure its delta.
								startPos = Input.mousePosition;
								subState = menuState.slideBar;
								return true;
							}
						}
					}
					
					// A press that hit nothing, or any press during a purchase, must be released
					// before the next press counts.
					subState = menuState.waitForNoInput;
				}
				// Coasting and snapping run on every waiting frame, including the frame of a press
				// that hit nothing.
				autoSlideBar ();
			} else if (subState == menuState.waitForBounce) {
				
				if (nextState == menuState.waitForAd) {
					// bounce() is treated as returning false once the animation ends; only then is
					// the ad or purchase started, and only once, since subState moves on.
					if (!wizardMessages.button1.bounce ()) {
						unityAds.showIncentivisedAd ();
						subState = nextState;
					}
				} else if (nextState == menuState.waitForPurchase) {
					if (!wizardMessages.button2.bounce ()) {
						iaps.initPurchase ("coins_500");
						subState = nextState;
					}
				}
			} else if (subState == menuState.waitForAd) {
				//force update
				lastItem = -1;
				lastMenuTime = -1;//-1 allows this to redo instantly if we flag outside!
				setItem ();
				updateItems (lastItem);
				subState = menuState.open;
			} else if (subState == menuState.waitForPurchase) {
				// While waiting for processIAP to report completion, the player is held in the
				// read state with purchaseLock set on every frame.
				player.purchaseLock = true;
				player.state = playerState.read;

				//reset the state
				if (iaps.processIAP ()) {
					//force update
					lastItem = -1;
					lastMenuTime = -1;//-1 allows this to redo instantly if we flag outside!
					setItem ();
					updateItems (lastItem);
					subState = menuState.open;
				}
			} else if (subState == menuState.slideBar) {

				if (!Input.GetMouseButton (0)) {
					subState = menuState.waitForInput;
					return false;
				}

				// The drag delta is measured in pixels and divided by Screen.width, so a
				// full-screen swipe moves the list 1 unit, about 6.7 items; a 10 px move on a 1000
				// px screen shifts it 0.01.
				float dX = Input.mousePosition.x - startPos.x;

				startPos = Input.mousePosition;
				
				v = itemsList.transform.localPosition;
				v.x += dX/Screen.width;
				itemsList.transform.localPosition = v;
				
				dX /= Screen.width;
				
				//closer to 0 = instant
				if(menuBarVel < 0 && dX > 0 || menuBarVel > 0 && dX < 0 || dX == 0){
					itemMenu.menuBarVel = Mathf.Lerp(itemMenu.menuBarVel, dX, Time.deltaTime * 15f);
				}else{
					itemMenu.menuBarVel = dX;
				}
				itemMenu.menuBarVel = Mathf.Max (-0.0175f, Mathf.Min (itemMenu.menuBarVel, 0.0175f));
				
				lastMenuX = dX;
			
				return true;

			} else if (subState == menuState.buyItemHold) {
				// While held, the button shrinks toward 75% of its original scale.
				itemBuyButton.transform.localScale = Vector3.Lerp (itemBuyButton.transform.localScale, itemBuyButton.origScale * 0.75f, Time.deltaTime * 25);

				if (!Input.GetMouseButton (0)) {
					if (itemBuyButton.guiTexture.enabled) {
						if (itemBuyButton.hitBox.guiTexture.GetScreenRect ().Contains (Input.mousePosition)) {
							subState = menuState.buyItem;
							return true;
						}
					}
					subState = menuState.waitForInput;
				} else {
					return true;
				}
			} else if (subState == menuState.buyItem) {
				// Starting the bounce here makes setItem play it over the next frames; the item to
				// buy is read again from the list position, not from lastItem.
				itemBuyButton.bounceInx = 0;
				int price = 10000;
				int inx = getItemInxByX ();
				// The item's cost replaces the 10000 placeholder before any use.
				price = itemArr [inx].cost.getVal();

				// Money is checked only here. If there is enough, giveMoney takes a negative
				// amount and the item type's bit is unlocked. There is no collectables branch,
				// since updateItems never shows the buy button for collectables.
				if (saveData.data.playerMoney.getVal () >= price) {

					sound.play (sound.thisScript.purchase);
					saveData.data.giveMoney (-price);

					//save unlocked
					if (itemArr == items_armor) {
						saveData.data.unlockArmor(itemArr [inx].aType);
						
						// Each purchase queues one analytics hit carrying the item type's name and
						// flushes the queue at once.
						QKanalytics.queuedHits.Add(new QKanalytic("Buy_armor",itemArr [inx].aType.ToString(),"Success",1));
						
						//force flush
						QKanalytics.processQueue(true);

					} else if (itemArr == items_wands) {
						saveData.data.unlockWand(itemArr [inx].wType);
						
						QKanalytics.queuedHits.Add(new QKanalytic("Buy_wand",itemArr [inx].wType.ToString(),"Success",1));
						
						//force flush
						QKanalytics.processQueue(true);
					} else if (itemArr == items_shoes) {
						saveData.data.unlockShoe(itemArr [inx].sType);
						
						QKanalytics.queuedHits.Add(new QKanalytic("Buy_shoe",itemArr [inx].sType.ToString(),"Success",1));
						
						//force flush
						QKanalytics.processQueue(true);
					}

					//refresh the items screen
					lastItem = -1;
					lastMenuTime = 0;
					setItem ();
					updateItems (inx);

				} else {
					wizardMessages.newMessage (messageType.buy_item, messageType.buyMenu, moodType.sad, messageCloseType.rotate, true,true);
				}

				//wait for input again
				subState = menuState.waitForNoInput;
			}
		} else if (state == menuState.close) {
			// Resetting lastItem makes the first setItem after reopening treat the item as new.
			lastItem = -1;

			// The list jumps straight back to x = 0, while the panel eases up toward y 1.5, is
			// switched off once above 1.3, and ends in none so initMenu can start it again.
			Vector3 vS = itemsList.origPosition;
			vS.x = 0;
			itemsList.transform.localPosition = vS;

			Vector3 v = itemsRoot.trans.localPosition;
			v.y = 1.5f;
			itemsRoot.trans.localPosition = Vector3.Lerp (itemsRoot.trans.localPosition, v, Time.deltaTime * 6.5f);

			//hide the label
			itemUnlockCount.set(false);
			if (itemsRoot.trans.localPosition.y > 1.3f) {
				itemsRoot.go.SetActive (false);
				state = menuState.none;
			}
		}
		return false;
	}
}
