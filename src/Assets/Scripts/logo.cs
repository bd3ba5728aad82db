/*
 * Animates the logo GUI element through three states, advanced by update each frame once setup has
 * found the object. In center it eases to its original spot and, unless the death screen shows,
 * hides after 5 s, when the player has no tile, or when the item, settings or quest menu is open.
 * In side it rests at sidePosition at half bounce. In hide it slides toward hideX/hideY and is
 * disabled near there. While enabled, its scale eases toward origScale times a bounce factor.
 */
using UnityEngine;


public class logoObj
{
	public static GUIItem logo = null;

	public static logoState state;

	public static Vector3 sidePosition;

	public static float hideX;
	public static float hideY;

	public static Vector3 playerPos;
	public static float centerTime;

	public static bool buildSlow;


	public static void reset(bool force)
	{
		buildSlow = false;

		// A seen tutorial or force restarts the show: zero scale with bounce index 0 so it grows
		// in, and the 5 s timer begins. Otherwise bounce is off (-1) and the logo stays hidden.
		if (saveData.data.hasSeenTutorial || force)
		{
			logo.transform.localPosition = logo.origPosition;

			logo.bounceInx = 0;
			logo.transform.localScale = Vector3.zero;
			
			state = logoState.center;
			
			centerTime = Time.time;
			
			playerPos = player.controller.trans.position;
		}
		else
		{
			logo.bounceInx = -1;
			
			logo.transform.localScale = Vector3.zero;
			
			state = logoState.hide;
		}
	}

	public static void setup()
	{
		logo = new GUIItem(GameObject.Find("_GUI_logo"));

		logo.setAll(true);

		sidePosition = new Vector3(0.4f, 0.025f, logo.origPosition.z);


		reset(false);
	}

	public static void update()
	{
		float buildSlowMul = 1;
		if (buildSlow) buildSlowMul = 0.025f;

		float bounceVal = 1;
		if (logo.bounceInx >= 0 && logo.bounceInx < GUIItem.scaleVals.Length)
		{
			// bounceInx steps 20 per second through scaleVals. An entry v gives 0.5 + v/2, so 1 is
			// full size and 0 is half size.
			bounceVal = (0.5f + GUIItem.scaleVals[(int)logo.bounceInx] * 0.5f);
			logo.bounceInx += Time.deltaTime * 20;
		}

		float lerpVal = 7.5f;
		if (state == logoState.center)
		{
			if (!logo.guiTexture.enabled)	logo.setAll(true);

			// show...
			lerpVal = 100;
			
			logo.transform.localPosition = Vector3.Lerp(logo.transform.localPosition, logo.origPosition, Time.deltaTime * lerpVal);
		
			// hide...

			if (death.state == deathScreenState.hide)
			{
				if (player.myTile < 0 || (Time.time - centerTime > 5.0f) || itemMenu.state == menuState.open || settingsMenu.state == menuState.open || questMenu.state == menuState.open)
				{
					hideX = logo.origPosition.x;
					hideY = 0.5f;
					state = logoState.hide;
				}
			}
		}
		else if (state == logoState.side)
		{
			logo.transform.localPosition = Vector3.Lerp(logo.transform.localPosition, sidePosition, Time.deltaTime * lerpVal);
			
			bounceVal *= 0.5f;
			
			// hide...

			if (player.myTile < 0)
			{
				hideX = 0.75f;
				hideY = sidePosition.y;
				state = logoState.hide;
			}
		}
		else if (state == logoState.hide)
		{
			if (logo.guiTexture.enabled)
			{
				Vector3 target = logo.transform.localPosition;
				target.y = hideY;

				target.x = hideX;
				
				logo.transform.localPosition = Vector3.Lerp(logo.transform.localPosition, target, Time.deltaTime * lerpVal);

				bounceVal = 0;


				// With hideY 0.5 the logo is disabled once it passes y 0.425, before the lerp
				// reaches the target.
				if (logo.transform.localPosition.y > hideY * 0.85)
				{
					logo.setAll(false);
				}
			}
		}
		if (logo.guiTexture.enabled)
		{
			logo.transform.localScale = Vector3.Lerp(logo.transform.localScale, logo.origScale * bounceVal, Time.deltaTime * lerpVal * buildSlowMul);
		}
	}
}
