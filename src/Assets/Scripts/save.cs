/*
 * Holds the player's persistent game state in one shared instance, the static data field. That
 * instance is written to PlayerPrefs under the key "data" as a Base64 string of its
 * BinaryFormatter bytes. setup must run first: it builds defaults, then load replaces them from
 * PlayerPrefs or falls back to a fresh instance and sets hasLoaded, and only after that does save
 * write anything. Mutators either save at once or set shouldSave, which update and checkShouldSave
 * flush later on a timer. Unlock fields are flag sets combined with bitwise OR, while settings
 * flags are toggled with XOR.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;


/// <summary>
/// BinaryFormatter needs this attribute on the class and on every field type it stores, such as
/// enumVal, intVal and questProgress.
/// </summary>
[System.Serializable]
public class saveData{
	
	public string clientID = string.Empty;
	
	//player inventory
	public enumVal unlockedShoes;
	public enumVal unlockedArmor;
	public enumVal unlockedWands;
	public enumVal unlockedCollectables;
	
	/// <summary>
	/// Equipped items each hold one value set directly, while the unlocked fields above collect
	/// flags with OR.
	/// </summary>
	public enumVal shoes;
	public enumVal armor;
	public enumVal wand;
	public enumVal settings;
	public enumVal quest;
	
	//what is being viewed in the menus
	public settingsType settingsToView;
	public armorType armorToView;
	public shoeType shoesToView;
	public wandType wandToView;
	public questType questToView;
	public collectableType collectableToView;
	
	public List<questProgress> questInfo;
	
	public intVal coins;

	public int sensitivity;//0 is default
	public int screenOrientation;//0 is portrait
	public int targetFrameRate = 60;//60 or 30
		
	public intVal bestTravelDist_endless;
	public intVal bestTravelDist_blade;
	public intVal bestTravelDist_axe;
	public intVal bestTravelDist_fang;
	public intVal bestTravelDist_stone;
	public intVal bestTravelDist_mechanism;
	public intVal bestTravelDist_feather;
	public intVal bestTravelDist_sage;
	public intVal bestTravelDist_bow;
	public intVal bestTravelDist_sphere;
	
	public intVal playerMoney;
	public intVal deathChestCountdown;
	
	/// <summary>
	/// A value above zero means ads are off, as adsAreDisabled checks.
	/// </summary>
	public intVal disableAds;
	
	public int initialSeed;
	
	public bool hasSeenTutorial;
	
	public bool GAsysInfoSent;
	
	/// <summary>
	/// Builds a new player's defaults: the first shoe, armor and wand unlocked and equipped, no
	/// collectables, 25 money, every best distance at 0, and music, sound and analytics enabled.
	/// </summary>
	public saveData(){
		unlockedShoes = new enumVal(shoeType.shoes_shoe);
		unlockedArmor = new enumVal(armorType.armor_smock);
		unlockedWands = new enumVal (wandType.wand_torch);
		unlockedCollectables = new enumVal (collectableType.none);
		
		shoes = new enumVal(shoeType.shoes_shoe);
		armor = new enumVal(armorType.armor_smock);
		wand = new enumVal(wandType.wand_torch);
		quest = new enumVal(questType.scroll_endless);
		
		questInfo = new List<questProgress>();
		// Adds one progress entry per quest type except none, in the enum's declaration order.
		foreach(questType t in (questType[])Enum.GetValues(typeof(questType))){
			if(t != questType.none){
				questInfo.Add(new questProgress(t));
			}
		}
		
		settings = new enumVal(settingsType.music | settingsType.sound | settingsType.analytics);
		sensitivity = 0;
		screenOrientation = 0;
	
		coins = new intVal(0);
		
		bestTravelDist_endless = new intVal(0);
		bestTravelDist_blade = new intVal(0);
		bestTravelDist_axe = new intVal(0);
		bestTravelDist_fang = new intVal(0);
		bestTravelDist_stone = new intVal(0);
		bestTravelDist_mechanism = new intVal(0);
		bestTravelDist_feather = new intVal(0);
		bestTravelDist_sage = new intVal(0);
		bestTravelDist_bow = new intVal(0);
		bestTravelDist_sphere = new intVal(0);
		
		playerMoney = new intVal(25);
		disableAds = new intVal(0);
		
		deathChestCountdown = new intVal(deathChestCountdownVal());
		
		initialSeed = 1000;
		
		targetFrameRate = 60;
		
		settingsToView = settingsType.noAds;
		questToView = questType.scroll_endless;
		armorToView = armorType.armor_smock;
		wandToView = wandType.wand_torch;
		shoesToView = shoeType.shoes_shoe;
		collectableToView = collectableType.none;
	}
	
	
	
	/// <summary>
	/// Set by changes that defer their write, and cleared by save.
	/// </summary>
	public static bool shouldSave = false;
	/// <summary>
	/// Only checkShouldSave advances this, so direct save calls don't push back the timed flush.
	/// </summary>
	public static float lastSaveTime = 0f;
	static string pk = "PLACEHOLDER_KEY";
	public static MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
	static UTF8Encoding ue = new UTF8Encoding();
	static StringBuilder sb = new StringBuilder();
	static byte[] bytes;
	static byte[] hashBytes;
	
	public static int deathChestCountdownVal(){
		
		return 500;
	}
		
	/// <summary>
	/// Checks both the instance and the field for null, so it can be asked before load has run.
	/// </summary>
	public static bool adsAreDisabled(){
		return data != null && data.disableAds != null && data.disableAds.getVal() > 0;
	}
	
	public static saveData data;
	
	/// <summary>
	/// Stays false until load finishes, and save does nothing while it is false, so the defaults
	/// built in setup never overwrite a stored save before it has been read.
	/// </summary>
	public static bool hasLoaded = false;

	
	/// <summary>
	/// Steps the seed by 1234, so 1000 becomes 2234, hands it to the running setup script and saves
	/// at once.
	/// </summary>
	public void increaseSeed(){
		initialSeed += 1234;
		
		_setup.thisScript.currentSeed = initialSeed;
		
		save();
	}
	
	/// <summary>
	/// Always returns an instance, filling a null field with the default countdown of 500.
	/// </summary>
	public intVal getDeathChestCountdown(){
		if(deathChestCountdown == null){//added for legacy purposes
			deathChestCountdown = new intVal(deathChestCountdownVal());
		}
		
		return deathChestCountdown;
	}
	
	/// <summary>
	/// Maps the current quest's type to its best-distance record. Any type outside the ten scrolls,
	/// such as none, yields null, so both callers below need a scroll quest to be active.
	/// </summary>
	public intVal getTravelIntVal(){
		if(questMenu.currentQuest().t == questType.scroll_endless){
			return bestTravelDist_endless;
		}else if(questMenu.currentQuest().t == questType.scroll_blade){
			return bestTravelDist_blade;
		}else if(questMenu.currentQuest().t == questType.scroll_axe){
			return bestTravelDist_axe;
		}else if(questMenu.currentQuest().t == questType.scroll_fang){
			return bestTravelDist_fang;
		}else if(questMenu.currentQuest().t == questType.scroll_stone){
			return bestTravelDist_stone;
		}else if(questMenu.currentQuest().t == questType.scroll_mechanism){
			return bestTravelDist_mechanism;
		}else if(questMenu.currentQuest().t == questType.scroll_feather){
			return bestTravelDist_feather;
		}else if(questMenu.currentQuest().t == questType.scroll_sage){
			return bestTravelDist_sage;
		}else if(questMenu.currentQuest().t == questType.scroll_bow){
			return bestTravelDist_bow;
		}else if(questMenu.currentQuest().t == questType.scroll_sphere){
			return bestTravelDist_sphere;
		}
		
		return null;
	}
	
	public int getBestTravelDistance(){		
		intVal i = getTravelIntVal();
		return i.getVal();
	}
	
	/// <summary>
	/// Works on the shared data instance rather than this one. It sets the counter that
	/// adsAreDisabled reads, ORs noAds into the settings flags, then saves.
	/// </summary>
	public void doDisableAds(){
		data.disableAds.set(1);
		data.settings.set(data.settings.getSettingsType() | settingsType.noAds);
		save();
	}
	
	/// <summary>
	/// Only marks the state dirty; the write happens on a later timed flush.
	/// </summary>
	public void setBestTravelDistance(int v){		
		intVal i = getTravelIntVal();
		i.set(v);
		shouldSave = true;
	}
	
	public void forgetTutorial(){
		hasSeenTutorial = false;
		save();
	}
	
	public void seeTutorial(){
		hasSeenTutorial = true;
		save();
	}
	
	public int getMoney(){
		return playerMoney.getVal();
	}
	
	public void giveMoney(int val){
		giveMoney(val, true);
	}
	
	/// <summary>
	/// Adds val, which may be negative, and clamps the total at zero: 25 plus -40 gives 0.
	/// </summary>
	public void giveMoney(int val, bool refreshMenu){
		playerMoney.set(Mathf.Max (0,playerMoney.getVal() + val));
		player.playerMoney.bounceInx = 0;
		if(refreshMenu){
			itemMenu.lastItem = -1;
			questMenu.lastItem = -1;
		}
		shouldSave = true;
	}
	
	public void setShoes(shoeType t){
		shoes.set(t);
		save();
	}
	
	public void setArmor(armorType t){
		armor.set(t);
		save();
	}
	
	public void setWand(wandType t){
		wand.set(t);
		save();
	}
	
	/// <summary>
	/// Unlocks add a flag with OR, so unlocking an item that is already unlocked leaves the set
	/// unchanged.
	/// </summary>
	public void unlockArmor(armorType t){
		unlockedArmor.set(unlockedArmor.getArmorType() | t);
		save();
	}
	
	public void unlockShoe(shoeType t){
		unlockedShoes.set(unlockedShoes.getShoeType() | t);
		save();
	}
	
	public void unlockWand(wandType t){
		unlockedWands.set(unlockedWands.getWandType() | t);
		save();
	}
	
	public void unlockCollectable(collectableType t){
		unlockedCollectables.set(unlockedCollectables.getCollectableType() | t);
		itemMenu.lastCollectable = t;
		save();
	}
	
	public void unlockQuest(questType t){
		questProgress.getQuest(t).unlocked.set(t);
		save();
	}
	
	public void setSettings(settingsType t){
		setSettings(t,true);
	}
	
	/// <summary>
	/// XOR flips each flag in t: with music, sound and analytics set, passing sound leaves music
	/// and analytics. Passing the same t twice restores the original value.
	/// </summary>
	public void setSettings(settingsType t, bool doSave){
		settingsType val = settings.getSettingsType();
		val ^= t;//enabled and disabled a value
	
		settings.set(val);
		// This is recomputed on every toggle, not only for the analytics flag, so the analytics
		// switch always mirrors the stored flag.
		Analytics.gua.analyticsDisabled = (data.settings.getSettingsType()&settingsType.analytics) <= 0;
		
		// Toggling low quality reapplies the quality level, then rebuilds creeps and restarts the
		// quest, in that order.
		if(t == settingsType.lowQuality){
		
			if((settings.getSettingsType()&t) > 0){
				quality.lowQuality = true;
			}else{
				quality.lowQuality = false;
			}
			
			quality.setQuality(quality.lowQuality);
			 						
			creeps.setup();
			_setup.resetQuest();
		}
		
		if(doSave){
			save ();
		}
	}
	
	/// <summary>
	/// Unlike the other setters, this neither saves nor sets shouldSave.
	/// </summary>
	public void setQuest(questType t){
		quest.set(t);

	}
	
	/// <summary>
	/// Serializes the shared data instance rather than this one, then writes and commits
	/// PlayerPrefs and clears shouldSave.
	/// </summary>
	static public void save(){
		if(hasLoaded){
			MemoryStream stream = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, data);
		
			string saveData = Convert.ToBase64String(stream.GetBuffer());
		
			PlayerPrefs.SetString("data",saveData);
			shouldSave = false;
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Order matters here. load reads the stored key, DeleteAll then clears every PlayerPrefs key,
	/// and save writes back only the "data" entry.
	/// </summary>
	static public void setup(){
		data = new saveData();
		load();
		PlayerPrefs.DeleteAll();//remove legacy saves
		save();
	}
	
	/// <summary>
	/// A missing key gives fresh defaults. An unreadable save throws in debug builds; in other
	/// builds the error is logged and the player starts over with defaults.
	/// </summary>
	static public void load(){
		if(PlayerPrefs.HasKey("data")){
			
			string saveData = PlayerPrefs.GetString("data");
		
			try{
				MemoryStream stream = new MemoryStream(Convert.FromBase64String(saveData));
				BinaryFormatter formatter = new BinaryFormatter();
				data = (global::saveData)formatter.Deserialize(stream);
			}catch(Exception e){
				if(Debug.isDebugBuild){
					throw new Exception();
				}
				
				Debug.Log(e);
				data = new saveData();
			}
		}else{
			data = new saveData();
		}
		
		// Loading is marked done before saving, so the write is not skipped and the loaded or
		// default state is re-encoded at once.
		hasLoaded = true;
		save();
	}
	
	/// <summary>
	/// Writes only when something is pending and more than 10 seconds have passed since the last
	/// timed write.
	/// </summary>
	static public void checkShouldSave(){
		if(shouldSave && Time.time - lastSaveTime > 10){
			shouldSave = false;
			save();
			lastSaveTime = Time.time;
		}
	}
	
	/// <summary>
	/// Because of the outer 30-second test, pending changes reach disk through this path at most
	/// once every 30 seconds.
	/// </summary>
	static public void update(){

		if(Time.time - lastSaveTime > 30){
			checkShouldSave();
		}
	}
}
