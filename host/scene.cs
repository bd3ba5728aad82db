// Quest Keeper's start, the scene: stands in for what Unity's scene file would hold when the game starts.
// It makes only what a lookup cannot make (GameObject.Find, Transform.Find, GetComponent and Resources.Load
// of the engine stand-in give blank placeholders for the rest): the object carrying _setup with its prefabs,
// materials, textures and shaders; the behaviours the scripts find by object name; the GUI parents that the
// scripts hide, enumerate or test for hits, and the screen places of the buttons that a player taps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class scene{

	// tileGO's obstacles_01 children whose names are written in tile.cs and animatedObstacle.cs (getChild, addBlock);
	// the per-quest path, block and crack names come from questLoader at build time
	static string obstacleNames=
		"block_chest_blue_01 block_chest_blue_02 block_chest_red_01 block_chest_red_02 block_chest_gold_01 block_chest_gold_02 "+
		"block_chest_hero_01 block_chest_hero_02 block_chest_hero_03 block_chest_hero_04a "+
		"block_conveyer block_fire_01 block_fire_02 block_scroll block_skeleton_01 block_turbine_01 "+
		"details_bigTree_01 details_bigTree_02 details_bigTree_03 details_bigWeb details_bigWeb_supports details_bush_01 details_bush_02 details_bush_03 "+
		"details_chandalier details_lavaDrain details_lavaDrain_lava details_lavaFloor details_medWeb details_medWeb_supports details_pot "+
		"details_princeStatue details_princeStatue_eyes details_princeStatue_laser details_skelly1 details_skelly2 details_skelly3 details_skelly4 "+
		"details_skelly5 details_skelly6 details_skullTorch details_smallTree_01 details_smallTree_02 details_smallTree_03 details_smallTree_04 "+
		"details_torch details_twistPath details_twistTree_01 details_twistTree_02 details_twistTree_03 "+
		"obstacle_chainsaw_01 obstacle_conveyer_block1 obstacle_conveyer_block2 obstacle_conveyer_belt obstacle_deathSpin obstacle_deathSpin_blade1 "+
		"obstacle_deathSpin_chain obstacle_gate_01 obstacle_gate_button_01 obstacle_gate_button_01_gold1 obstacle_gate_button_01_gold2 "+
		"obstacle_gate_button_01_gold3 obstacle_gate_button_01_gold4 obstacle_gate_button_01_gold5 obstacle_log obstacle_quest_gate obstacle_revive "+
		"obstacle_saw_01 obstacle_settings_button obstacle_skeleton_01 obstacle_skeleton_02 obstacle_spike_01 obstacle_sword_01 obstacle_sword_holder "+
		"obstacle_turbine_01 obstacle_waterTunnel obstacle_waterTunnel_water obstacle_web_01 "+
		"path_01 path_bridge_01 path_bridge_cracked_01 path_chainsaw_01 path_gate_01 path_gate_button_01 path_laser_01 path_laser_02 path_laser_03 "+
		"path_portal_01 path_pot path_revive path_saw_01 path_settings_button path_spikes_01 path_spitter_01 path_sword_01 pit_01";

	// GUI parents and their children (first name the parent): children the scripts hide with their parent
	// (SetActive of _GUI_questInfo, _GUI_items, _GUI_death), enumerate (GUIItem's hitBox, GetChild(0)) or clone
	static string[] gui={
		"_GUI_questInfo _GUI_questInfo_text _GUI_questInfo_backdrop _GUI_questInfo_wizardHead_mouth _GUI_items_button1 _GUI_items_button2 _GUI_items_button3",
		"_GUI_items_button1 _GUI_items_button_text _GUI_items_button_box hitBox",
		"_GUI_items_button2 _GUI_items_button_text _GUI_items_button_box hitBox",
		"_GUI_items_button3 _GUI_items_button_text _GUI_items_button_box hitBox",
		"_GUI_items _GUI_items_box _GUI_items_list_parent _GUI_items_button _GUI_items_spotLight _GUI_items_unlockCount _GUI_items_X _GUI_items_name _GUI_items_desc _GUI_items_currency",
		"_GUI_items_list_parent _GUI_items_list",
		"_GUI_items_list _GUI_items_slot_",
		"_GUI_items_button _GUI_items_button_box hitBox",
		"_GUI_items_X hitBox",
		"_GUI_items_desc hitBox",
		"_GUI_death _GUI_death_goal _GUI_death_name _GUI_death_button _GUI_death_desc _GUI_death_reviveIcon",
		"_GUI_death_goal _GUI_death_goalVal",
		"_GUI_death_button _GUI_death_button_box hitBox",
		"animatedObstacle_textGO animatedObstacle_text",
	};

	// screen places: local position x, y (viewport) and scale x, y (screen fraction); a GUITexture's rect is its
	// world position and scale. resolution.updateAspect scales _GUI_questInfo by (1.5, 0.667) at 640x960, and the
	// scripts set the wizard buttons' x themselves (button1 -0.025, button2 0.16, one button 0.075)
	static Dictionary<string,float[]> places=new Dictionary<string,float[]>{
		{"_GUI_questInfo",				new float[]{0.4f, 0f, 1f, 1f}},
		{"_GUI_questInfo_text",			new float[]{0.075f, 0.3f, 1f, 1f}},
		{"_GUI_items_button1",			new float[]{-0.025f, 0.1f, 0.16f, 0.09f}},
		{"_GUI_items_button2",			new float[]{0.16f, 0.1f, 0.16f, 0.09f}},
		{"_GUI_items_button3",			new float[]{0.075f, 0.22f, 0.16f, 0.09f}},
		{"_GUI_items_X",				new float[]{0.9f, 0.9f, 0.1f, 0.06f}},
		{"_GUI_items_box",				new float[]{0.5f, 0.62f, 1f, 0.3f}},
		{"_GUI_items_list_parent",		new float[]{0.5f, 0.7f, 1f, 1f}},
		{"_GUI_items_slot_",			new float[]{0f, 0f, 0.12f, 0.08f}},
		{"_GUI_items_desc",				new float[]{0.5f, 0.53f, 0.8f, 0.06f}},
		{"_GUI_items_name",				new float[]{0.5f, 0.59f, 0.8f, 0.04f}},
		{"_GUI_items_button",			new float[]{0.5f, 0.4f, 0.3f, 0.06f}},
		{"_GUI_death_button",			new float[]{0.5f, 0.35f, 0.3f, 0.07f}},
	};

	// Resets the engine, sets the screen, the save folder and the WWW folder, and makes the scene; the game
	// starts on the first Engine.Frame() (_setup.Start).
	public static _setup build(string saveFolder,string wwwFolder){
		Engine.Reset();
		Screen.width=640;
		Screen.height=960;
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath=saveFolder;
		Application.quitRequested=false;
		WWW.root=wwwFolder;
		Engine.clipLengths["unlock"]=2.5f;	// deathChest_01's unlock clip: death.cs shows the prize past 1.95 s, before 95 % of it

		// prefabs are not in the scene: they wait under an inactive object, so Find does not see them;
		// Instantiate makes active root copies
		GameObject prefabs=new GameObject("__prefabs");
		prefabs.SetActive(false);
		Dictionary<string,GameObject> fields=new Dictionary<string,GameObject>();
		GameObject tileGO=fields["tileGO"]=child(prefabs,"tileGO");
		child(tileGO,"empty");
		GameObject obstacles=child(tileGO,"obstacles_01");
		GameObject questItems=fields["questItemsGO"]=child(prefabs,"questItemsGO");
		List<string> obstacleList=new List<string>(obstacleNames.Split(' '));
		List<string> itemList=new List<string>{"reward50","reward100","reward150"};
		questMenu.questArr=new List<questIcon>();
		questLoader.setup();
		foreach(questIcon q in questMenu.questArr){
			obstacleList.AddRange(q.pathStrings);
			obstacleList.AddRange(q.pathPatternStrings);
			obstacleList.AddRange(q.blockStrings);
			obstacleList.AddRange(q.cracksStrings);
			itemList.Add(q.scrollName);
		}
		foreach(string n in obstacleNames.Split(' ')){
			if(n.StartsWith("block_chest_")) obstacleList.Add(n+"_lid");
		}
		itemList.AddRange(Enum.GetNames(typeof(collectableType)));
		foreach(string n in Enum.GetNames(typeof(armorType))){
			if(n.StartsWith("armor_")) itemList.Add(n.Substring(6)+"_armor");
		}
		foreach(string n in new HashSet<string>(obstacleList)) child(obstacles,n);
		foreach(string n in itemList) child(questItems,n);
		foreach(string n in new string[]{"mainCharGO","wizardCharGO","arrowGO","tutorialGO","items"}){
			fields[n]=child(prefabs,n);
		}
		GameObject creepsGO=fields["creepsGO"]=child(prefabs,"creepsGO");
		child(creepsGO,"creep_01");

		// the behaviours the scripts find by object name
		make<coroutines>("__coroutines");
		fill(make<sound>("__sound"),fields);
		GameObject monetize=make<iaps>("___Monetize").gameObject;
		monetize.AddComponent<admobListener>();
		monetize.AddComponent<chartboostListener>();
		make<Analytics>("___Analytics");
		make<SmartIAPListener>("SmartIAPListener");
		make<SmartIAPAgent>("SmartIAPAgent");
		make<GoogleIABListener>("GoogleIABListener").gameObject.SetActive(false);

		// the GUI that lookups cannot arrange
		Dictionary<string,GameObject> made=new Dictionary<string,GameObject>();
		foreach(string line in gui){
			string[] names=line.Split(' ');
			GameObject parent;
			if(!made.TryGetValue(names[0],out parent)) parent=made[names[0]]=new GameObject(names[0]);
			for(int i=1;i<names.Length;i++) made[names[i]]=child(parent,names[i]);
		}
		foreach(KeyValuePair<string,float[]> p in places){
			made[p.Key].transform.localPosition=new Vector3(p.Value[0],p.Value[1],0f);
			made[p.Key].transform.localScale=new Vector3(p.Value[2],p.Value[3],1f);
		}

		return fill(make<_setup>("_setup"),fields);
	}

	// The repository's stubs/www, looked for above the program's folder and the current folder.
	public static string defaultWww(){
		foreach(string start in new string[]{AppContext.BaseDirectory,Directory.GetCurrentDirectory()}){
			for(DirectoryInfo d=new DirectoryInfo(start);d!=null;d=d.Parent){
				string www=Path.Combine(d.FullName,"stubs","www");
				if(Directory.Exists(www)) return www;
			}
		}
		return null;
	}

	static GameObject child(GameObject parent,string name){
		GameObject go=new GameObject(name);
		go.transform.parent=parent.transform;
		return go;
	}

	static T make<T>(string name) where T:Component{
		return new GameObject(name).AddComponent<T>();
	}

	// public fields as the scene's inspector would set them: prefabs by field name, blank assets, two blank clips a list
	// (creep.cs plays spider_bites[0] for the last bite and one of [1..] for the others)
	static T fill<T>(T c,Dictionary<string,GameObject> prefabs) where T:Component{
		foreach(FieldInfo f in typeof(T).GetFields(BindingFlags.Public|BindingFlags.Instance)){
			if(f.FieldType==typeof(GameObject)){
				f.SetValue(c,prefabs[f.Name]);
			}else if(typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)){
				f.SetValue(c,Resources.Load(f.Name,f.FieldType));
			}else if(f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType())){
				Array a=Array.CreateInstance(f.FieldType.GetElementType(),2);
				for(int i=0;i<a.Length;i++) a.SetValue(Resources.Load(f.Name,f.FieldType.GetElementType()),i);
				f.SetValue(c,a);
			}
		}
		return c;
	}
}
