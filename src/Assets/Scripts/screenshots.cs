using UnityEngine;

public class screenshots  {
	public static bool doScreenshots = false;

	public static int inx = 0;//which trial we are on
	public static int seed = 0;//the seed used to generated the current trial
	
	public static float timePassed = 0;
	public static float lastTime = 0;

	public static void setup(){
		// Seed is real time in 1e-5 s units: 1.5 s gives 150000.
		seed = (int)(Time.realtimeSinceStartup * 100000);
	}

	public static void update(){
	}
}
