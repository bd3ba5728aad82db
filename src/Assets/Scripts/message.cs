/*
 * Plain data holder with no logic: two current/target type pairs, a close type, a mood, tile, y
 * and two counters starting at zero.
 */
using UnityEngine;

public class message {
	public messageType currentType;
	public messageType targetType;
	public messageType currentType2;
	public messageType targetType2;
	public messageCloseType closeType;
	public moodType mood;
	public int tile;
	public int y;
	public float time = 0;
	public int shakeTime = 0;
}
