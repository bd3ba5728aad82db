/*
 * Rescales cameras and GUI objects to fit the current screen aspect. setup looks up scene objects
 * by name into static wrappers and has to run before update. update calls updateAspect only when
 * the screen size differs from the size last seen. updateAspect compares the width-to-height ratio
 * with a 1.5 base, narrows horizontal scales by that factor, and shrinks objects further on
 * portrait screens.
 */
using UnityEngine;

public class resolution  {

	/// <summary>
	/// Screen size at the last rescale; both start at 0, so the first update with a nonzero screen
	/// rescales.
	/// </summary>
	public static int lastWid;
	public static int lastHei;
	public static float currRatio;
	
	public static gameAsset mainCamera;
	public static gameAsset deathChestCamera;
	public static gameAsset GUILogo;
	public static gameAsset GUILeft;
	public static gameAsset GUIRight;
	public static gameAsset GUIDeathParent;
	public static gameAsset animatedObstacleTextGO;
	public static gameAsset GUIQuestInfo;
	public static gameAsset GUIItemsButton;
	public static gameAsset GUIItemsDesc;
	public static gameAsset GUIItemsListParent;
	public static gameAsset GUIItemsName;
	public static gameAsset GUIItems;
	public static gameAsset GUIItemsCenter;
	public static gameAsset GUIItemsRight;
	public static gameAsset GUIMenuParent;
	public static gameAsset GUIVignette;
	public static gameAsset GUIHeart;
	public static gameAsset deathChestGeoParent;

	public static void update()
	{
		if(Screen.width != lastWid || Screen.height != lastHei) updateAspect();
	}
	
	public static void setup()
	{
		// Lookups use exact scene object names, so renaming an object in the scene breaks its
		// mapping here.
		mainCamera = new gameAsset( GameObject.Find("mainCamera"), false);
		deathChestCamera = new gameAsset( GameObject.Find("deathChestCamera"), false);
		GUILogo = new gameAsset( GameObject.Find("_GUI_logo"), false);
		GUILeft = new gameAsset( GameObject.Find("_GUI_left"), false);
		GUIRight = new gameAsset( GameObject.Find("_GUI_right"), false);
		GUIDeathParent = new gameAsset( GameObject.Find("_GUI_death_parent"), false);
		animatedObstacleTextGO = new gameAsset( GameObject.Find("animatedObstacle_textGO"), false);
		GUIQuestInfo = new gameAsset( GameObject.Find("_GUI_questInfo"), false);
		GUIItemsCenter = new gameAsset( GameObject.Find("_GUI_items_center"), false);
		GUIItemsRight = new gameAsset( GameObject.Find("_GUI_items_right"), false);
		GUIItemsButton = new gameAsset( GameObject.Find("_GUI_items_button"), false);
		GUIItemsDesc = new gameAsset( GameObject.Find("_GUI_items_desc"), false);
		GUIItemsListParent = new gameAsset( GameObject.Find("_GUI_items_list_parent"), false);
		GUIItemsName = new gameAsset( GameObject.Find("_GUI_items_name"), false);
		GUIMenuParent = new gameAsset( GameObject.Find("_GUI_menu_parent"), false);
		GUIVignette = new gameAsset( GameObject.Find("_GUI_vignette"), false);
		GUIHeart = new gameAsset( GameObject.Find("_GUI_playerHeart"), false);
		deathChestGeoParent = new gameAsset( GameObject.Find("deathChestGeo_parent"), false);
	}
	
	public static void updateAspect()
	{
		lastWid = Screen.width;
		lastHei = Screen.height;
		
		// At this aspect (3:2), no horizontal correction applies.
		float aspectBase = 1.5f;
		
		currRatio = (float)Screen.width/(float)Screen.height;
		// Example: 1920x1080 gives currRatio 1.778 and changeRatio 1.185, so x scales shrink by
		// that factor; 1080x1920 gives 0.5625 and 0.375.
		float changeRatio = currRatio/aspectBase;

		// Field of view stays 15 on landscape and widens on portrait: ratio 0.5625 gives a lerp of
		// 0.584 and a field of view of about 25.7.
		mainCamera.camera.fieldOfView = 15f/(Mathf.Lerp(1f, Mathf.Min (1f, currRatio), 0.95f));

		gameAsset t = resolution.GUILogo;
		// The stored scale is rebuilt from fixed values on each call rather than compounded, then
		// copied to the logo object.
		t.origScale = new Vector3(0.35f, 0.3f, 1f);
		t.origScale.x /= changeRatio;
		t.origScale *= Mathf.Min (1f, currRatio);
		logoObj.logo.origScale = t.origScale;
		Vector3 temp = new Vector3(0.35f, 0.3f, 1f);
		temp.x /= changeRatio;
		// The displayed scale uses a half-way blend toward the ratio, so on portrait screens the
		// logo shrinks less than its stored origScale.
		t.trans.localScale = temp * Mathf.Min (1f, Mathf.Lerp (1f, currRatio, 0.5f));
	
		// Each animated obstacle text in every tile gets the same fixed base scale, corrected by
		// changeRatio and the half blend.
		for(int i = 0; i < tiles.tileList.Count; i++)
		{
			for(int j = 0; j < tiles.tileList[i].animatedObstacles.Count; j++)
			{
				animatedObstacle _aO = tiles.tileList[i].animatedObstacles[j];
				_aO.text.origScale = new Vector3(0.1f/changeRatio, 0.15f, 1f) * Mathf.Lerp (1f, Mathf.Min (1f, currRatio), 0.5f);
				temp = _aO.text.trans.localScale;
				temp.x /= changeRatio;
				temp *= Mathf.Lerp (1f, Mathf.Min (1f, currRatio), 0.5f);
				_aO.text.trans.localScale = _aO.text.origScale;
			}
		}

		deathChestGeoParent.trans.localScale = Vector3.one * Mathf.Min (1f, currRatio);
		// Positions reset to their stored originals first, so the portrait offsets below don't
		// stack across calls.
		GUILeft.trans.localPosition = GUILeft.origLocalPos;
		GUIMenuParent.trans.localPosition = GUIMenuParent.origLocalPos;
		deathChestGeoParent.trans.position = deathChestGeoParent.origPos;
		// Portrait screens move the left GUI, the menu and the death chest to fixed heights.
		if(currRatio < 1)
		{
			temp = GUILeft.trans.localPosition;
			temp.y = 0.965f;
			GUILeft.trans.localPosition = temp;
			
			temp = GUIMenuParent.trans.localPosition;
			temp.y = -0.075f;
			GUIMenuParent.trans.localPosition = temp;
			
			temp = deathChestGeoParent.trans.position;
			temp.y = -0.005f;
			deathChestGeoParent.trans.position = temp;
		}
		// The remaining GUI items scale from their own origScale, divided by changeRatio on x and
		// multiplied by min(1, ratio) overall; the obstacle text object skips the overall factor,
		// and the heart uses the half blend.
		t = GUILeft;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = GUIRight;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = GUIDeathParent;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = animatedObstacleTextGO;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp;
		
		t = GUIQuestInfo;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = GUIItemsCenter;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = GUIItemsRight;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, currRatio);
		
		t = GUIHeart;
		temp = t.origScale;
		temp.x /= changeRatio;
		t.trans.localScale = temp * Mathf.Min (1f, Mathf.Lerp (1f, currRatio, 0.5f));

		t = GUIVignette;
		temp = t.origScale;
		// The vignette only widens on portrait screens and ignores changeRatio; a ratio of 0.5
		// doubles its x scale.
		temp.x /= Mathf.Min (1f, currRatio);
		t.trans.localScale = temp;	
	}
}
