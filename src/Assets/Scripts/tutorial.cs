/*
 * Shows an animated finger hint for swipe gestures until the save data marks the tutorial as seen.
 * Each frame update tests the player's tile and grid cell with four predicates. A match calls a
 * swipe method that attaches the finger to the camera, places it, and sets state 1 for a
 * horizontal swipe or 2 for an upward swipe. While doUpdate is set, the matching clip plays until
 * its length has elapsed; state then goes to 3, which stops the clip and rests in 0. New hints
 * wait until 1 s of play time and 1 s after the last hint.
 */
using UnityEngine;

public class tutorial
{
	public static gameAsset finger;
	public static bool doUpdate;
	/// <summary>
	/// 0 is idle, 1 plays swipeLeft, 2 plays swipeUp, and 3 is finishing. Both 0 and 3 allow a new
	/// hint.
	/// </summary>
	public static int state;
	public static float time;
	
	/// <summary>
	/// Base scale of the finger. Swipe methods flip only the sign of x.
	/// </summary>
	public static float fingerScale = 0.225f;
	
	public static float lastTutorialTime;

	public static void setup ()
	{
		finger = new gameAsset(MonoBehaviour.Instantiate(_setup.thisScript.tutorialGO) as GameObject, false);
		foreach(MeshRenderer mr in finger.go.GetComponentsInChildren<MeshRenderer>())
		{
			mr.sharedMaterial = _setup.thisScript.mainCharMat_unlit;
		}
		finger.animation.playAutomatically = false;
		finger.animation.Stop();
		finger.trans.localScale = Vector3.one * fingerScale;
		finger.go.SetActive(false);
		finger.trans.localEulerAngles= new Vector3(280, 0, 0);
		state = 3;
	}
	
	public static bool shouldShowRight()
	{
		// The right hint shows on tile 2 when the column is above 3 and the row is 2 or less.
		if(player.myTile == 2)
		if(player.currentJ > 3 && player.currentI <= 2)
			return true;
		return false;
	}
	
	public static bool shouldShowLeft()
	{
		if(player.myTile == 3 && player.currentI < 6)
		if(player.currentJ != 8)
			return true;
		return false;
	}
	
	public static bool shouldShowUp()
	{
		if(player.myTile == 3 && player.currentJ == 8)
			return true;
		return false;
	}
	
	public static bool shouldShowUp2()
	{
		if(player.myTile == 2 && player.currentJ == 3 && player.currentI <= 3)
			return true;
		return false;
	}

	public static void update ()
	{
		if(saveData.data.hasSeenTutorial) return;
		
		if(Time.time > 1 && Time.time - lastTutorialTime > 1)
		if(state == 3 || state == 0)
		{
			if(shouldShowRight())
				swipeRight();
			else if(shouldShowLeft())
				swipeLeft();
			else if(shouldShowUp())
				swipeUp();
			else if(shouldShowUp2())
				swipeUp2();
		}
		
		if(doUpdate)
		{
			if(state == 1)
			{
				// The clip is restarted whenever it is not playing, until the timer below ends the
				// hint.
				if(!finger.animation.IsPlaying("swipeLeft"))
				{
					finger.go.SetActive(true);
					finger.animation.Rewind("swipeLeft");
					finger.animation.Play("swipeLeft");
					sound.fingerSlide();
				}
				// The timer counts from the moment the swipe method set time.
				if(Time.time - time > finger.animation["swipeLeft"].length)
				{
					finger.go.SetActive(false);
					finger.animation.Stop();
					finger.animation.Rewind();
					time = Time.time;
					state = 3;
					lastTutorialTime = Time.time;
				}
			}
			else if(state == 2)
			{
				if(!finger.animation.IsPlaying("swipeUp"))
				{
					finger.go.SetActive(true);
					finger.animation.Rewind("swipeUp");
					finger.animation.Play("swipeUp");
					sound.fingerSlide();
				}
				if(Time.time - time > finger.animation["swipeUp"].length)
				{
					finger.go.SetActive(false);
					finger.animation.Stop();
					finger.animation.Rewind();
					time = Time.time;
					state = 3;
					lastTutorialTime = Time.time;
				}
			}
			else if(state == 3)
			{
				finger.animation.Stop();
				doUpdate = false;
				state = 0;
			}
		}
	}
	
	public static void swipeLeft()
	{
		finger.trans.parent = player.cameraRoot.trans;
		finger.trans.localPosition = new Vector3(-0.15f, 0.2f, 0.3f);
		
		doUpdate = true;
		finger.animation.Stop();
		finger.animation.Rewind();
		state = 1;
		time = Time.time;
		
		Vector3 trns = finger.trans.localScale;
		trns.x = fingerScale;
		finger.trans.localScale = trns;
	}
	
	public static void swipeRight()
	{
		finger.trans.parent = player.cameraRoot.trans;
		finger.trans.localPosition = new Vector3(0.05f, 0.2f, 0.3f);
		
		doUpdate = true;
		finger.animation.Stop();
		finger.animation.Rewind();
		state = 1;
		time = Time.time;
		
		Vector3 trns = finger.trans.localScale;
		// A negative x scale mirrors the swipeLeft clip, so it plays as a right swipe.
		trns.x = -fingerScale;
		finger.trans.localScale = trns;
	}
	
	public static void swipeUp()
	{
		finger.trans.parent = player.cameraRoot.trans;
		finger.trans.localPosition = new Vector3(-0.15f, 0.2f, 0.25f);
		
		finger.animation.Stop();
		finger.animation.Rewind();
		doUpdate = true;
		time = Time.time;
		
		state = 2;
		
		Vector3 trns = finger.trans.localScale;
		trns.x = fingerScale;
		finger.trans.localScale = trns;
	}
	
	/// <summary>
	/// Same as swipeUp but the finger is placed 0.1 further left.
	/// </summary>
	public static void swipeUp2()
	{
		finger.trans.parent = player.cameraRoot.trans;
		finger.trans.localPosition = new Vector3(-0.25f, 0.2f, 0.25f);
		
		finger.animation.Stop();
		finger.animation.Rewind();
		doUpdate = true;
		time = Time.time;
		
		state = 2;
	
		Vector3 trns = finger.trans.localScale;
		trns.x = fingerScale;
		finger.trans.localScale = trns;
	}
}
