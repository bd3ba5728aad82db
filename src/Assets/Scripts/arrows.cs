/*
 * Keeps a pool of ten arrows that are fired, moved on each update and tested against the player on
 * the ground plane. setup must fill arrowList before newArrow or update is called. A hit either
 * triggers the armor's protection or costs a heart. Once no heart is left, the player is put into
 * the trip state.
 */
using UnityEngine;
using System.Collections.Generic;

public class arrow{
	public gameAsset ga;
	
	public Vector3 vel;
	public bool active;
	
	public arrow(gameAsset _ga){
		active = false;
		ga = _ga;
	}
}

public class arrows{
	
	public static List<arrow> arrowList;
	
	public arrows(){
		
	}
	
	public static void setup(){
		
		// make list of 10 arrows
		arrowList = new List<arrow>();
		for(int i = 0; i < 10; i++){
			
			GameObject newGO = new GameObject();
			GameObject arrowObj = (GameObject)GameObject.Instantiate(_setup.thisScript.arrowGO);
			arrowObj.transform.parent = newGO.transform;
			
			
			arrowList.Add(new arrow(new gameAsset(arrowObj, false)));
			arrowList[i].ga.trans = newGO.transform;
			
			arrowList[i].ga.MR.sharedMaterial = _setup.thisScript.envMat;
		}
	}
	
	public static void newArrow(Vector3 pos, Vector3 dir){
		
		
		// Moving the front entry to the back makes the pool a ring, so with all ten in flight the
		// oldest arrow is reused.
		arrow a = arrowList[0];
		arrowList.RemoveAt(0);
		arrowList.Add(a);
		
		dir.y = 0;
		dir.Normalize();
		a.ga.trans.parent = null;
		a.ga.trans.position = pos;
		a.ga.trans.rotation = Quaternion.LookRotation(dir);
		
		// This is the distance moved per update call, not scaled by frame time: 0.02 normally, or
		// 0.01 when arrowSpeed returns 0.5.
		a.vel = dir * 0.020f * bonuses.arrowSpeed();
		a.active = true;
		
		a.ga.MR.enabled = true;
	}
	
	public static void resetAll(){
		for(int i = 0; i < arrowList.Count; i++){
			arrowList[i].active = false;
			arrowList[i].ga.MR.enabled = false;
		}
	}
	
	public static void update(){
		for(int i = 0; i < arrowList.Count; i++){
			
			if (arrowList[i].active){
				
				
				arrowList[i].ga.trans.position += arrowList[i].vel;
				
				// The arrow is hidden once it is more than 2 from centre in x, or more than 3 from
				// the player in z.
				if (Mathf.Abs(arrowList[i].ga.trans.position.x) > 2 || Mathf.Abs(arrowList[i].ga.trans.position.z - player.currentPosition.z) > 3){
					arrowList[i].active = false;
					
					arrowList[i].ga.MR.enabled = false;
					continue;
				}
				
				
				if (player.state == playerState.run || player.state == playerState.bump){
					Vector3 diff = arrowList[i].ga.trans.position - player.currentPosition;
					diff.y = 0;
							
					// A second point 0.025 behind the arrow widens the hit test. For example, with
					// the arrow at z 1.04 and the player at z 1.0, diff gives 0.04 but the rear
					// point gives 0.015, which is under 0.035 and counts as a hit.
					Vector3 diffFront = (arrowList[i].ga.trans.position - arrowList[i].ga.trans.forward * 0.025f) - player.currentPosition;
					diffFront.y = 0;
					
					float dist = diff.magnitude;
					float dist2 = diffFront.magnitude;
					
					// No hit is taken while the player's y is below -0.035.
					if (player.currentPosition.y < -0.035){
						continue;
					}
					
					if (dist < 0.035f || dist2 < 0.035f){									
						if (bonuses.arrowProtection()){
							bonuses.playerProtected();
						}else{
							hearts.hurt();
						}
						
						// With a heart left the player keeps running; otherwise they trip.
						if (hearts.hasHeart()){
							continue;
						}
						
						player.travelDir = Vector3.zero;
						player.state = playerState.trip;
						player.charRoot.animation.Play("trip");
						player.tripTime = Time.time;
						itemMenu.emitBurst();
						player.deathType = messageType.dead_skeleton;
					}
				}
			}
			
		}
	}
	
}
