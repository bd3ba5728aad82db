/*
 * Keeps five ground tiles and three background and three foreground pieces placed around the
 * player as it moves along z. setup must run first: it picks up the template children, builds the
 * tile and decoration lists and hides the templates. update is an endless coroutine that each pass
 * snaps the decorations to 4-unit slots around the player and, when the whole-unit player z
 * changes, re-centers the ground tiles. It fills all five slots at first and then recycles one end
 * of the list. Random draws share one seed counter, so results depend on the seed set and the
 * order of calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tiles
{
	public static gameAsset emptyTile;
	public static gameAsset obstacles_01;
	
	public static List<tile> tileList;
	public static List<gameAsset> backTiles;
	public static List<gameAsset> frontTiles;
	
	public static bool checkToll;
	
	/// <summary>
	/// Starts at -100 so the first update pass, for any player z whose floor is not -100, runs the
	/// re-centering branch.
	/// </summary>
	public static int lastCenterTile = -100;
	
	/// <summary>
	/// Counter consumed by both getRand overloads; setSeed resets it.
	/// </summary>
	public static int seed;
	
	public static void setSeed(int val)
	{
		seed = val;
	}
	
	/// <summary>
	/// Sets Unity's global random seed to the counter and then increments it, so calls in sequence
	/// use consecutive seeds; e.g. seed 10 makes the next two draws use seeds 10 and 11.
	/// </summary>
	public static int getRand(int min, int max)
	{
		Random.seed = seed++;
		
		return Random.Range(min, max);
	}
	
	public static float getRand(float min, float max)
	{
		Random.seed = seed++;
		
		return Random.Range(min, max);
	}
	
	public static void setup()
	{
		GameObject obsGO = _setup.thisScript.tileGO;
		
		foreach(Transform tran in obsGO.transform)
		{
			// Only children named exactly empty or obstacles_01 are kept; if neither matches,
			// these fields stay unset.
			if(tran.gameObject.name == "empty")
			{
				emptyTile = new gameAsset(tran.gameObject, true);
			}
			else if(tran.gameObject.name == "obstacles_01")
			{
				obstacles_01 = new gameAsset(tran.gameObject, true);
			}
		}
		
		tileList = new List<tile>();
		
		//the ground tiles we're going to use
		for(int i = 0; i < 5; i++)
		{
			// Five tiles match the five-slot window, centerTile-2 to centerTile+2, that update
			// fills.
			GameObject go = new GameObject("challengeTile_"+i.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshFilter>();
			go.renderer.sharedMaterial = _setup.thisScript.envMat;
			tileList.Add(new tile(go, false));
		}
		
		
		//init the background/foreground tiles
		backTiles = new List<gameAsset>();
		
		for(int i = 0; i < 3; i++)
		{
			// Each piece is a copy of the scene template, which is then hidden below.
			backTiles.Add(new gameAsset((GameObject)GameObject.Instantiate(GameObject.Find("backObj_01")), false));
		}
		
		frontTiles = new List<gameAsset>();
		
		for(int i = 0; i < 3; i++)
		{
			frontTiles.Add(new gameAsset((GameObject)GameObject.Instantiate(GameObject.Find("frontObj_01")), false));
		}
		
		GameObject.Find("backObj_01").SetActive(false);
		GameObject.Find("frontObj_01").SetActive(false);
		_setup.thisScript.tileGO.SetActive(false);
		
		if(GameObject.Find("env_tiles_01") != null)
		{
			GameObject.Find("env_tiles_01").SetActive(false);
		}
	}
	
	/// <summary>
	/// Counts slots handled during the initial fill; once it reaches 5, update switches to
	/// recycling one tile per center change.
	/// </summary>
	public static int loadedTiles = 0;
	public static bool skipZero = false;
	
	
	/// <summary>
	/// Must be started as a coroutine after setup, since it indexes tileList, backTiles and
	/// frontTiles, which setup creates.
	/// </summary>
	public static IEnumerator update()
	{
		while(1 == 1)
		{
			//update the back objects
			int backZ = (int)Mathf.Floor(player.controller.trans.position.z / 4f);
			
			//load in our background tiles and set their depths!
			int count = 0;
			// With noOrtho set, x and y take fixed offsets instead of the stored original
			// position.
			bool noOrtho = (saveData.data.settings.getSettingsType() & settingsType.noOrtho) > 0;
			for(int i = backZ-1; i <= backZ+1; i++)
			{
				Vector3 pos = backTiles[count].origPos;
				pos.z = (i*4);
				if(noOrtho) {
					pos.x = 0.9f;
					pos.y = -0.35f;
				}
				backTiles[count].trans.position = pos;
				
				pos = frontTiles[count].origPos;
				pos.z = (i*4);
				if(noOrtho) {
					pos.x = -1.1f;
					pos.y = -0.35f;
				}
				frontTiles[count].trans.position = pos;
				count++;
			}
			
			
			
			//figure out which tiles we need
			float pp = player.controller.trans.position.z;
			
			// Ground tiles are one unit long, so the center is the floor of player z, e.g. 7.6
			// gives 7 and a window of 5 to 9.
			int centerTile = (int)Mathf.Floor(pp);
			//if the current center tile is different from what it was, re-center the tiles
			count = 0;
			if(lastCenterTile != centerTile)
			{
				//if there are not 5 tiles, don't do shuffling stuff
				if(loadedTiles < 5)
				{
					for(int i = centerTile-2; i <= centerTile+2; i++)
					{
						// When skipZero is set, slot 0 is skipped once, but count and loadedTiles
						// still advance, so that list entry keeps its previous placement.
						if(skipZero && i == 0)
						{
							skipZero = false;
						}
						else
						{
							tileList[count].trans.position = new Vector3(0,0, (float)i);
							tileList[count].trans.localEulerAngles = new Vector3(270,0,0);
							tileList[count].MF.sharedMesh = null;
							tileList[count].reset();
							tileList[count].groundInx = i;
							// Passes the slot index plus the saved initial seed, so a given slot
							// always gets the same value, and waits for that coroutine before the
							// next slot.
							yield return coroutines.thisScript.StartCoroutine(tileList[count].setObstacles(i, i + saveData.data.initialSeed));
						}
						
						count++;
						loadedTiles++;
					}
				}
				else
				{
					int inx = 0;
					int i = 0;
					// Player moved back: the last tile moves to the front of the list and is
					// reused for the new lowest slot, centerTile-2.
					if(lastCenterTile > centerTile)
					{
						tile t = tileList[tileList.Count-1];
						
						tileList.RemoveAt(tileList.Count - 1);
						
						tileList.Insert(0, t);
						
						inx = 0;
						
						i = centerTile-2;
					}
					else
					{
						// Player moved forward: the first tile moves to the end of the list and is
						// reused for the new highest slot, centerTile+2.
						tile t = tileList[0];
						
						tileList.RemoveAt(0);
						
						tileList.Add(t);
						
						inx = tileList.Count - 1;
						
						i = centerTile+2;
					}
					//set the new center tile
					
					tileList[inx].trans.position = new Vector3(0,0, (float)i);
					tileList[inx].trans.localEulerAngles = new Vector3(270,0,0);
					tileList[inx].MF.sharedMesh = null;
					tileList[inx].reset();
					tileList[inx].groundInx = i;
					yield return coroutines.thisScript.StartCoroutine(tileList[inx].setObstacles(i, i + saveData.data.initialSeed));
				}
				
				lastCenterTile = centerTile;
			}
			
			
			// Until five tiles are loaded, the loop repeats without waiting for the next frame;
			// after that it yields once per pass.
			if(loadedTiles >= 5)
			{
				//only update it every frame after the first 5 are done
				yield return null;
			}
		}
	}
}
