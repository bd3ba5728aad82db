/*
 * Plays the game's audio through Unity AudioSources found in the scene by name. There are two
 * groups: looping ambient sources, whose volume callers raise and update lets decay, and a pool of
 * 25 one-shot sources used in rotation. setup must run once before anything else, and after
 * saveData.data exists, because setMute reads the sound flag from settings. The AudioClip fields
 * are assigned on the __sound object and reached through thisScript from the static helpers. Each
 * helper picks a clip, a volume and a slightly randomized pitch and hands them to playClip, and
 * several helpers keep a last-played time to thin out rapid repeats.
 */
using UnityEngine;
using System.Collections.Generic;

public class sound : MonoBehaviour {
		
	public AudioClip bones_shake;
	public AudioClip elastic_stretch;
	public AudioClip arrow_fire;
	public AudioClip[] spider_bites;
	public AudioClip fire_extinguish;
	public AudioClip fire_ignite;
	public AudioClip fire_spitter;
	public AudioClip fire_spitter_land;
	public AudioClip sword_swing;
	public AudioClip[] turbine;
	public AudioClip[] wizard_hello;
	public AudioClip chest_open;
	public AudioClip chest_close;
	public AudioClip[] coin_drops;
	public AudioClip coin_drop_multiple;
	public AudioClip collectable_unlock;
	public AudioClip mystery_check_unlock;
	public AudioClip gate_lower;
	public AudioClip gate_raise;
	public AudioClip button_press;
	public AudioClip button_up;
	public AudioClip[] metal_shing;
	public AudioClip[] metal_retract;
	public AudioClip[] thump;
	public AudioClip[] rock_crack;
	public AudioClip[] rock_crack_reverse;
	public AudioClip[] steps_shoe;
	public AudioClip[] steps_water;
	public AudioClip[] jumps;
	public AudioClip rock_skid;
	public AudioClip[] oofs;
	public AudioClip[] pains;
	public AudioClip[] big_pains;
	public AudioClip[] dies;
	public AudioClip[] stumbles;
	public AudioClip[] water_splashes;
	public AudioClip[] lava_splashes;
	public AudioClip lava_burn;
	public AudioClip fall_scream;
	public AudioClip finger_slide;
	public AudioClip message_up;
	public AudioClip message_down;
	public AudioClip message_refresh;
	public AudioClip message_shake;
	public AudioClip message_shake_good;
	public AudioClip message_shake_bad;
	public AudioClip heartNew;
	public AudioClip wizard_no;
	
	public AudioClip restart_button_appear;
	
	public AudioClip scroll_open;
	public AudioClip quest_select;
	
	public AudioClip gui_button_press;
	
	public AudioClip newTopScore;
	
	public AudioClip item_unlocked;
	public AudioClip item_locked;
	public AudioClip purchase;
	
	public AudioClip reviveTrigger;
	
	public AudioClip teleport;
	public AudioClip teleport_win;
	
	//ambience
	public static AudioSource ambience;
	public static AudioSource fire;
	public static AudioSource cauldron;
	public static AudioSource floorCrack;
	public static AudioSource ticker;
	public static AudioSource gateTicking;
	public static AudioSource heartBeat;
	public static AudioSource spiders1;
	public static AudioSource spiders2;
	public static AudioSource spiders3;
	public static AudioSource web;
	public static AudioSource river;
	public static AudioSource conveyer;
	public static AudioSource fireLoop;
	public static AudioSource chainsaw;
	public static AudioSource buzzsaw;
	public static AudioSource buzzsaw2;
	public static AudioSource laserCharge;
	public static AudioSource laserFire;
	
	
	//sfx list
	public static List<AudioSource> sources;
	public static sound thisScript;
	
	/// <summary>
	/// Holds every ambient and pooled source, so setMute can change them all together.
	/// </summary>
	public static List<AudioSource> allSources;
	
	/// <summary>
	/// Starts true and, after the forced call at the end of setup, always matches the mute state
	/// last applied.
	/// </summary>
	public static bool muted = true;

	// Use this for initialization
	public static void setup () {
		allSources = new List<AudioSource>();

		thisScript = GameObject.Find("__sound").GetComponent<sound>();
		
		// The first sources are started at volume 0, so only their volume needs to change later.
		// Some are set to loop here, while the others keep their scene settings.
		ambience = GameObject.Find("sound_ambience").GetComponent<AudioSource>(); 
		ambience.Play();
		ambience.volume = 0;
		ambience.loop = true;
		allSources.Add(ambience);
		
		fire = GameObject.Find("sound_fire").GetComponent<AudioSource>(); 
		fire.Play();
		fire.volume = 0;
		allSources.Add(fire);
		
		cauldron = GameObject.Find("sound_cauldron").GetComponent<AudioSource>(); 
		cauldron.Play();
		cauldron.volume = 0;
		allSources.Add(cauldron);
		
		floorCrack = GameObject.Find("sound_floorCrack").GetComponent<AudioSource>(); 
		floorCrack.Play();
		floorCrack.volume = 0;
		allSources.Add(floorCrack);
		
		ticker = GameObject.Find("sound_ticker").GetComponent<AudioSource>(); 
		ticker.Play();
		ticker.loop = true;//ambient sounds loop
		ticker.volume = 0;
		allSources.Add(ticker);
		
		// From here on the sources are not started; update plays each one once a caller pushes its
		// volume above its stop threshold.
		gateTicking = GameObject.Find("sound_gateTicking").GetComponent<AudioSource>(); 
		gateTicking.loop = true;//ambient sounds loop
		gateTicking.volume = 0;
		allSources.Add(gateTicking);
		
		heartBeat = GameObject.Find("sound_heartbeat").GetComponent<AudioSource>(); 
		heartBeat.loop = true;//ambient sounds loop
		heartBeat.volume = 0;
		allSources.Add(heartBeat);
		
		spiders1 = GameObject.Find("sound_spiders1").GetComponent<AudioSource>(); 
		spiders1.loop = true;//ambient sounds loop
		spiders1.volume = 0;
		allSources.Add(spiders1);
		
		spiders2 = GameObject.Find("sound_spiders2").GetComponent<AudioSource>(); 
		spiders2.loop = true;//ambient sounds loop
		spiders2.volume = 0;
		allSources.Add(spiders2);
		
		spiders3 = GameObject.Find("sound_spiders3").GetComponent<AudioSource>(); 
		spiders3.loop = true;//ambient sounds loop
		spiders3.volume = 0;
		allSources.Add(spiders3);
		
		web = GameObject.Find("sound_web").GetComponent<AudioSource>(); 
		web.loop = true;//ambient sounds loop
		web.volume = 0;
		allSources.Add(web);
		
		river = GameObject.Find("sound_river").GetComponent<AudioSource>(); 
		river.loop = true;//ambient sounds loop
		river.volume = 0;
		allSources.Add(river);
		
		conveyer = GameObject.Find("sound_conveyer").GetComponent<AudioSource>(); 
		conveyer.loop = true;
		conveyer.volume = 0;
		allSources.Add(conveyer);
		
		fireLoop = GameObject.Find("sound_fireLoop").GetComponent<AudioSource>(); 
		fireLoop.loop = true;
		fireLoop.volume = 0;
		allSources.Add(fireLoop);
		
		chainsaw = GameObject.Find("sound_chainsaw").GetComponent<AudioSource>(); 
		chainsaw.loop = true;
		chainsaw.volume = 0;
		allSources.Add(chainsaw);
		
		buzzsaw = GameObject.Find("sound_buzzsaw").GetComponent<AudioSource>(); 
		buzzsaw.loop = true;
		buzzsaw.volume = 0;
		allSources.Add(buzzsaw);
		
		buzzsaw2 = GameObject.Find("sound_buzzsaw2").GetComponent<AudioSource>(); 
		buzzsaw2.loop = true;
		buzzsaw2.volume = 0;
		allSources.Add(buzzsaw2);
		
		// The laser sources are only registered for muting. update never touches them, so callers
		// control them fully.
		laserCharge = GameObject.Find("sound_laserCharge").GetComponent<AudioSource>(); 
		allSources.Add(laserCharge);
		
		laserFire = GameObject.Find("sound_laserFire").GetComponent<AudioSource>();
		allSources.Add(laserFire);
		
		sources = new List<AudioSource>();
		
		
		// Clones of the ambience object form the one-shot pool. loop is switched off because each
		// clone copies ambience's looping setting.
		for(int i = 0; i < 25; i++){
			sources.Add((Instantiate(ambience.gameObject) as GameObject).GetComponent<AudioSource>() );
			sources[i].transform.parent = ambience.transform.parent;
			
			sources[i].gameObject.name = "sfx_source"+i;
			
			sources[i].loop = false;
			
			allSources.Add(sources[i]);
		}
		
		// Forced, so every source gets the mute state once whatever the initial value of muted.
		setMute(true);
	}
	
	/// <summary>
	/// Mute follows the sound settings flag. The loop over all sources runs only when that flag
	/// changed since the last call or force is true, so calling this every frame costs little.
	/// </summary>
	public static void setMute(bool force){
		bool mute = (saveData.data.settings.getSettingsType()&settingsType.sound) <= 0;
		if(muted != mute || force){
			for(int i = 0; i < allSources.Count; i++){
				allSources[i].mute = mute;
			}
			
			muted = mute;
		}
	}
	
	/// <summary>
	/// Works as a round-robin pool: it takes the front source, moves it to the back and plays on
	/// it. The 26th call therefore reuses the first source and cuts it off if it is still playing.
	/// The source just used always ends up last in the list, which metalRetract and metalShing rely
	/// on.
	/// </summary>
	public static AudioSource playClip(AudioClip clip, float vol, float pitch){
		AudioSource _s = sources[0];
		sources.RemoveAt(0);
		sources.Add(_s);
		_s.volume = vol;
		_s.pitch = pitch;
		_s.clip = clip;
		_s.Play();
		return _s;
	}
	
	public static void playClip(AudioClip[] clips, float vol, float pitch){
		// Reseeds the shared UnityEngine.Random from the time since startup before picking an
		// index, which also changes the sequence every other Random user sees. clips must hold at
		// least one entry.
		Random.seed = (int)(Time.realtimeSinceStartup * 15533);
		playClip(clips[Random.Range(0,clips.Length)], vol, pitch);
	}
	
	
	/// <summary>
	/// Runs each frame. Ambience eases toward 0.1, and the other loops decay toward silence. Each
	/// loop is stopped below its threshold and restarted once a caller raises its volume again, so
	/// callers must keep setting a volume each frame to keep a loop audible.
	/// </summary>
	static public void update(){
		setMute(false);
	
		ambience.volume = Mathf.Lerp (ambience.volume, 0.1f, Time.deltaTime);
		// Lerp with deltaTime*5 closes that share of the gap per frame: at 60 fps a volume of 1
		// drops to about 0.92.
		fire.volume = Mathf.Lerp (fire.volume, 0.0f, Time.deltaTime*5);
		
		if(fire.volume < 0.01){
			fire.Stop();
		}else if(!fire.isPlaying){
			fire.Play();
		}
		
		cauldron.volume = Mathf.Lerp (cauldron.volume, 0.0f, Time.deltaTime*5);
		
		if(cauldron.volume < 0.01){
			cauldron.Stop();
		}else if(!cauldron.isPlaying){
			cauldron.Play();
		}
		
		gateTicking.volume = Mathf.Lerp (gateTicking.volume, 0.0f, Time.deltaTime*25f);
		
		if(gateTicking.volume < 0.025){
			gateTicking.Stop();
		}else if(!gateTicking.isPlaying){
			gateTicking.Play();
		}
		
		floorCrack.volume = Mathf.Lerp (floorCrack.volume, 0.0f, Time.deltaTime*5);
		
		if(floorCrack.volume < 0.01){
			floorCrack.Stop();
		}else if(!floorCrack.isPlaying){
			floorCrack.Play();
		}
		
		// Fixed per-frame factors make these decays depend on frame rate. A ticker volume of 1
		// goes to 0.5, 0.25, 0.125, 0.0625, 0.03125 and then 0.0156, so it stops on the sixth
		// frame after callers stop raising it.
		ticker.volume *= 0.5f;
		
		if(ticker.volume < 0.025){
			ticker.Stop();
		}else if(!ticker.isPlaying){
			ticker.Play();
		}
		
		heartBeat.volume *= 0.5f;
		
		if(heartBeat.volume < 0.1){
			heartBeat.Stop();
		}else if(!heartBeat.isPlaying){
			heartBeat.Play();
		}
		
		spiders1.volume *= 0.5f;
		
		if(spiders1.volume < 0.025){
			spiders1.Stop();
		}else if(!spiders1.isPlaying){
			spiders1.Play();
		}
		
		spiders2.volume *= 0.5f;
		
		if(spiders2.volume < 0.025){
			spiders2.Stop();
		}else if(!spiders2.isPlaying){
			spiders2.Play();
		}
		
		spiders3.volume *= 0.5f;
		
		if(spiders3.volume < 0.025){
			spiders3.Stop();
		}else if(!spiders3.isPlaying){
			spiders3.Play();
		}
		
		// Decaying by 0.925 per frame, the web loop takes about 30 frames to fall from 1 to its
		// higher 0.1 stop level.
		web.volume *= 0.925f;
		
		if(web.volume < 0.1){
			web.Stop();
		}else if(!web.isPlaying){
			web.Play();
		}
		
		river.volume *= 0.8f;
		
		if(river.volume < 0.025){
			river.Stop();
		}else if(!river.isPlaying){
			river.Play();
		}
		
		conveyer.volume *= 0.9f;
		// Pitch eases back toward 1, so a pitch change made by a caller fades out.
		conveyer.pitch = Mathf.Lerp(conveyer.pitch,1,Time.deltaTime*5);
		
		if(conveyer.volume < 0.05){
			conveyer.Stop();
		}else if(!conveyer.isPlaying){
			conveyer.Play();
		}
		
		fireLoop.volume *= 0.9f;
		// Pitch wobbles between 0.95 and 1.05 on a sine of game time.
		fireLoop.pitch = 1+Mathf.Sin(Time.time*10)*0.05f;
		
		if(fireLoop.volume < 0.025){
			fireLoop.Stop();
		}else if(!fireLoop.isPlaying){
			fireLoop.Play();
		}
		
		chainsaw.volume *= 0.5f;
		
		if(chainsaw.volume < 0.025){
			chainsaw.Stop();
		}else if(!chainsaw.isPlaying){
			chainsaw.Play();
		}
		
		buzzsaw.volume *= 0.5f;
		// Both saws drift toward a pitch of 0.85 whatever a caller last set.
		buzzsaw.pitch = Mathf.Lerp(buzzsaw.pitch,0.85f,Time.deltaTime);
		
		if(buzzsaw.volume < 0.01){
			buzzsaw.Stop();
		}else if(!buzzsaw.isPlaying){
			buzzsaw.Play();
		}
		
		buzzsaw2.volume *= 0.5f;
		buzzsaw2.pitch = Mathf.Lerp(buzzsaw2.pitch,0.85f,Time.deltaTime);
		
		if(buzzsaw2.volume < 0.01){
			buzzsaw2.Stop();
		}else if(!buzzsaw2.isPlaying){
			buzzsaw2.Play();
		}
	}
	
	/// <summary>
	/// Pitch is raised to 1.2 to 1.5, above the 0.9 to 1.1 spread most of the UI sounds below use.
	/// </summary>
	public static void fingerSlide(){
		playClip(thisScript.finger_slide, 0.65f, Random.Range(1.2f,1.5f));
	}
	
	public static void messageUp(){
		playClip(thisScript.message_up, 0.6f, Random.Range (0.9f,1.1f));
	}
	
	public static void messageDown(){
		playClip(thisScript.message_down, 0.6f, Random.Range (0.9f,1.1f));
	}
	
	public static void chestClose(){
		playClip(thisScript.chest_close, 1, Random.Range (0.9f,1.1f));
	}
	
	public static void buttonPress(){
		playClip(thisScript.button_press, 1f, Random.Range(0.9f,1.1f));
	}
	
	public static void buttonUp(){
		playClip(thisScript.button_up, 1f, Random.Range(0.9f,1.1f));
	}
	
	public static void guiButtonPress(){
		playClip(thisScript.gui_button_press, 1f, Random.Range(0.9f,1.1f));
	}
	
	public static void gateLower(){
		playClip(thisScript.gate_lower, 0.85f, Random.Range(0.9f,1.1f));
	}
	
	public static void gateRaise(){
		playClip(thisScript.gate_raise, 0.85f, Random.Range(0.9f,1.1f));
	}

	
	public static float lastRetract = 0;
	public static AudioClip lastRetractClip;
	/// <summary>
	/// A call within 0.1 s of the last played one starts no new sound. Instead, any pooled source
	/// still holding the recorded clip is raised to at least vol, which merges a burst into one
	/// louder sound. The clip is recorded from the last pooled source because playClip has just
	/// moved the source it used there.
	/// </summary>
	public static void metalRetract(float vol){
		if(Time.time-lastRetract > 0.1f){
			playClip(thisScript.metal_retract, 1.0f*vol, Random.Range(0.85f,1.15f)*1.15f);
			lastRetractClip = sources[sources.Count-1].clip;
			lastRetract = Time.time;
		}else{
			for(int i = 0; i < sources.Count; i++){
				if(sources[i].clip == lastRetractClip){
					sources[i].volume = Mathf.Max(sources[i].volume,vol);
				}
			}
		}
	}
	
	public static float lastShing = 0;
	public static AudioClip lastShingClip;
	public static void metalShing(float vol){
		if(Time.time-lastShing > 0.1f){
			// The first play uses 0.85 of vol, while repeats inside the window raise matching
			// sources to the full vol.
			playClip(thisScript.metal_shing, 0.85f*vol, Random.Range(0.85f,1.15f)*1.35f);
			lastShingClip = sources[sources.Count-1].clip;
			lastShing = Time.time;
		}else{
			for(int i = 0; i < sources.Count; i++){
				if(sources[i].clip == lastShingClip){
					sources[i].volume = Mathf.Max(sources[i].volume,vol);
				}
			}
		}
	}
	
	public static void metalThump(float vol){
		playClip(thisScript.thump, 1*vol, Random.Range (0.9f,1.1f));
	}

	/// <summary>
	/// Shared by rockCrack and rockCrackReverse, so a play of either holds back both. Forward
	/// cracks wait 0.15 s and reverse ones only 0.075 s.
	/// </summary>
	public static float lastCrack = 0;
	public static void rockCrack(float vol){
		if(Time.time-lastCrack > 0.15f){
			playClip(thisScript.rock_crack, 1.0f*vol, Random.Range(0.925f,1.25f));
			lastCrack = Time.time;
		}
	}
		
	public static void rockCrackReverse(float vol){
		if(Time.time-lastCrack > 0.075f){
			playClip(thisScript.rock_crack_reverse, 1.0f*vol, Random.Range(0.925f,1.25f));
			lastCrack = Time.time;
		}
	}
	
	public static void itemLocked(){
		playClip(thisScript.item_locked, 0.75f, Random.Range(0.9f,1.1f));
	}
	
	public static void itemUnlocked(){
		playClip(thisScript.item_unlocked, 0.5f, Random.Range(0.9f,1.1f));
	}
	
	public static void scrollOpen(){
		playClip(thisScript.scroll_open, 1,Random.Range(1.0f,1.05f));
	}
	
	public static void questSelect(){
		playClip(thisScript.quest_select, 0.85f,Random.Range(0.9f,1.15f));
	}
	
	/// <summary>
	/// Starts at -10 so the first step plays even at time 0. Both step sounds share it, so shoe and
	/// water steps keep one 0.26 s spacing between them.
	/// </summary>
	public static float lastStep = -10;
	public static void stepShoe(){
		if(Time.time - lastStep > 0.26f){
			// Volume falls in 0.36 to 0.6 and pitch in 1.2 to 1.875.
			playClip(thisScript.steps_shoe, Random.Range(0.6f,1.0f)*0.6f, 1.5f*Random.Range(0.8f,1.25f));	
			lastStep = Time.time;
		}
	}
	
	public static void stepWater(){
		if(Time.time - lastStep > 0.26f){
			playClip(thisScript.steps_water, Random.Range(0.6f,1.0f)*0.6f, 1.5f*Random.Range(0.8f,1.25f));	
			lastStep = Time.time;
		}
	}
	
	/// <summary>
	/// Limits oofs to one every 0.3 s.
	/// </summary>
	public static float lastOof = -10;
	public static void oof(){
		if(Time.time - lastOof > 0.3f){
			playClip(thisScript.oofs, Random.Range(1.0f,1.25f)*2.5f, Random.Range(1.25f,1.65f));	
			lastOof = Time.time;
		}
	}
	
	/// <summary>
	/// Randomizes both volume and pitch within 5% of 1.
	/// </summary>
	public static void play(AudioClip clip){
		playClip(clip, Random.Range(0.95f,1.05f), Random.Range(0.95f,1.05f));
	}
	
	/// <summary>
	/// Reseeds with a different multiplier than the array overload of playClip, then picks a random
	/// clip. clips must not be empty.
	/// </summary>
	public static void play(AudioClip[] clips){
		Random.seed = (int)(Time.realtimeSinceStartup*22345);
		playClip(clips[Random.Range(0,clips.Length)], Random.Range(0.95f,1.05f), Random.Range(0.95f,1.05f));
	}
	
	public static void fallScream(){
		playClip(thisScript.fall_scream, Random.Range(1.0f,1.05f), Random.Range(0.95f,1.00f));
	}
	
	public static void rockSkid(){
		playClip(thisScript.rock_skid, Random.Range(1.0f,1.05f), Random.Range(0.85f,1.25f));
	}
		
	/// <summary>
	/// Sizes -1 and 0 play only the lid, 1 to 3 add one random coin drop, sizes above 3 add the
	/// multi-coin clip, and sizes below -1 play nothing. Each coin case takes two pooled sources.
	/// </summary>
	public static void chestOpen(int size){
		if(size == -1){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
		}else if(size == 0){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
		}else if(size == 1){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
			playClip(thisScript.coin_drops, 1, Random.Range (0.9f,1.1f));
		}else if(size == 2){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
			playClip(thisScript.coin_drops, 1, Random.Range (0.9f,1.1f));
		}else if(size == 3){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
			playClip(thisScript.coin_drops, 1, Random.Range (0.9f,1.1f));
		}else if(size > 3){
			playClip(thisScript.chest_open, 1, Random.Range (0.9f,1.1f));
			playClip(thisScript.coin_drop_multiple, 1, Random.Range (0.9f,1.1f));
		}
	}
}
