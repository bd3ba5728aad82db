/*
 * Holds rich-text colour tag strings, closed by hexEnd, and turns 0–255 channel integers into a
 * Unity Color.
 */
using UnityEngine;

public class color{
	
	public static string hexGreyDark = "<color=#373737>";
	public static string hexGrey = "<color=#dcdcdc>";
	public static string hexGold = "<color=#ffcd28>";
	public static string hexPurple = "<color=#fc48fb>";
	public static string hexBlue = "<color=#96d2ff>";
	public static string hexGreen = "<color=#82ff73>";
	public static string hexRed = "<color=#ff4646>";
	public static string hexEnd = "</color>";
	
	public color(){ }
	
	public static Color rgb(int r, int g, int b, int a){
		
		// Each channel is divided by 255 without clamping, so rgb(255, 51, 0, 255) gives (1, 0.2,
		// 0, 1).
		float fr = r / 255.0f;
		float fg = g / 255.0f;
		float fb = b / 255.0f;
		float fa = a / 255.0f;
		
		return new Color(fr, fg, fb, fa);
	}
	
	public static Color rgb(int r, int g, int b){
		
		float fr = r / 255.0f;
		float fg = g / 255.0f;
		float fb = b / 255.0f;

		// The three-argument Color constructor sets alpha to 1.
		return new Color(fr, fg, fb);
	}
}
