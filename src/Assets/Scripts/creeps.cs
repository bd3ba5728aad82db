/*
 * Owns the pool of 75 spider creeps. setup destroys any earlier pool's GameObjects and builds new
 * ones, and update copies each creep's position and eased rotation onto its transform before
 * running that creep's logic. Creeps are reused rather than created during play: disabled ones
 * come back through trySpawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class creeps
{
	public static List<creep> creepList;
	
	public static int creepCount = 75;
	
	/// <summary>
	/// Spawn throttle shared by all creeps through trySpawn.
	/// </summary>
	public static float lastSpawnTime = 0;
	
	public static void setup()
	{
		if(creepList != null)
		{
			GameObject skin = GameObject.Find("__skin");
			if(skin != null)
				GameObject.Destroy(skin);
		 
			for(int i = 0; i < creepList.Count; i++)
				GameObject.Destroy(creepList[i].ga.go);
			
			// Destroy takes effect at the end of the frame. Renaming first stops GameObject.Find
			// from returning the same root again and looping forever.
			GameObject root = GameObject.Find("creepRoot");
			while(root != null)
			{
				root.name = "_destroyedCreepRoot";
				GameObject.Destroy(root);
				root = GameObject.Find("creepRoot");
			}
			
			System.GC.Collect();
		}
		
		creepList = new List<creep>();
		for(int i = 0; i < creepCount; i++)
		{
			creep spider = new creep();
			spider.ga = new gameAsset(MonoBehaviour.Instantiate(_setup.thisScript.creepsGO) as GameObject, false);
			
			spider.ga.trans.position = Vector3.zero;
			spider.ga.trans.localEulerAngles = new Vector3(0,180,0);
			
			spider.ga.trans.Find("creep_01").renderer.sharedMaterial = _setup.thisScript.envMat;
			
			spider.ga.MF = spider.ga.trans.Find("creep_01").GetComponent<MeshFilter>();
			spider.ga.MR = spider.ga.trans.Find("creep_01").GetComponent<MeshRenderer>();
			spider.ga.bone = spider.ga.trans.Find("creep_01");
			
			// The instance is parented under a new creepRoot, and ga.trans is replaced by that
			// parent. Position and rotation writes then move the wrapper, while the model keeps
			// its local 180° yaw.
			GameObject obj = new GameObject("creepRoot");
			spider.ga.trans.parent = obj.transform;
			spider.ga.trans = obj.transform;
			
			spider.currentPosition = new Vector3(Random.Range(-0.01f,0.01f), 0, Random.Range(-0.01f,0.01f) + 100);
			spider.arrInx = i;
			// Starting at i + 1 means each creep flocks only with creeps later in the list.
			spider.flockStart = i + 1;
			
			spider.setup();
			
			spider.lastBiteSoundTime = Random.Range(0,3.5125f);
			spider.nextBiteSoundTime = Random.Range(0,1.5f);
			
			creepList.Add(spider);			
		}
		
		combinedSkin.setup();
		System.GC.Collect();
	}
	
	public static void update()
	{
		// Creeps are frozen while the player stands, or when the current quest's
		// spidersInterp.interpMin exceeds 1000.
		if(player.state == playerState.stand) return;
		if(questMenu.currentQuest().spidersInterp.interpMin > 1000) return;
		
		for(int i= 0; i < creepList.Count; i++)
		{
			// The transform is written before update runs, so it shows the position from the
			// previous step.
			creepList[i].ga.trans.position = creepList[i].currentPosition;
			if(creepList[i].active)
				creepList[i].ga.trans.rotation = Quaternion.Slerp(creepList[i].ga.trans.rotation, creepList[i].targetRot, Time.deltaTime * 10);
			
			creepList[i].update();
		}
	}
}
