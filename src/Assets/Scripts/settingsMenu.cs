/*
 * Runs the settings carousel on the same items GUI objects and item slots as the quest menu, with
 * the same slide, snap and state flow. Each settingsIcon fills one slot. Tapping the centred slot
 * passes its flag to the saved settings, cycles finger sensitivity or screen orientation through
 * three values, or starts the no-ads purchase; the wizard button restores purchases or opens a
 * link. setup must run first, and it also fixes the swipe threshold. initMenu starts the menu and
 * update advances it each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class settingsMenu {
	public static gameAsset itemsRoot;
	public static GUIItem itemsList;
	public static GUIItem itemsBox;
	public static GUIItem itemName;
	public static GUIItem itemDesc;
	public static GUIItem itemCurrency;

	public static List<settingsIcon> settingsArr;
	public static Vector3 startPos;
	public static Vector3 lastTouchPos;
	public static float menuBarVel = 0;
	public static float lastMenuX = 0;
	public static float moveDelta = 0;
	public static settingsType lastSetting = settingsType.none;

	public static string separator = color.hexPurple+"|"+color.hexEnd;
	public static menuState state = menuState.none;
	public static menuState subState = menuState.none;
	public static menuState nextState = menuState.none;
	public static menuType mType = menuType.none;

	/// <summary>
	/// These six icons are never added to settingsArr. They only supply textures for the
	/// sensitivity and orientation slots.
	/// </summary>
	public static settingsIcon fingerSensitivityLow;
	public static settingsIcon fingerSensitivityMed;
	public static settingsIcon fingerSensitivityHigh;

	public static settingsIcon screenOrientation_auto;
	public static settingsIcon screenOrientation_landscape;
	public static settingsIcon screenOrientation_portrait;


	public static void setup() {
		fingerSensitivityLow = new settingsIcon("Finger sensitivity high", string.Empty, "fingerSensitivityLow", settingsType.none);
		fingerSensitivityMed = new settingsIcon("Finger sensitivity high", string.Empty, "fingerSensitivityMed", settingsType.none);
		fingerSensitivityHigh = new settingsIcon("Finger sensitivity high", string.Empty, "fingerSensitivityHigh", settingsType.none);

		screenOrientation_auto = new settingsIcon("Screen orientation", string.Empty, "orientation_auto", settingsType.none);
		screenOrientation_landscape = new settingsIcon("Screen orientation", string.Empty, "orientation_landscape", settingsType.none);
		screenOrientation_portrait = new settingsIcon("Screen orientation", string.Empty, "orientation_portrait", settingsType.none);

		// As in the quest menu, the shared root is switched on so GameObject.Find can reach the
		// child objects, then switched off again.
		itemMenu.itemsRoot.go.SetActive(true);
		itemsRoot = new gameAsset(GameObject.Find("_GUI_items"), false);
		
		itemsBox = new GUIItem(GameObject.Find("_GUI_items_box"));
		itemsBox.setAll(true);
		itemsList = new GUIItem(GameObject.Find("_GUI_items_list"));
		itemsList.setAll(true);
		itemName = new GUIItem(GameObject.Find("_GUI_items_name"));
		itemName.setAll(true);
		itemDesc = new GUIItem(GameObject.Find("_GUI_items_desc"));
		itemDesc.setAll(true);
		itemCurrency = new GUIItem(GameObject.Find("_GUI_items_currency"));
		itemCurrency.set(false);
		itemsRoot.go.SetActive(false);

		settingsArr = new List<settingsIcon>();
		settingsArr.Add(new settingsIcon("No popup ads", string.Empty, "no_ads", settingsType.noAds));
		settingsArr.Add(new settingsIcon("Music", string.Empty, "music", settingsType.music));
		settingsArr.Add(new settingsIcon("Sound", string.Empty, "sound", settingsType.sound));

		settingsArr.Add(new settingsIcon("Tap to move forward", string.Empty, "fingerTap", settingsType.fingerTap));
		settingsArr.Add(new settingsIcon("Swipe sensitivity", string.Empty, "fingerSensitivityHigh", settingsType.fingerSensitivity));
		settingsArr.Add(new settingsIcon("Allow continuous drag", string.Empty, "fingerDrag", settingsType.fingerDrag));
		settingsArr.Add(new settingsIcon("Screen orientation", string.Empty, "orientation_auto", settingsType.screenOrientation));
		settingsArr.Add(new settingsIcon("Rate this game!", string.Empty, "star", settingsType.rate));

		settingsArr.Add(new settingsIcon("Reduce Graphics Quality", string.Empty, "lowQuality", settingsType.lowQuality));
		settingsArr.Add(new settingsIcon("Bean Boy", string.Empty, "beanboy", settingsType.beanboy));
		settingsArr.Add(new settingsIcon("Jungle Moose", string.Empty, "junglemoose", settingsType.junglemoose));
		
		settingsArr.Add(new settingsIcon("Conserve Battery", string.Empty, "battery", settingsType.battery));
		settingsArr.Add(new settingsIcon("Google Analytics", string.Empty, "analytics", settingsType.analytics));
		settingsArr.Add(new settingsIcon(string.Empty, string.Empty, "info", settingsType.copyright));
		settingsArr[settingsArr.Count-1].text = color.hexGreen+"Special thanks to:\n\n"+
												color.hexEnd+color.hexBlue+
												"Ana Brook "+separator+" "+
												"Paul Marsh "+separator+" "+
												"Lee Carver "+separator+" "+
												"Ned Holt "+separator+" "+
												"Sam Reyes"+"\n\n"+

												"Rob Fenn "+separator+" "+
												"Pixel7Q "+separator+" "+
												"Ming Lau "+separator+" "+
												"Evan Morel "+separator+" "+
												"Banjoman42\n\n"+

												"Victor \"Quill\" Hale "+separator+" "+
												"Leo Park (sodabubble) "+separator+" "+

												"Wanderer Kenji_Arata"+"\n"+
												color.hexEnd+color.hexGreen+
												"\nMusic:"+color.hexEnd+color.hexBlue+
												" Pond5.com -  Voltura "+separator+" "+
												"KarlM "+separator+" "+
												"Owen Pike "+
												color.hexEnd+color.hexGreen+
												"Font:"+color.hexEnd+color.hexBlue+
												" Milo Grant"+
												color.hexEnd;

		// No setting is remembered yet, so the first open starts at the first slot. setSensitivity
		// fills _sensitivity from the saved level.
		lastSetting = settingsType.none;
		setSensitivity();
	}

	public static void closeMenu() {
		if (state == menuState.open) {
			state = menuState.close;
		}
	}

	/// <summary>
	/// Swipe distance in pixels, cached by setSensitivity from the saved level and the screen
	/// width.
	/// </summary>
	public static float _sensitivity;
	public static float swipeSensitivity() {
		return _sensitivity;
	}
	/// <summary>
	/// Levels 0, 1 and 2 give 2.5%, 3.75% and 5% of Screen.width, i.e. 27, 40.5 and 54 px on a 1080
	/// px wide screen. Any other level keeps the previous value.
	/// </summary>
	public static void setSensitivity() {
		if (saveData.data.sensitivity == 0) {
			_sensitivity = Screen.width*0.025f;
		} else if (saveData.data.sensitivity == 1) {
			_sensitivity = Screen.width*0.0375f;
		} else if (saveData.data.sensitivity == 2) {
			_sensitivity = Screen.width*0.05f;
		}
	}
	/// <summary>
	/// Level 0, the smallest threshold, shows the texture of the icon named fingerSensitivityHigh,
	/// and level 2 shows the fingerSensitivityLow one.
	/// </summary>
	public static void setFingerSensitivityTex(settingsIcon set, GUITexture tex) {
		if (saveData.data.sensitivity == 0) {
			tex.texture = fingerSensitivityHigh.tex;
		} else if (saveData.data.sensitivity == 1) {
			tex.texture = fingerSensitivityMed.tex;
		} else if (saveData.data.sensitivity == 2) {
			tex.texture = fingerSensitivityLow.tex;
		}
	}

	public static void setScreenOrientationTex(settingsIcon or, GUITexture tex) {
		if (saveData.data.screenOrientation == 0) {
			tex.texture = screenOrientation_auto.tex;
		} else if (saveData.data.screenOrientation == 1) {
			tex.texture = screenOrientation_landscape.tex;
		} else if (saveData.data.screenOrientation == 2) {
			tex.texture = screenOrientation_portrait.tex;
		}
	}

	/// <summary>
	/// All four autorotation directions are switched on first, so each mode only removes what it
	/// forbids: 0 keeps full auto rotation, 1 drops the portrait pair, 2 the landscape pair. A
	/// device held in a now forbidden orientation is forced to landscape-left or portrait.
	/// </summary>
	public static void setOrientation() {
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		
		if (saveData.data.screenOrientation == 0) {
			
		} else if (saveData.data.screenOrientation == 1) {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			
			if (Input.deviceOrientation != DeviceOrientation.LandscapeLeft && Input.deviceOrientation != DeviceOrientation.LandscapeRight) {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		} else if (saveData.data.screenOrientation == 2) {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;

			if (Input.deviceOrientation != DeviceOrientation.Portrait && Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown) {
				Screen.orientation = ScreenOrientation.Portrait;
			}
		}
	}

	/// <summary>
	/// Starts only from a closed menu. It clears every shared slot and fills one per setting with
	/// its icon; sensitivity and orientation get the texture for the saved value, and entries with
	/// text show that text.
	/// </summary>
	public static void initMenu() {
		if (state != menuState.none) {
			return;
		}
		itemCurrency.set(false);
		itemMenu.itemBuyButton.set(false);
		wizardMessages.newMessage(messageType.settings_info, messageType.none, moodType.info, messageCloseType.rotate);
		for (int n=0; n<itemMenu.itemSlots.Count; n++) {
			itemMenu.itemSlots[n].set(false);
			itemMenu.itemSlots[n].guiText.text = string.Empty;
			itemMenu.itemSlots[n].transform.localScale = itemMenu.itemSlots[n].origScale;
		}
		for (int n=0; n<settingsArr.Count; n++) {
			itemMenu.itemSlots[n].set(true);
			itemMenu.itemSlots[n].guiTexture.texture = settingsArr[n].tex;
			if (settingsArr[n].t == settingsType.fingerSensitivity) {
				setFingerSensitivityTex(settingsArr[n], itemMenu.itemSlots[n].guiTexture);
			} else if (settingsArr[n].t == settingsType.screenOrientation) {
				setScreenOrientationTex(settingsArr[n], itemMenu.itemSlots[n].guiTexture);
			}
			if (settingsArr[n].text != string.Empty) {
				itemMenu.itemSlots[n].guiText.text = settingsArr[n].text;
			}
		}
		if (state == menuState.close || state == menuState.none) {
			state = menuState.init;
		}
	}

	/// <summary>
	/// Rebuilds texts and tints for the setting at inx. The description shows the orientation or
	/// sensitivity choice, a gold glyph when the flag is set in saved settings, the no-ads offer
	/// with its store price when remoteUpdate allows, or a red glyph otherwise. Unselected slots
	/// get the dim tint, and slots with text go back to their icon.
	/// </summary>
	public static void updateItems(int inx) {
		itemName.set(false);
		itemDesc.set(false);
		itemCurrency.set(false);
		for (int n=0; n<settingsArr.Count; n++) {
			if (n == inx) {
				if ((saveData.data.settingsToView & settingsArr[inx].t) > 0) {
					// Viewing a setting clears its bit in settingsToView.
					saveData.data.settingsToView &= ~settingsArr[inx].t;
				}
				itemName.set(true);
				itemDesc.set(true);
				itemName.guiText.text = settingsArr[n].name;
				itemName.guiText.color = color.rgb(130, 255, 115);
				itemMenu.itemSlots[n].guiTexture.color = Color.white*0.5f;

				// These three entries work through the wizard message button, so their description
				// stays hidden.
				if (settingsArr[n].t == settingsType.beanboy || settingsArr[n].t == settingsType.rate || settingsArr[n].t == settingsType.junglemoose)  {
					itemDesc.set(false);
				}
				if (settingsArr[n].t == settingsType.screenOrientation) {
					setScreenOrientationTex(settingsArr[n], itemMenu.itemSlots[n].guiTexture);
					if (saveData.data.screenOrientation == 0) {
						itemDesc.guiText.text = "¯   Auto Rotate";
					} else if (saveData.data.screenOrientation == 1) {
						itemDesc.guiText.text = "¯   º Landscape";
					} else {
						itemDesc.guiText.text = "¯   º Portrait";
					}
					itemDesc.guiText.color = color.rgb(255, 210, 55);
				} else if (settingsArr[n].t == settingsType.fingerSensitivity) {
					setFingerSensitivityTex(settingsArr[n], itemMenu.itemSlots[n].guiTexture);
					if (saveData.data.sensitivity == 0) {
						itemDesc.guiText.text = color.hexGreen+"³"+color.hexEnd;
					} else if (saveData.data.sensitivity == 1) {
						itemDesc.guiText.text = "<color=#ffffff>µ"+color.hexEnd;
					} else {
						itemDesc.guiText.text = color.hexRed+"´"+color.hexEnd;
					}
				} else if ((saveData.data.settings.getSettingsType() & settingsArr[n].t) > 0) {
					itemDesc.guiText.text = "¯";
					itemDesc.guiText.color = color.rgb(255, 210, 55);
				} else if (settingsArr[n].t == settingsType.noAds) {
					if (remoteUpdate.showNoAdsCurrency) {
						itemDesc.guiText.text = color.hexGreen+"¶"+color.hexEnd;
						itemCurrency.set(true);
						itemCurrency.guiText.text = iaps.noAdsPrice;
					} else {
						itemDesc.guiText.text = color.hexGreen+"²"+color.hexEnd;
						itemCurrency.set(false);
					}
				} else {
					itemDesc.guiText.text = "°";
					itemDesc.guiText.color = color.rgb(245, 60, 60);
				}

                // Selecting the credits entry turns its slot into white text with no icon. It also
                // sets every other slot's texture colour to zero.
                if (settingsArr[n].t == settingsType.copyright) {
					itemDesc.guiText.color = color.rgb(255, 210, 55);
					itemMenu.itemSlots[n].guiText.text = settingsArr[n].text;
					itemDesc.guiText.text = string.Empty;
					itemMenu.itemSlots[n].guiText.color = Color.white;
					itemMenu.itemSlots[n].guiText.enabled = true;
					itemMenu.itemSlots[n].guiTexture.enabled = false;
					for (int i=0; i<itemMenu.itemSlots.Count; i++) {
						if (i != inx) {
							itemMenu.itemSlots[i].guiTexture.color = Color.white*0;
						}
					}
				}
			} else {
				// Unselected slots that carry text go back to showing their icon.
				if (settingsArr[n].text != string.Empty) {
					itemMenu.itemSlots[n].guiText.enabled = false;
					itemMenu.itemSlots[n].guiTexture.enabled = true;
					itemMenu.itemSlots[n].guiText.color = color.rgb(10, 10, 10);
				}
				itemMenu.itemSlots[n].guiTexture.color = color.rgb(70, 70, 70, 70);
			}
		}
	}

	/// <summary>
	/// Runs every frame while the menu is open. On a new selection, or in the open substate, it
	/// picks the wizard message for the setting and stores the setting in lastSetting so the next
	/// open returns there. It also collapses name and description to zero, and every slot too while
	/// in open. Otherwise the slots ease to full size, except a selected text slot, which shrinks
	/// to 55%.
	/// </summary>
	public static void setItem() {
		float lerpVal = 10;
		int inx = getItemInx();

        if (inx != lastItem || subState == menuState.open) {
			// getItemInx clamps to 0..Count-1, so this index is valid whenever settingsArr is not
			// empty.
			lastSetting = settingsArr[inx].t;
			if (settingsArr[inx].t == settingsType.screenOrientation) {
				wizardMessages.newMessage(messageType.screenOrientation_info);
			} else if (settingsArr[inx].t == settingsType.fingerSensitivity) {
				wizardMessages.newMessage(messageType.fingerSensitivity_info);
			} else if (settingsArr[inx].t == settingsType.noOrtho) {
				wizardMessages.newMessage(messageType.no_ortho);
			} else if (settingsArr[inx].t == settingsType.fingerDrag) {
				wizardMessages.newMessage(messageType.fingerDrag_info);
			} else if (settingsArr[inx].t == settingsType.beanboy) {
				wizardMessages.newMessage(messageType.beanboy_info, messageType.getIt);
			} else if (settingsArr[inx].t == settingsType.junglemoose) {
				wizardMessages.newMessage(messageType.junglemoose_info, messageType.getIt);
			} else if (settingsArr[inx].t == settingsType.battery) {
				wizardMessages.newMessage(messageType.battery_info);
			} else if (settingsArr[inx].t == settingsType.fingerTap) {
				wizardMessages.newMessage(messageType.finger_tap);
			} else if (settingsArr[inx].t == settingsType.rate) {
				wizardMessages.newMessage(messageType.rate, messageType.rateIt);
			} else if (settingsArr[inx].t == settingsType.lowQuality) {
				wizardMessages.newMessage(messageType.low_quality);
			} else if (settingsArr[inx].t == settingsType.noAds) {
				if ((saveData.data.settings.getSettingsType() & settingsType.noAds) > 0) {
					wizardMessages.newMessage(messageType.no_ads);
				} else {
					wizardMessages.newMessage(messageType.no_ads_buy);
				}
			} else if (settingsArr[inx].t == settingsType.copyright) {
				wizardMessages.newMessage(messageType.copyright);
			} else {
				wizardMessages.newMessage(messageType.settings_info);
			}
			
			itemName.transform.localScale = Vector3.zero;
			itemDesc.transform.localScale = Vector3.zero;
			if (subState == menuState.open) {
				for (int n=0; n<itemMenu.itemSlots.Count; n++) {
					itemMenu.itemSlots[n].transform.localScale = Vector3.zero;
				}
			}

		} else {
			for (int n=0; n<itemMenu.itemSlots.Count; n++) {
				if (settingsArr.Count > n && settingsArr[n].text != string.Empty && n == inx) {
					itemMenu.itemSlots[n].transform.localScale = Vector3.Lerp(itemMenu.itemSlots[n].transform.localScale, itemMenu.itemSlots[n].origScale*0.55f, Time.deltaTime*lerpVal);
				} else {
					itemMenu.itemSlots[n].transform.localScale = Vector3.Lerp(itemMenu.itemSlots[n].transform.localScale, itemMenu.itemSlots[n].origScale, Time.deltaTime*lerpVal);
				}
			}
		}

		if (inx >= 0 && inx < settingsArr.Count && subState != menuState.open) {
			itemName.transform.localScale = Vector3.Lerp(itemName.transform.localScale, itemName.origScale, Time.deltaTime*lerpVal);
			itemDesc.transform.localScale = Vector3.Lerp(itemDesc.transform.localScale, itemDesc.origScale, Time.deltaTime*lerpVal);
			// An unbought no-ads entry pulses its description by ±5% at 7.5 rad/s. This starts 0.5
			// s after iaps.loadingTime and does not run while the wizard shows the OK message.
			if (settingsArr[inx].t == settingsType.noAds && (saveData.data.settings.getSettingsType() & settingsArr[inx].t) <= 0 && wizardMessages.currentMessage.currentType2 != messageType.wizardOK) {
				if (Time.time-iaps.loadingTime > 0.5) {
					itemDesc.transform.localScale = itemDesc.origScale*(1+Mathf.Sin(Time.time*7.5f)*0.05f);
				}
			}
			// Unlike the quest menu, texts are rebuilt every frame with a valid selection, so
			// changes to saved settings show at once.
			updateItems(inx);
			if (inx != lastItem) {
				sound.itemUnlocked();
			}
		}
		lastItem = inx;
	}

	public static int getItemInx(settingsType t) {
		for (int n=0; n<settingsArr.Count; n++) {
			if (settingsArr[n].t == t) {
				return n;
			}
		}
		return -1;
	}
	public static int getItemInx() {
		// Same slot math as the quest menu: 0.15 per slot, half a slot added to round, clamped to
		// 0..Count-1.
		return (int)Mathf.Min(settingsArr.Count-1, Mathf.Max(0, (-itemsList.transform.localPosition.x+(0.15f/2))/0.15f));
	}

	public static void autoSlideBar() {
		// 0.015 * 1.5 = 0.0225, the quest menu's limit. Below 0.0025 the list eases to slot inx;
		// otherwise it coasts and quarters its speed past either end.
		float max = 0.015f*1.5f;
		menuBarVel = Mathf.Max(-max, Mathf.Min(menuBarVel, max));
		menuBarVel *= 0.99f;
		int inx = getItemInx();
		inx = Mathf.Max(0, Mathf.Min(settingsArr.Count-1, inx));
		if (Mathf.Abs(menuBarVel) < 0.0025) {
			Vector3 pos = itemsList.transform.localPosition;
			pos.x = Mathf.Lerp(pos.x, inx*-0.15f, Time.deltaTime*10);
			itemsList.transform.localPosition = pos;
		} else {
			Vector3 pos = itemsList.transform.localPosition;
			pos.x += menuBarVel;
			if (pos.x > 0) {
				menuBarVel *= 0.25f;
			} else if (pos.x < -(settingsArr.Count-1)*0.15) {
				menuBarVel *= 0.25f;
			}
			itemsList.transform.localPosition = pos;
		}
		setItem();
	}

	public static int lastItem = 0;
	/// <summary>
	/// Set by a press on the close button and cleared each time the menu opens.
	/// </summary>
	public static bool manualClose = false;
	public static bool update() {
		if (state == menuState.init) {
			manualClose = false;
			Vector3 origPos = itemsRoot.origPos;
			origPos.y = 1.5f;
			itemsRoot.trans.localPosition = origPos;
			itemsRoot.go.SetActive(true);
			state = menuState.open;
			Vector3 pos1 = itemsList.transform.localPosition;
			// With a remembered setting the list opens on it. Otherwise the list starts one slot
			// to the right (x 0.15), which still selects index 0, and autoSlideBar eases it to 0.
			if (lastSetting != settingsType.none) {
				updateItems(getItemInx(lastSetting));
				pos1.x = -getItemInx(lastSetting)*0.15f;
			} else {
				updateItems(0);
				pos1.x = 0.15f;
			}
			itemsList.transform.localPosition = pos1;
			setItem();
			subState = menuState.open;
		} else if (state == menuState.open) {
			itemMenu.itemCloseButton.set(!iaps.purchaseInProgress);
			itemDesc.bounce();

			Vector3 pos = itemsRoot.trans.localPosition;
			pos.y = itemsRoot.origPos.y;
			itemsRoot.trans.localPosition = Vector3.Lerp(itemsRoot.trans.localPosition, pos, Time.deltaTime*15);
			setItem();
			wizardMessages.button1.bounce();
			if (subState == menuState.open) {
				menuBarVel = 0;
				lastMenuX = itemsList.transform.localPosition.x;
				// Input waits until the root has settled within 0.05 of rest, then until the
				// opening press is released.
				if (Mathf.Abs(itemsRoot.trans.localPosition.y-itemsRoot.origPos.y) < 0.05) {
					subState = menuState.waitForNoInput;
				}
				return true;
			}

			if (subState == menuState.waitForNoInput) {
				if (!Input.GetMouseButton(0)) {
					subState = menuState.waitForInput;
				}
			} else if (subState == menuState.waitForInput) {
				// moveDelta sums the drag distance of the next press; it is reset here so a tap
				// can be told apart from a slide.
				moveDelta = 0;
				if (Input.GetMouseButton(0)) {
					// While a purchase runs, presses do nothing but wait for release.
					if (iaps.purchaseInProgress) {
					} else if (itemMenu.itemCloseButton.guiText.enabled && itemMenu.itemCloseButton.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						// The close button only sets manualClose and hides the wizard message;
						// state is not changed here.
						manualClose = true;
						if (wizardMessages.state == messageState.show) {
							wizardMessages.state = messageState.hide;
						}
					} else if (wizardMessages.currentMessage.currentType2 == messageType.restoreIt && wizardMessages.button1.guiTexture.enabled && wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						sound.play(sound.thisScript.gui_button_press);
						subState = menuState.waitForBounce;
						nextState = menuState.waitForRestore;
						wizardMessages.button1.bounceInx = 0;
						return true;
					} else if (wizardMessages.currentMessage.currentType2 == messageType.getIt && wizardMessages.button1.guiTexture.enabled && wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						sound.play(sound.thisScript.gui_button_press);
						subState = menuState.openURL;
						wizardMessages.button1.bounceInx = 0;
						return true;
					} else if (wizardMessages.currentMessage.currentType2 == messageType.rateIt && wizardMessages.button1.guiTexture.enabled && wizardMessages.button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						sound.play(sound.thisScript.gui_button_press);
						subState = menuState.openURL;
						wizardMessages.button1.bounceInx = 0;
						return true;
					} else if (itemsBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						lastTouchPos = Input.mousePosition;
						startPos = Input.mousePosition;
						subState = menuState.slideBar;
						return true;
					}
					subState = menuState.waitForNoInput;
				}
				autoSlideBar();
			} else if (subState == menuState.waitForBounce) {
				// For no-ads the description itself is the pressed button, so its bounce must end
				// before the purchase starts. A restore waits on the wizard button instead.
				if (nextState == menuState.waitForPurchase) {
					if (itemDesc.bounce()) {
					} else {
						iaps.initPurchase("no_ads");
						subState = nextState;
					}
				} else if (nextState == menuState.waitForRestore) {
					if (!wizardMessages.button1.bounce()) {
						iaps.initRestore();
						subState = nextState;
					}
				}
			} else if (subState == menuState.waitForRestore) {
				// Restore and purchase keep the player locked in the read state until processIAP
				// reports completion. lastItem -1 then forces a rebuild.
				player.purchaseLock = true;
				player.state = playerState.read;
				if (iaps.processIAP()) {
					lastItem = -1;
					setItem();
					updateItems(lastItem);
					subState = menuState.open;
				}
			} else if (subState == menuState.waitForPurchase) {
				player.purchaseLock = true;
				player.state = playerState.read;
				if (iaps.processIAP()) {
					lastItem = -1;
					setItem();
					updateItems(lastItem);
					subState = menuState.open;
				}
				itemCurrency.set(false);
				// This is rewritten every frame while waiting, so the description reads Loading...
				// and the price stays hidden until later updateItems calls replace them.
				itemDesc.guiText.text = "Loading...";
			} else if (subState == menuState.slideBar) {
				if (!Input.GetMouseButton(0)) {
					bool b = false;
					// On release, a tap counts only if the finger ends over the description hit
					// box or the centred slot, the summed drag stays under 0.025 screen widths,
					// and the end point lies within 1% of screen width of the touch-down x; on a
					// 1000 px screen that is 10 px.
					if (itemDesc.guiText.enabled && itemDesc.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						b = true;
					} else if (itemDesc.guiText.enabled && itemMenu.itemSlots[getItemInx()].guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
						b = true;
					}
					if (Mathf.Abs(moveDelta) < 0.025 && b) {
						if (Mathf.Abs(Input.mousePosition.x-lastTouchPos.x) < Screen.width*0.01f) {
							int inx = getItemInx();
							itemDesc.bounceInx = 0;
							// No-ads is never toggled here. If it is not yet owned (disableAds not
							// 1), the purchase bounce starts. Other settings pass their flag to
							// setSettings.
							if (settingsArr[inx].t == settingsType.noAds) {
								if (saveData.data.disableAds.getVal() != 1) {
									subState = menuState.waitForBounce;
									nextState = menuState.waitForPurchase;
									return true;
								}
							} else {
								saveData.data.setSettings(settingsArr[inx].t);
							}
							updateItems(inx);
							// updateItems above ran before the increment, so the next frame's
							// setItem redraws with the new level. Levels cycle 0, 1, 2, 0, are
							// saved, and setSensitivity recomputes the threshold.
							if (settingsArr[inx].t == settingsType.fingerSensitivity) {
								saveData.data.sensitivity++;
								if (saveData.data.sensitivity >= 3) {
									saveData.data.sensitivity = 0;
								}
								saveData.save();
								lastItem = -1;
								setSensitivity();
							} else if (settingsArr[inx].t == settingsType.screenOrientation) {
								// Orientation cycles the same way and is applied at once through
								// setOrientation.
								saveData.data.screenOrientation++;
								if (saveData.data.screenOrientation >= 3) {
									saveData.data.screenOrientation = 0;
								}
								saveData.save();
								lastItem = -1;
								setOrientation();
							}
							sound.guiButtonPress();
						}
					}
					subState = menuState.waitForInput;
					return false;
				}
				// Drag handling matches the quest menu. moveDelta also accumulates the absolute
				// fraction of screen width moved, for tap detection.
				float d = Input.mousePosition.x-startPos.x;
				startPos = Input.mousePosition;
				Vector3 listPos = itemsList.transform.localPosition;
				listPos.x += d/Screen.width;
				itemsList.transform.localPosition = listPos;

				d /= Screen.width;
				if ((menuBarVel < 0 && d > 0) || (menuBarVel > 0 && d < 0) || d == 0) {
					menuBarVel = Mathf.Lerp(menuBarVel, d, Time.deltaTime*15);
				} else {
					menuBarVel = d;
				}
				menuBarVel = Mathf.Max(-0.0175f, Mathf.Min(menuBarVel, 0.0175f));
				lastMenuX = d;
				moveDelta += Mathf.Abs(d);
				return true;
			} else if (subState == menuState.openURL) {
				// The link opens only after the button's bounce has run past bounceVals. The
				// current wizard message type picks the link; the rate link comes from
				// remoteUpdate.rateURL.
				if (wizardMessages.button1.bounceInx >= GUIItem.bounceVals.Length || wizardMessages.button1.bounceInx < 0) {
					if (wizardMessages.currentMessage.currentType == messageType.beanboy_info) {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.quanolix.beanboy");
					} else if (wizardMessages.currentMessage.currentType == messageType.junglemoose_info) {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.quanolix.junglemoose");
					} else if (wizardMessages.currentMessage.currentType == messageType.rate) {
						Application.OpenURL(remoteUpdate.rateURL);
					}
					subState = menuState.waitForNoInput;
				}
				return true;
			}
		} else if (state == menuState.close) {
			// lastItem -1 makes the next open treat its selection as new. The list returns to its
			// first slot, and the root slides up and is deactivated above y 1.3.
			lastItem = -1;
			Vector3 pos1 = itemsList.origPosition;
			pos1.x = 0;
			itemsList.transform.localPosition = pos1;
			Vector3 pos = itemsRoot.trans.localPosition;
			pos.y = 1.5f;
			itemsRoot.trans.localPosition = Vector3.Lerp(itemsRoot.trans.localPosition, pos, Time.deltaTime*6.5f);
			if (itemsRoot.trans.localPosition.y > 1.3) {
				itemsRoot.go.SetActive(false);
				state = menuState.none;
			}
		}
		return false;
	}
}
