/*
 * Runs the wizard's speech bubble: it picks a random line from static string pools, wraps it in
 * color tags, and animates a bubble and up to three buttons in and out of view. A caller asks for
 * a message through newMessage, which builds the text, sets the button layout and stores the
 * requested type in currentMessage.targetType while currentType is left at none. On the next
 * frame, update sees that the two types differ, plays a sound, switches to the show state and
 * eases everything into place. Each frame after that, update checks the close-type flags to decide
 * when the bubble slides away. setup must run first because it looks up every GUI object used
 * here. All state is static and shared: sb is reused by every text builder, and the last* fields
 * hold the message that a quit prompt interrupted so it can be shown again.
 */
using UnityEngine;

public class wizardMessages : MonoBehaviour
{

    /// <summary>
    /// Root of the bubble. Its local y is eased toward origLocalPos while showing and toward -0.25
    /// while hiding, and the object is deactivated once y drops below -0.15.
    /// </summary>
    public static gameAsset questInfoRoot;
    /// <summary>
    /// The wizard's mouth. update rewrites only its y scale, taken from origScale, to animate
    /// talking.
    /// </summary>
    public static gameAsset questInfoWizardMouth;
    /// <summary>
    /// Label that receives the string from getMessageText. Its origPos is captured in setup because
    /// restartMenu moves it down and every newMessage puts it back.
    /// </summary>
    public static gameAsset questInfo_Text;
    public static gameAsset questInfo_backdrop;

    /// <summary>
    /// Padding strings appended to the ends of some lines in canBuyRevive, gameCenterError,
    /// newCollectable and the tutorial texts.
    /// </summary>
    public static string space = "¸";
    public static string space2 = "¸¸";
    public static string space3 = "¸¸¸";

    /// <summary>
    /// button1 and button2 form a pair: for two-button layouts they sit at x -0.025 and 0.16, and
    /// button1 moves alone to the center at x 0.075. button3 is the single wizard OK or No button
    /// and is placed at its origPosition.
    /// </summary>
    public static GUIItem button1;
    public static GUIItem button2;
    public static GUIItem button3;

    /// <summary>
    /// Time.time when the current message last started showing. The mouth animation measures its
    /// two-second talk and pause cycle from this value.
    /// </summary>
    public static float time;
    /// <summary>
    /// show while the bubble is visible or sliding up, hide while it slides down, and none once it
    /// is below -0.15 and deactivated.
    /// </summary>
    public static messageState state;

    /// <summary>
    /// currentType is the type on screen and targetType is the type requested. update treats any
    /// difference between them as a request to show, and initMessage copies target into current.
    /// currentType2 and targetType2 hold the button layout in the same way.
    /// </summary>
    public static message currentMessage = new message();

    /// <summary>
    /// Shared buffer. getMessageText clears it on entry and the color helpers append to it, so its
    /// contents are valid only until the next getMessageText call.
    /// </summary>
    public static System.Text.StringBuilder sb = new System.Text.StringBuilder();

    /// <summary>
    /// Horizontal, normalized travel direction captured by initMessage. Once the player heads more
    /// than 45 degrees away from it, a rotate-close message stops being kept open.
    /// </summary>
    public static Vector3 playerDir;

    /// <summary>
    /// Records the xOffset most recently passed to setBuyButtons.
    /// </summary>
    public static float lastButtonOffset;

    /// <summary>
    /// newMessage clears both flags. setBuyButtons sets them again: buy to true, and earn from
    /// whether an incentivised ad is ready. The toll handler in update accepts a press only on a
    /// button whose flag is set.
    /// </summary>
    public static bool buyButtonEnabled;
    public static bool earnButtonEnabled;

    /// <summary>
    /// Time of the last ad-readiness poll. Unforced setBuyButtons calls poll at most once every 0.5
    /// seconds.
    /// </summary>
    public static float lastBuyButtonUpdate;

    /// <summary>
    /// Snapshot of the most recent non-quit request and the menu states at that time. After the
    /// player answers No to the quit prompt, update replays it through newMessage. The hide branch
    /// of update resets lastType to none, so a message that has already closed is not replayed.
    /// </summary>
    public static messageType lastType;
    public static messageType lastType2;
    public static moodType lastMood;
    public static messageCloseType lastCloseType;
    public static bool lastShake;
    public static messageState lastState;
    public static menuState lastSubState;
    public static menuState lastNextState;

    /// <summary>
    /// Input state machine for bubbles with buttons. waitForNoInput lasts until the touch is
    /// released, then waitForInput looks for a press on a button, then waitForBounce lets the
    /// button animate before nextState's action runs. newMessage resets this to waitForNoInput so
    /// that a finger already down cannot click a new button.
    /// </summary>
    public static menuState subState;
    public static menuState nextState;

    /// <summary>
    /// Seconds of shaking left. It is copied from currentMessage.shakeTime, which newMessage sets
    /// to 1 when shake is requested, and counts down by _setup.deltaTime. A value of -1 or 0 means
    /// no shake.
    /// </summary>
    public static float shakeTime = -1;
    /// <summary>
    /// Drives the alternating buy label. Every 2 seconds currencyInx flips between 0 (coin amount)
    /// and 1 (price), and currencyBounceInx restarts at 0. It then steps through GUIItem.scaleVals
    /// at one index per 0.066 seconds to pulse the text. -1 means no pulse is running.
    /// </summary>
    public static float lastCurrencyBounce;
    public static float currencyBounceInx = -1;
    public static int currencyInx;

	// QUEST MESSAGES
    public static string[] tutorial = { "Tap the arrows to move." + "\n" + "<color=#ffd237>Move near objects to interact.</color>" };

	// NORMAL MESSAGES
	public static string[] basicGreeting = {
		color.hexGreen + "Welcome, wanderer!" + "\n" + color.hexEnd +
		"Go find my lost "  + color.hexGold + "coins" + "\n" + color.hexEnd +
		"and " + color.hexPurple + "artifacts" + color.hexEnd + "!",

		color.hexGreen + "Greetings traveler!" + "\n" + color.hexEnd +
		"Have you found all my"  + "\n" +
		color.hexGold + "coins" + color.hexEnd  + " and " + color.hexPurple + "artifacts" + color.hexEnd + " yet?",

		color.hexGreen + "Good day to you!" + "\n" + color.hexEnd +
		"I hope you're able to find" + "\n" +
		"all of my " + color.hexGold + "coins" + color.hexEnd  + " and " + color.hexPurple + "artifacts" + color.hexEnd + "!",
	};

	/// <summary>
	/// First line of the greeting_won message, in blue. A line from congrats follows it in green.
	/// </summary>
	public static string[] greetingHappy = {
		"Hey! Good to see you again!",
		"Welcome back!",
		"Hey, long time no see!",
		"Hey pal!",
		"Hello again!",
	};

	/// <summary>
	/// Single help entry for swipe trouble. getMessageText has no case that reads it.
	/// </summary>
	public static string[] swipeHelp = {
		"Having trouble with swipes?" + "\n" +
		"Try enabling " + color.hexGreen + "continuous drag mode" + color.hexEnd + "\n" +
		"in the settings menu",
	};



	/// <summary>
	/// Red first line of greeting_died. It is followed by advice when the current quest has more
	/// than 3 deaths, and by disuade otherwise.
	/// </summary>
	public static string[] greetingSad = {
		"Oh, having a hard time?",
		"Hmm...having difficulties?",
		"Yikes, is it too hard?",
		"It seems you're having troubles...",
		"Is this quest too difficult?",
	};

	/// <summary>
	/// Second, green line of greeting_won.
	/// </summary>
	public static string[] congrats = {
		"Congratulations!" + "\n" +  "Now try another quest!",
		"You made it!" + "\n" +  "Now try another quest!",
		"You have accomplished a great feat!" + "\n" +  "Now try a different quest!",
		"I'm so glad you returned!" + "\n" +  "Now try a different quest!",
		"You did a great job!" + "\n" +  "Now try another quest!",
	};

	/// <summary>
	/// Used for greeting_died from the fourth death on, since the check is currentDeaths &gt; 3.
	/// </summary>
	public static string[] advice = {
		"Perhaps you should " +  color.hexGreen + "equip"  + color.hexEnd + " one" + "\n" +
		"of the " + color.hexGreen + "items" + color.hexEnd + " in those " + color.hexGreen + "three chests?" + color.hexEnd,  

		"You can " + color.hexGreen + "step forward" + color.hexEnd + "\n" +
		"to " + color.hexGreen + "select another quest." + color.hexEnd,

		"Maybe you should "  + color.hexGreen + "equip an item" + "\n" + color.hexEnd + " found in those " + color.hexGreen + "three chests?" + color.hexEnd,

		"I suggest you " + color.hexGreen + "step forward" + "\n" + color.hexEnd + "and" + color.hexGreen + " select a different quest" + color.hexEnd,

		"It might be a good idea to" + "\n" + color.hexGreen + "step forward " + color.hexEnd + "and " + color.hexGreen + "select a new quest" + color.hexEnd,

		"Check the " + color.hexGreen + "three chests" + color.hexEnd + " over" + "\n" +
		"there for " + color.hexGreen + "helpful items." + color.hexEnd,


	};

	/// <summary>
	/// Used for greeting_died while the current quest has 3 or fewer deaths.
	/// </summary>
	public static string[] disuade = {
		"That looked painful.",
		"Was that as painful as it looked?",
		"I would not recommend" + "\n" + "dying that way again.",
		"That didn't go according to plan.",
		"Maybe you should try" + "\n" +  " a different approach?",
		"I guess practice makes perfect.",
		"I didn't say this" + "\n" + "would be easy...",
		"You may not be the" + "\n" + "chosen one after all...",
	};

	/// <summary>
	/// Each death pool is picked by its own dead_* message type and always wrapped in red. Every
	/// entry ends with two line breaks.
	/// </summary>
	public static string[] deathFall = {
		"You just fell to your death!" + "\n\n",
		"You've fallen to your doom!" + "\n\n"
	};

	public static string[] deathDrown = {
		"You've just drowned!" + "\n\n",
		"You've gone to sleep with the fish!" + "\n\n",
		"Oh no! You can't swim!" + "\n\n"
	};

	public static string[] deathLava = {
		"You were engulfed by lava!" + "\n\n",
		"You've gone swimming in lava!" + "\n\n",
		"You can't swim in lava!" + "\n\n"
	};

	public static string[] deathChainsaw = {
		"You were filleted by a blade!" + "\n\n",
		"You were hacked to death!" + "\n\n",
	};

	public static string[] deathFire = {
		"You were set ablaze!" + "\n\n" ,
		"You were burned alive!" + "\n\n" ,
	};

	public static string[] deathGate = {
		"You were impaled by a gate!" + "\n\n",
		"You were punctured by a gate!" + "\n\n",
	};

	public static string[] deathSpikes = {
		"You were skewered by a spike!" + "\n\n",
		"You were impaled by a spike!" + "\n\n",
	};

	public static string[] deathSaw = {
		"You were sliced by a saw!" + "\n\n",
		"You were cut by a saw!" + "\n\n",
	};

	public static string[] deathSkeleton = {
		"You were pierced by an arrow!" + "\n\n",
		"You were hit with a pointy arrow!" + "\n\n",
		"You took an arrow to the knee!" + "\n\n",
	};

	public static string[] deathSpider = {
		"You were bitten by a big spider!" + "\n\n",
		"You've been eaten by spiders!" + "\n\n",
		"You've become a spider's lunch!" + "\n\n",
	};

	public static string[] deathSword = {
		"You were chopped by a big axe!" + "\n\n",
		"You were whacked with an axe!" + "\n\n",
	};

	/// <summary>
	/// Picked for dead_turbine, whatever its wording says.
	/// </summary>
	public static string[] deathTurbine = {
		"You were sliced by a sword!" + "\n\n",
		"You were slashed by a blade!" + "\n\n",
	};

	public static string[] deathLaser = {
		"You were zapped by a laser!" + "\n\n",
		"You were pulverized by a laser!" + "\n\n",
		"You were hit with a laser!" + "\n\n",
};

	/// <summary>
	/// Shown for collectable_info. Like the other single-entry pools, getStr always returns its one
	/// string.
	/// </summary>
	public static string[] collectableInfo = {
		"Swipe the menu " + color.hexGreen + "left" + color.hexEnd + " or " + color.hexGreen + "right" + color.hexEnd + "\nto view the artifacts.",
	};

	/// <summary>
	/// Shown for heart_info. The glyphs inside the red and grey color tags come from the font in
	/// use.
	/// </summary>
	public static string[] heartInfo = {
		"Each " + color.hexPurple + "artifact" + color.hexEnd +  " you retrieve" + "\n" +
		"gives you an extra " + color.hexRed + "half heart: —" + color.hexEnd + color.hexGreyDark + "˜" + color.hexEnd + "\n" +
		"Each " + color.hexRed + "full heart —˜" + color.hexEnd +  " helps you survive!"
	};

	/// <summary>
	/// Shown for item_info.
	/// </summary>
	public static string[] itemInfo = {
		"Swipe the menu " + color.hexGreen + "left" + color.hexEnd + " or " + color.hexGreen + "right" + color.hexEnd + "\nto equip your items."
	};

	/// <summary>
	/// Shown for item_equip.
	/// </summary>
	public static string[] itemEquip = {
		"This item is now equipped!",
	};

	/// <summary>
	/// Shown for quest_info.
	/// </summary>
	public static string[] questInfo = {
		"Swipe the menu " + color.hexGreen + "left" + color.hexEnd + " or " + color.hexGreen + "right" + color.hexEnd +  " to\nselect your quest!",
	};

	/// <summary>
	/// Shown for settings_info.
	/// </summary>
	public static string[] settingsInfo = {
		"Swipe the menu " + color.hexGreen + "left" + color.hexEnd + " or " + color.hexGreen + "right" + color.hexEnd +  " to\nview available settings and info."
	};

	public static string[] beanboyInfo = {
		"Have you played " + color.hexGreen + "Bean Boy" + color.hexEnd + "?" + "\n\n"
	};

	public static string[] junglemooseInfo = {
		"Have you played " + color.hexGreen + "Jungle Moose" + color.hexEnd + "?" + "\n\n"
	};


	/// <summary>
	/// Shown for new_update. When it is paired with the getIt layout, update opens
	/// remoteUpdate.updateURL after button1 is pressed and its bounce ends.
	/// </summary>
	public static string[] newUpdate = {
		color.hexGrey + "The " + color.hexEnd + color.hexGold + "Quest " + color.hexEnd + color.hexPurple + "Keeper" + color.hexEnd + color.hexGreen + " has an update!" + color.hexEnd + "\n\n" ,
	};

	/// <summary>
	/// Shown for screenOrientation_info.
	/// </summary>
	public static string[] screenOrientationInfo = {
		"Tap the icon to change\nscreen orientation settings."
	};

	/// <summary>
	/// Shown for the rate message type.
	/// </summary>
	public static string[] Rate = {
		color.hexGreen + "I hope you've enjoyed playing!" + "\n\n" + color.hexEnd ,
	};

	/// <summary>
	/// Shown for low_quality.
	/// </summary>
	public static string[] lowQuality = {
		"If the game runs too slow,\nenable this setting to lower\ngraphics quality and reduce lag."
	};

	/// <summary>
	/// Shown for battery_info.
	/// </summary>
	public static string[] batteryInfo = {
		"Choose this to run game at\n" + color.hexRed + "30fps" + color.hexEnd + " instead of " + color.hexGreen + "60fps" + color.hexEnd +  "\nin order to conserve battery."
	};

	/// <summary>
	/// Shown for purchase_complete, wrapped in blue around its own green tags.
	/// </summary>
	public static string[] purchaseComplete = {
     	   color.hexGreen + "Purchase complete! Thank you" + "\n" + "for your support!" + "\n" + color.hexEnd
	};

	/// <summary>
	/// Shown for restore_complete.
	/// </summary>
	public static string[] restoreComplete = {
        	color.hexGreen + "Purchases restored!" + "\n" + color.hexEnd ,
	};

	/// <summary>
	/// Green text picked for portal_enter.
	/// </summary>
	public static string[] portalEnter = {
		"Woah! You've done the impossible!" + "\n\n",
		"Yes! You are the chosen one!" + "\n\n",
		"Wow! Your skills are unmatched!" + "\n\n",
	};

	/// <summary>
	/// Each entry ends mid-sentence because getMessageText appends the quest's reward phrase and a
	/// final "!". For example: "Good luck on your quest to find" + "the big chest of coins" + "!".
	/// </summary>
	public static string[] goodLuck = {
		color.hexGreen + "Good luck" + color.hexEnd + " on your quest to find\n",
		color.hexGreen + "Have fun" + color.hexEnd + " on your quest" + "\n" + "to find ",
		color.hexGreen + "Stay safe" + color.hexEnd + " on your journey to find\n",
		color.hexGreen + "Best of luck" + color.hexEnd + " on your quest to find\n",
		color.hexGreen + "Try to stay alive" + color.hexEnd + " on your quest to\nfind ",
		color.hexGreen + "Try not to die" + color.hexEnd + " on your journey\n to get ",
		color.hexGreen + "It's dangerous to go alone!\n"  + color.hexEnd + "Hurry back if you find\n"

	};

	/// <summary>
	/// getMessageText builds the toll message inline from the quest's toll and the player's money
	/// and never reads this array.
	/// </summary>
	public static string[] toll = {
	};

	/// <summary>
	/// Red text for buy_item.
	/// </summary>
	public static string[] buyItem = {
		"You cannot afford this item yet!" + "\n\n" ,
	};

	/// <summary>
	/// Red text for buy_quest.
	/// </summary>
	public static string[] buyQuest = {
		"You cannot afford this quest yet!" + "\n\n" ,
	};

	/// <summary>
	/// Red text for buy_revive. While it shows, update calls setBuyButtons with an x offset of
	/// -0.01 so the earn and buy buttons sit slightly left.
	/// </summary>
	public static string[] buyRevive = {
		"Get extra coins to " + color.hexGreen + "revive" + color.hexEnd + " yourself..."+ "\n\n"
	};

	/// <summary>
	/// Green text for can_buy.
	/// </summary>
	public static string[] canBuy = {
	 	"Tap the purchase button" + "\n" +  " to unlock this item!" ,
	};

	/// <summary>
	/// Green text for can_buy_quest.
	/// </summary>
	public static string[] canBuyQuest = {
	 	"Tap the purchase button" + "\n" +  " to unlock this quest!" ,
	};

	/// <summary>
	/// Shown for can_buy_revive inside an outer red wrapper, with its own blue and green tags
	/// nested inside.
	/// </summary>
	public static string[] canBuyRevive = {
		"The end is near!..." + space2 + color.hexBlue + "\nTap the purchase button" + space3 + "\nabove to " + color.hexEnd + color.hexGreen + "revive " + color.hexEnd + color.hexBlue + "and continue!" +  color.hexEnd + space3
	};

	/// <summary>
	/// Green text for the revive message type.
	/// </summary>
	public static string[] revive = {
		color.hexBlue + "Through the power" + "\n" +  "of cold, hard cash..." + color.hexEnd + "\n" + "...you have been revived!",
	};

	/// <summary>
	/// Shown for can_revive.
	/// </summary>
	public static string[] canRevive = {
		"That's a " + color.hexGreen + "revive" + color.hexEnd + " block!" + "\n" +
		"You'll get a chance to" + "\n" + color.hexGreen + "revive" + color.hexEnd + " here if you die!",
	};

	/// <summary>
	/// Shown for free_revive.
	/// </summary>
	public static string[] freeRevive = {
		"It seems there was a " + color.hexRed + "bit of lag!" + color.hexEnd + "\n" +
		"To keep things fair, I'll" + "\n" + "give you a " + color.hexGold + "free revive!" + color.hexEnd ,
	};

	/// <summary>
	/// Shown for new_collectable. While this type is current, newMessage refuses every other
	/// request.
	/// </summary>
	public static string[] newCollectable = {
		"Wow! You found an " + color.hexPurple + "artifact" + color.hexEnd + "! Take" + "\n" +
		"this" + color.hexGreen + " half heart" + color.hexEnd + "! Each " + color.hexGreen + "full heart"+ color.hexEnd + space3 + "\n" +
		"you gain helps to protect you!" + space3
	};

	/// <summary>
	/// Shown for gameCenter_error.
	/// </summary>
	public static string[] gameCenterError = {
		color.hexRed + "Error connecting to: " + space2 + "\n" +
		color.hexEnd + color.hexPurple + "Game Center" + space2+color.hexEnd + "\n" +
		"Check your connection?" + space2
	};

	/// <summary>
	/// Shown for no_ads.
	/// </summary>
	public static string[] noAds = {
		color.hexGreen + "Thank you for your purchase!" + "\n" + color.hexEnd + "Popup ads are disabled."
	};

	/// <summary>
	/// Shown for no_ads_restore, and also for quest_icon_info.
	/// </summary>
	public static string[] noAdsRestore = {
		color.hexGreen + "Already purchased? Click below!" + "\n\n" + color.hexEnd
	};

	/// <summary>
	/// Shown for no_ads_buy.
	/// </summary>
	public static string[] noAdsBuy = {
		"This in-app purchase " + "\n" +
		color.hexGreen + " disables all popup ads!" + color.hexEnd
	};

	public static string[] copyRight = {
		color.hexGold + "Copyright"+ "\n" + " © Fablewood Games 2015" + color.hexEnd 
	};

	/// <summary>
	/// Blue text picked for wizard_bump.
	/// </summary>
	public static string[] wizardBump = {
		"Oof!",
		"Watch your step!",
		"Careful, now.",
		"Whoops...I'm standing here.",
		"I hope I'm not in your way!",
		"Am I in your way?",
		"Oh, excuse me",
	};

	/// <summary>
	/// Shown for fingerDrag_info.
	/// </summary>
	public static string[] fingerDragInfo = {
		"Enable this setting if you want to" + "\n" +
		"be able to change direction just"+"\n" +
		"by dragging your finger around.",
	};

	/// <summary>
	/// Shown for fingerSensitivity_info. The MED label carries an inline white color tag instead of
	/// a color field.
	/// </summary>
	public static string[] fingerSensitivityInfo = {
		"Switch between " + color.hexGreen + "HIGH" + color.hexEnd + "/" + "<color=#ffffff>MED</color>" + "/" + color.hexRed+ "LOW"+ "\n" + color.hexEnd +
		" to control how sensitive the game" + "\n" +
		"is to your finger motion.",
	};

	/// <summary>
	/// One pool for each sensitivity setting, chosen by the fingerSensitivityHigh_info,
	/// fingerSensitivityMed_info and fingerSensitivityLow_info message types.
	/// </summary>
	public static string[] fingerSensitivityHigh = {
		color.hexGreen + "HIGH sensitivity:" + "\n" + color.hexEnd +
		"Tiny finger swipes will" + "\n" + 
		"move your character",
	};

	public static string[] fingerSensitivityMed = {
		"<color=#ffffff>Med sensitivity:"+ "\n" + color.hexEnd +
		"Small finger swipes will" + "\n" + 
		"move your character",
	};

	public static string[] fingerSensitivityLow = {
		color.hexRed + "Low sensitivity:" + "\n" + color.hexEnd +
		"Normal finger swipes will" + "\n" + 
		"move your character",
	};


	/// <summary>
	/// Text for the quit prompt. While quit is the current type, newMessage ignores every request,
	/// and update runs its own press handling for button1 (quit) and button2 (stay).
	/// </summary>
	public static string[] Quit = {
		"Exit game?" + "\n\n"

	};

	/// <summary>
	/// Shown for finger_tap.
	/// </summary>
	public static string[] fingerTap = {
		color.hexGreen + "Tap to move forward." + color.hexEnd,
	};


	/// <summary>
	/// The tutorial pools each hold one entry and are shown by the matching tutorial1 to tutorial7
	/// and tutorial6b message types.
	/// </summary>
	public static string[] tutorial1 = {
		"Hello! Can anyone hear me?" + "\n" +  "If so," +  color.hexGreen + " swipe to start moving" + color.hexEnd + "\nand come find me!",
	};
	public static string[] tutorial2 = {
		"Once you start moving," + "\n" + color.hexGreen + "you can't stop until you bump" + "\n" + "into something" + color.hexEnd  + "...so be careful!"
	};

	public static string[] tutorial3 = {
		"To interact with certain objects," + "\n" +
		"just "+ color.hexGreen + "bump into them." + color.hexEnd  + " Try to " + "\n" +
		color.hexRed +  "avoid deadly obstacles " + color.hexEnd  + "though."
	};

	public static string[] tutorial4 = {
		"Oh, there you are!" + "\n" + color.hexGreen + "...I need your help!" + color.hexEnd
	};

	public static string[] tutorial5 = {
		"Through the " + color.hexGreen + "gate ahead" + color.hexEnd  + " lies great" + "\n" + "danger! But also many of my      " + space + "\n" + "missing " + color.hexGold + "coins" +  color.hexEnd + " and " + color.hexPurple + "artifacts." + color.hexEnd + "    " + space
	};

	public static string[] tutorial6 = {
		"I shall send you on many quests" + "\n" +  "to retrieve them, for I am..."  + "   " + space + "\n" + color.hexGrey + "The " + color.hexEnd + color.hexGold + "Quest " + color.hexEnd + color.hexPurple + "Keeper" + color.hexEnd + "!",
	};

	public static string[] tutorial6b = {
		"If you have " + color.hexRed + "trouble" + color.hexEnd + " swiping, you" +  "\n" +  "can adjust the controls in the    " + space + "\n" + color.hexGreen + "settings menu to the right!" + color.hexEnd + "   " + space
	};


	public static string[] tutorial7 = {
		color.hexGreen + "Good luck!" + "\n" + color.hexEnd + "May fortune shine" + "\n" + "favorably upon you!"
	};

	/// <summary>
	/// Shown for wait_for_hello.
	/// </summary>
	public static string[] waitForHello = {
		"Connecting..."
	};

	/// <summary>
	/// Shown for no_ortho.
	/// </summary>
	public static string[] noOrtho = {
		"Don't like playing diagonally?" + "\n" +
		color.hexGreen + "Enable this setting" + color.hexEnd + " to make" + "\n" +
		"the camera point "  + color.hexGreen + "top-down" + color.hexEnd
	};

    /// <summary>
    /// Must run before newMessage or update, because every static GUI reference those methods use
    /// is assigned here from GameObject.Find lookups by name. It leaves the bubble hidden, in the
    /// none state, with each button's original texture color recorded.
    /// </summary>
    public static void setup()
    {
        questInfoRoot = new gameAsset(GameObject.Find("_GUI_questInfo"),false);
        questInfoWizardMouth = new gameAsset(GameObject.Find("_GUI_questInfo_wizardHead_mouth"),false);
        questInfo_Text = new gameAsset(GameObject.Find("_GUI_questInfo_text"),false);
        // Stores the label's resting position, which newMessage restores on every call after
        // restartMenu has moved it to y -0.05.
        questInfo_Text.origPos = questInfo_Text.trans.localPosition;
        questInfo_backdrop = new gameAsset(GameObject.Find("_GUI_questInfo_backdrop"),false);

        // Places the bubble at y -0.25, the same spot the hide branch of update slides it to, so
        // the first message rises from out of view.
        Vector3 downPos = questInfoRoot.trans.localPosition;
        downPos.y = -0.25f;
        questInfoRoot.trans.localPosition = downPos;

        state = messageState.none;
        // Mouth cycle starts counting from setup time until the first message resets it.
        time = Time.time;

        // Each button has a text child and a box child with the same names. The box's original
        // color is cached; newMessage resets button1's box to it.
        button1 = new GUIItem(GameObject.Find("_GUI_items_button1"));
        button1.guiText = button1.transform.Find("_GUI_items_button_text").guiText;
        button1.guiTexture = button1.transform.Find("_GUI_items_button_box").guiTexture;
        button1.origTextureColor = button1.guiTexture.color;

        button2 = new GUIItem(GameObject.Find("_GUI_items_button2"));
        button2.guiText = button2.transform.Find("_GUI_items_button_text").guiText;
        button2.guiTexture = button2.transform.Find("_GUI_items_button_box").guiTexture;
        button2.origTextureColor = button2.guiTexture.color;

        button3 = new GUIItem(GameObject.Find("_GUI_items_button3"));
        button3.guiText = button3.transform.Find("_GUI_items_button_text").guiText;
        button3.guiTexture = button3.transform.Find("_GUI_items_button_box").guiTexture;
        button3.origTextureColor = button3.guiTexture.color;

    }

    /// <summary>
    /// Fills in the labels for the buy-menu pair. button2 shows either the coin amount or the store
    /// price depending on currencyInx, and button1 always shows the ad reward value.
    /// </summary>
    public static void setBuyButtonsText()
    {
        // 0 shows "Buy ±" plus the remote coin amount; 1 shows iaps.coins500Price. update flips
        // between them every 2 seconds.
        if (currencyInx == 0)
        {
            button2.guiText.text = "Buy  ±" + remoteUpdate.purchaseCoinsAmount.getVal(); 
        }
        else
        {
            button2.guiText.text = iaps.coins500Price;
        }
        button1.guiText.text = "Earn  ±" + remoteUpdate.incentivizedAdValue.getVal() + "!";
    }

    /// <summary>
    /// Arranges the earn and buy buttons. With force set, or when more than 0.5 seconds have passed
    /// since the last poll, it asks whether an incentivised ad is ready. If one is, both buttons
    /// ease toward x -0.025 + xOffset and 0.16 + xOffset; for example, xOffset -0.01 gives -0.035
    /// and 0.15. If not, button1 is hidden and button2 snaps to the center at 0.07.
    /// </summary>
    public static void setBuyButtons(bool force, float xOffset)
    {
        if (force || Time.time - lastBuyButtonUpdate > 0.5f)
        {
            lastBuyButtonUpdate = Time.time;
            earnButtonEnabled = unityAds.incentivisedAdIsReady(); 
        }
        // The buy button is set enabled on every call, so button2 always gets the gold colors
        // below.
        buyButtonEnabled = true;


        lastButtonOffset = xOffset;
        button2.set(true);
        if (!buyButtonEnabled)
        {
            button2.guiTexture.color = color.rgb(30, 30, 50);
            button2.guiText.color = color.rgb(60, 45, 20);
        }
        else
        {
            button2.guiTexture.color = color.rgb(235, 170, 5);
            button2.guiText.color = color.rgb(255, 210, 55);
        }

        button1.set(true);
        if (earnButtonEnabled)
        {
            button1.guiTexture.color = color.rgb(65, 250, 45);
            button1.guiText.color = color.rgb(130, 255, 115);
            button1.guiText.enabled = true;

            Vector3 localPos = button1.transform.localPosition;
            localPos.x = -0.025f + xOffset;
            // Lerp factor _setup.deltaTime * 15 closes about a quarter of the remaining gap per
            // frame at 60 fps, so the buttons glide in as they are called each frame from update.
            button1.transform.localPosition = Vector3.Lerp(button1.transform.localPosition, localPos, _setup.deltaTime * 15);

            localPos = button2.transform.localPosition;
            localPos.x = 0.16f + xOffset;
            button2.transform.localPosition = Vector3.Lerp(button2.transform.localPosition, localPos, _setup.deltaTime * 15);

        }
        else
        {
            // With no ad ready, button1 is turned off and its text disabled. It is also moved onto
            // button2's center position so it cannot sit elsewhere on screen.
            button1.set(false);
            button1.guiTexture.color = color.rgb(0, 13, 0);
            button1.guiText.color = color.rgb(60, 45, 20);
            button1.guiText.enabled = false;

            Vector3 localPos = button2.transform.localPosition;
            localPos.x = 0.07f;
            button2.transform.localPosition = localPos;
            button1.transform.localPosition = localPos;


        }

    }

    /// <summary>
    /// Queues a message of type t with button layout t2, mood m, close rule ct and optional shake.
    /// The text is built immediately, but the bubble only appears on the next update, because this
    /// method leaves currentType at none and sets targetType to t. Without forceNew, a request for
    /// the type already shown is dropped. Every call hides all three buttons before the t2 branch
    /// turns on the ones it needs.
    /// </summary>
    public static void newMessage(messageType t, messageType t2 = messageType.none, moodType m = moodType.info, messageCloseType ct = messageCloseType.rotate, bool forceNew = true, bool shake = false)
    {
        // During a purchase only wizardOK layouts get through; every other request is dropped.
        if (player.purchaseLock && t2 != messageType.wizardOK)
            return;
        // A quit prompt or a new-collectable message cannot be replaced until it clears.
        if (currentMessage.currentType == messageType.quit)
            return;

        if (currentMessage.currentType == messageType.new_collectable)
            return;

        // Every non-quit request is recorded, even one blocked by the restartMenu check just
        // below. This lets the quit prompt's No branch restore it later.
        if (t != messageType.quit)
        {
            lastType = t;
            lastType2 = t2;
            lastMood = m;
            lastCloseType = ct;
            lastShake = shake;
            lastState = state;
            lastSubState = subState;
            lastNextState = nextState;
	
            // A restart menu on screen blocks any non-quit request; a quit prompt can still open
            // over it.
            if (currentMessage.currentType2 == messageType.restartMenu)
                return;

        }


        if (currentMessage.currentType != t || forceNew)
        {
            // Forces the touch to be released before any of the new buttons can register a press.
            subState = menuState.waitForNoInput;
        }
        else
            return;


        if (forceNew)
        {
            // Clearing both types before initMessage ensures update treats the request as new even
            // when t matches the type already shown.
            currentMessage.currentType = messageType.none;
            currentMessage.currentType2 = messageType.none;
            questInfo_Text.guiText.text = getMessageText(t);
            initMessage();

        }
        else
        {
            if (currentMessage.targetType != currentMessage.currentType)
            {
                questInfo_Text.guiText.text = getMessageText(t);
            }
            questInfo_Text.guiText.text = getMessageText(t);
            initMessage();
        }

        // Restarts the buy-label cycle on the coin amount with no pulse running, and counts the
        // next 2-second swap from now.
        currencyBounceInx = -1;
        lastCurrencyBounce = Time.time;
        currencyInx = 0;

        currentMessage.mood = m;
        questInfo_Text.trans.localPosition = questInfo_Text.origPos;
        // Leaving currentType at none while targetType is t is the signal that makes update show
        // the bubble on its next frame.
        currentMessage.currentType = messageType.none;
        currentMessage.targetType = t;
        currentMessage.targetType2 = t2;
        // The player's tile, which keeps a changeTile message open for as long as the player stays
        // on it.
        currentMessage.tile = player.getMyTile();
        currentMessage.closeType = ct;
        currentMessage.shakeTime = 0;
        // update reads a shakeTime of exactly 1 as a request to play the shake sound and shake for
        // one second.
        if (shake)
            currentMessage.shakeTime = 1;

 
        button1.set(false);
        button2.set(false);
        button3.set(false);

        // Cleared here so that only layouts that call setBuyButtons accept presses on earn or buy.
        earnButtonEnabled = false;
        buyButtonEnabled = false;
      
        button1.guiTexture.color = button1.origTextureColor;

        // Layout for yes/no: green Yes on button1 at x -0.025 and red No on button2 at x 0.16.
        if (t2 == messageType.yesNo)
        {
            button1.set(true);
            button2.set(true);

            Vector3 localPos = button1.transform.localPosition;
            localPos.x = -0.025f;
            button1.transform.localPosition = localPos;
            localPos = button2.transform.localPosition;
            localPos.x = 0.16f;
            button2.transform.localPosition = localPos;

            button1.guiText.text = color.hexGreen + "Yes" + color.hexEnd;
            button2.guiText.text = color.hexRed + "No" + color.hexEnd;

            button1.guiTexture.color = color.rgb(40, 255, 40);
            button2.guiTexture.color = color.rgb(250, 40, 40);
        }
        else if (t2 == messageType.wizardNo)
        {
            button3.set(true);
            button3.transform.localPosition = button3.origPosition;
            button3.guiText.text = color.hexRed + "No!" + color.hexEnd;

            button3.guiTexture.color = color.rgb(100, 0, 0);


        }
        else if (t2 == messageType.wizardOK)
        {
            button3.set(true);
            button3.transform.localPosition = button3.origPosition;
            button3.guiText.text = "<color=#82ff73>Ok</color>";

            button3.guiTexture.color = color.rgb(40, 135, 225);


        }
        else if (t2 == messageType.restartMenu)
        {
            // Both are turned off before this branch places them again.
            button1.set(false);
            button2.set(false);
            Vector3 localPos;
            if (gameCenter.canUseGameCenter())
            {
                localPos= button1.transform.localPosition;
                localPos.x = -0.025f;
                button1.transform.localPosition = localPos;
                localPos = button2.transform.localPosition;
                localPos.x = 0.16f;
                button2.transform.localPosition = localPos;

                button1.guiText.text = color.hexGreen + "Restart!" + color.hexEnd;
                button2.guiText.text = color.hexPurple + "Scoreboards" + color.hexEnd;

                button1.guiTexture.color = color.rgb(40, 255, 40);
                button2.guiTexture.color = color.rgb(250, 100, 225);
            }
            else
            {
                localPos = button1.transform.localPosition;
                localPos.x = 0.075f;
                button1.transform.localPosition = localPos;

                button1.guiText.text = color.hexGreen + "Restart!" + color.hexEnd;
                button1.guiTexture.color = color.rgb(40, 255, 40);
            }

            localPos = questInfo_Text.origPos;
            localPos.y = -0.05f;
            questInfo_Text.trans.localPosition = localPos;


        }
        else if (t2 == messageType.buyMenu)
        {
            setBuyButtons(true,0);

            setBuyButtonsText();
        }
        else if (t2 == messageType.getIt)
        {
            button1.set(true);
            Vector3 localPos = button1.transform.localPosition;
            localPos.x = 0.075f;
            button1.transform.localPosition = localPos;
            button1.guiText.text = color.hexGold + "Get it free!</color>";
        }
        else if (t2 == messageType.restoreIt)
        {
            button1.set(true);
            Vector3 localPos = button1.transform.localPosition;
            localPos.x = 0.075f;
            button1.transform.localPosition = localPos;
            button1.guiText.text = color.hexGold + "Restore IAP!</color>";
        }
        else if (t2 == messageType.rateIt)
        {
            button1.set(true);
            Vector3 localPos = button1.transform.localPosition;
            localPos.x = 0.075f;
            button1.transform.localPosition = localPos;
            button1.guiText.text = color.hexGold + "Click to rate</color>";
        }

    }

    /// <summary>
    /// Called just before a message becomes visible. It records the player's current row and the
    /// start time used by the close rules, copies target types into current types, and collapses
    /// the label and buttons to zero scale so update can grow them back. It also captures the
    /// horizontal travel direction that the rotate close rule compares against.
    /// </summary>
    public static void initMessage()
    {
        currentMessage.y = player.currentI;
        currentMessage.time = Time.time;
        currentMessage.currentType = currentMessage.targetType;
        currentMessage.currentType2 = currentMessage.targetType2;
        questInfo_Text.trans.localScale = Vector3.zero;
        button1.transform.localScale = Vector3.zero;
        button2.transform.localScale = Vector3.zero;
        button3.transform.localScale = Vector3.zero;

        // The vertical component is dropped before normalizing, so only turning left or right
        // counts toward the 45-degree test.
        Vector3 travelDir = player.travelDir;
        travelDir.y = 0;
        travelDir.Normalize();
        playerDir = travelDir;
    }

    /// <summary>
    /// Call once per frame after setup. First, a current/target mismatch starts a show. Then, in
    /// the show state, it animates the bubble, runs the button state machines and checks the close
    /// rules. In any other state, it slides the bubble down and clears the message types.
    /// </summary>
    public static void update()
    {
        // Set up by newMessage, which leaves currentType at none and targetType at the request.
        if (currentMessage.currentType != currentMessage.targetType)
		{
			if (currentMessage.shakeTime == 1)
				sound.playClip (sound.thisScript.message_shake, 1f, 1f);

			// shakeTime is moved to the static countdown and cleared on the message, so the shake
			// and its sound happen only once per request.
			shakeTime = currentMessage.shakeTime;
			currentMessage.shakeTime = 0;

			time = Time.time;
			// A bubble already on screen, or still sliding down, gets the refresh sound; a bubble
			// coming up from none gets the message-up sound.
			if (currentMessage.targetType != messageType.none) 
			{
				if (state == messageState.show || state == messageState.hide)
					sound.play (sound.thisScript.message_refresh);
				else
					sound.messageUp ();

				if (state == messageState.show)
				{

				}
				else
				{
					state = messageState.show;
				}

				initMessage ();
			}
		}

        Vector3 localPos = questInfoRoot.trans.localPosition;

        if (state == messageState.show)
        {
            bool overrideButtons = false;
            // Buy menus re-poll ad readiness every frame here, throttled by the 0.5-second check
            // inside setBuyButtons. The revive menu uses the -0.01 offset.
            if (currentMessage.currentType2 == messageType.buyMenu)
            {
                setBuyButtons(false,0);
                overrideButtons = true;
            }
            else if (currentMessage.currentType == messageType.buy_revive)
            {
                setBuyButtons(false,-0.01f);
                overrideButtons = true;
            }

            // Base scale for button2's text is reset each frame so the bounce multiplier below
            // never builds on itself.
            button2.guiText.transform.localScale = new Vector3(0.875f, 0.85f, 1f); 
            // The coin/price swap only runs for buy layouts when coin currency is available and
            // enabled remotely, and no purchase is in progress.
            if (!iaps.purchaseInProgress && overrideButtons && iaps.hasCoinCurrency && remoteUpdate.showCoinsCurrency)
            {
                if (Time.time - lastCurrencyBounce > 2f)
                {
                    // Rebuilt after the flip so the label matches the new currencyInx.
                    setBuyButtonsText();
                    currencyInx ++;
                    if (currencyInx > 1)
                        currencyInx = 0;
                    setBuyButtonsText();
                    lastCurrencyBounce = Time.time;
                    currencyBounceInx = 0;

                }
                // Pulse scale goes from 0.5 + scaleVals[i] * 0.5. For example, an entry of 1 gives
                // full size and 0 gives half size. Once the index passes the end of the table, the
                // text stays at its base scale.
                if (currencyBounceInx >= 0 && currencyBounceInx < GUIItem.scaleVals.Length)
                {
                    button2.guiText.transform.localScale*= 0.5f +GUIItem.scaleVals[(int)currencyBounceInx]*0.5f;
                }
                    
				currencyBounceInx += Time.deltaTime / 0.066f;

            }

            if (currentMessage.currentType2 == messageType.wizardOK)
            {
                
                // While button3 is not bouncing, it breathes by ±10% in a 5 rad/s sine wave to
                // draw attention to Ok.
                if (button3.bounceInx < 0 || button3.bounceInx >= GUIItem.bounceVals.Length)
                { 
                    button3.transform.localScale = button3.origScale * (1f + Mathf.Sin(Time.time * 5f) * 0.1f);
                }

            }

            if (!questInfoRoot.go.activeSelf)
                questInfoRoot.go.SetActive(true);


            // Label and buttons grow from the zero scale set by initMessage toward their original
            // scales at 15 * deltaTime, and the root rises at 10 * deltaTime.
            questInfo_Text.trans.localScale = Vector3.Lerp(questInfo_Text.trans.localScale, questInfo_Text.origScale, _setup.deltaTime * 15f);
            button1.transform.localScale = Vector3.Lerp(button1.transform.localScale, button1.origScale, _setup.deltaTime * 15f);
            button2.transform.localScale = Vector3.Lerp(button2.transform.localScale, button2.origScale, _setup.deltaTime * 15f);
            button3.transform.localScale = Vector3.Lerp(button3.transform.localScale, button3.origScale, _setup.deltaTime * 15f);
            questInfoRoot.trans.localPosition = Vector3.Lerp(questInfoRoot.trans.localPosition, questInfoRoot.origLocalPos, _setup.deltaTime * 10f);



            // The jitter uses real time, so it keeps running with timeScale at 0, and it adds at
            // most 0.002 on each axis to the already eased position.
            if (shakeTime > 0)
            {
                shakeTime -= _setup.deltaTime;
                float xOffset = Mathf.Sin(Time.realtimeSinceStartup * 100) * 0.002f;
                float yOffset = Mathf.Sin(Time.realtimeSinceStartup * 50) * 0.002f;
                questInfoRoot.trans.localPosition = questInfoRoot.trans.localPosition + new Vector3(xOffset, yOffset, 0);
            }

            // The bubble hides unless at least one of the close-type flags, tested below, is still
            // satisfied. closeType is a bit mask.
            bool hideBubble = true;

            Vector3 travelDir = player.travelDir;
            travelDir.y = 0;
            travelDir.Normalize();

            // rotate keeps the bubble while the player stands still or heads within 45 degrees of
            // the direction captured at show time.
            if (travelDir == Vector3.zero || Vector3.Angle(travelDir, playerDir) < 45f)
            {
                if ( (currentMessage.closeType & messageCloseType.rotate) >0)
                {
                    hideBubble = false;

                }

            }

            // Only the first condition that holds in this chain applies. The timed windows run
            // from currentMessage.time: 7 seconds for the none flag, 5 for wait5 and 2 for
            // waitShort. changeY holds while the player's row is unchanged.
            if (player.getMyTile() == currentMessage.tile && (currentMessage.closeType & messageCloseType.changeTile) >0)
            {

                hideBubble = false;

            }
            else if (Time.time - currentMessage.time < 7f && (currentMessage.closeType & messageCloseType.none) >0)
            {

                hideBubble = false;

            }
            else if (Time.time - currentMessage.time < 5f && (currentMessage.closeType & messageCloseType.wait5) >0)
            {

                hideBubble = false;

            }
            else if (Time.time - currentMessage.time < 2f && (currentMessage.closeType & messageCloseType.waitShort) >0)
            {

                hideBubble = false;

            }
            else if (currentMessage.y == player.currentI&& (currentMessage.closeType & messageCloseType.changeY) >0)
            {
                hideBubble = false;
            }


            if (hideBubble)
                state = messageState.hide;


            Vector3 mouthScale = questInfoWizardMouth.origScale;

            // The mouth talks for 2 seconds, then rests for 2, measured from time. For example, at
            // 1.5 seconds floor(0.75) is 0, which is even, so it talks. At 3 seconds floor(1.5) is
            // 1, which is odd, so the y scale is held at 0.1. During talking, the sine maps the
            // scale between 0 and 1 of the original.
            if (Mathf.Floor((Time.time - time) / 2f) % 2 == 0)
            {
                mouthScale.y *= (Mathf.Sin(Time.time * 25f) + 1) / 2f;
            }
            else
                mouthScale.y *= 0.1f;

            questInfoWizardMouth.trans.localScale = mouthScale;

            if (currentMessage.currentType == messageType.quit)
            {

                // Quit prompt input: a press is accepted only after a release. A press off both
                // buttons waits for another release.
                if (subState == menuState.waitForNoInput)
                {
                    if (!Input.GetMouseButton(0))
                        subState = menuState.waitForInput;
                }
                else if (subState == menuState.waitForInput)
                {
                    if (Input.GetMouseButton(0))
                    {
                        if (button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
                        {
                            // Returning here skips the rest of the frame so the bounce starts
                            // cleanly on the next update.
                            subState = menuState.waitForBounce;
                            nextState = menuState.quit;
                            button1.bounceInx = 0;
                            sound.play(sound.thisScript.gui_button_press);
                            return;
                        }
                        else if (button2.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
                        {
                            subState = menuState.waitForBounce;
                            nextState = menuState.dontQuit;

                            button2.bounceInx = 0;
                            sound.play(sound.thisScript.gui_button_press);

                            // Audio volume goes back to full when the player chooses to stay.
                            AudioListener.volume = 1f;

                            return;
                        }
                        else
                        {
                            subState = menuState.waitForNoInput;

                        }
                    }
                }
                else if (subState == menuState.waitForBounce)
                {
                    if (nextState == menuState.quit)
                    {
                        // bounce returns true while the button is still animating, so the action
                        // below runs only after the animation ends.
                        if (button1.bounce())
                            return;
                        Application.Quit();
                    }
                    else if (nextState == menuState.dontQuit)
                    {
                        if (button2.bounce())
                            return;
                        // Time scale is restored only if the game is not paused by its own pause
                        // menu.
                        if (!pause.paused)
                            Time.timeScale = 1;
                        // Both types are cleared so the replayed message is treated as new.
                        currentMessage.currentType = messageType.none;
                        currentMessage.targetType = messageType.none;

                        if (lastType != messageType.none)
                        {
                            // Replays the interrupted message with forceNew. The root is then
                            // dropped to -0.25 so it rises again like a fresh bubble.
                            newMessage(lastType,lastType2,lastMood,lastCloseType,true,lastShake);
                            Vector3 downPos = questInfoRoot.trans.localPosition;
                            downPos.y = -0.25f;
                            questInfoRoot.trans.localPosition = downPos;
                        }
                        else
                            state = messageState.hide;

                        // Buy layouts need their buttons forced back to the right arrangement and
                        // labels right away, instead of waiting for the throttled poll.
                        if (lastType == messageType.buy_revive)
                        {
                            setBuyButtons(true,-0.01f);
                            setBuyButtonsText();
                        }
                        else if (lastType2== messageType.buyMenu)
                        {
                            setBuyButtons(true,0);
                            setBuyButtonsText();
                        }

                    }
                }


            }
            else if (currentMessage.currentType == messageType.new_update && currentMessage.currentType2 == messageType.getIt)
            {

                if (subState == menuState.waitForNoInput)
                {
                    if (!Input.GetMouseButton(0))
                        subState = menuState.waitForInput;
                }
                else if (subState == menuState.waitForInput)
                {
                    if (Input.GetMouseButton(0))
                    {
                        // Presses count only while button1's box is enabled.
                        if (button1.guiTexture.enabled)
                        {
                            if (button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
                            {
                                subState = menuState.waitForBounce;
                                nextState = menuState.openURL;

                                button1.bounceInx = 0;
                                sound.play(sound.thisScript.gui_button_press);
                                return;
                            }
                        }

                        subState = menuState.waitForNoInput;
                    }
                }
                else if (subState == menuState.waitForBounce)
                {
                    if (nextState == menuState.openURL)
                    {
                        if (button1.bounce())
                            return;
                        // The bubble hides once the link has been opened.
                        Application.OpenURL(remoteUpdate.updateURL);
                        state = messageState.hide;
                    }
                }
            }
            else if (currentMessage.currentType == messageType.toll && currentMessage.currentType2 == messageType.buyMenu)
            {

                if (subState == menuState.waitForNoInput)
                {
                    if (!Input.GetMouseButton(0))
                        subState = menuState.waitForInput;
                }
                else if (subState == menuState.waitForInput)
                {
                    if (Input.GetMouseButton(0))
                    {
                        // Presses count only on enabled buttons. A press anywhere else goes back
                        // to waiting for a release.
                        if (earnButtonEnabled)
                        {
                            if (button1.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
                            {
                                subState = menuState.waitForBounce;
                                nextState = menuState.waitForAd;

                                button1.bounceInx = 0;
                                sound.play(sound.thisScript.gui_button_press);
                                return;
                            }
                        }
                        if (buyButtonEnabled)
                        {
                            if (button2.hitBox.guiTexture.GetScreenRect().Contains(Input.mousePosition))
                            {
                                subState = menuState.waitForBounce;
                                nextState = menuState.waitForPurchase;

                                button2.bounceInx = 0;
                                sound.play(sound.thisScript.gui_button_press);
                                return;
                            }

                        }

                        subState = menuState.waitForNoInput;
                    }
                }
                else if (subState == menuState.waitForBounce)
                {
                    if (nextState == menuState.waitForAd)
                    {
                        if (button1.bounce())
                            return;
                        // After starting the ad, the state moves to waitForAd, and the next frame
                        // hides the bubble.
                        unityAds.showIncentivisedAd();
                        subState = nextState;
                    }
                    else if (nextState == menuState.waitForPurchase)
                    {
                        if (button2.bounce())
                            return;
                        // After starting the purchase, the state moves to waitForPurchase. Every
                        // later frame in that state locks the player, sets it to reading and
                        // processes the purchase, for as long as the bubble shows toll with
                        // buyMenu.
                        iaps.initPurchase("coins_500");
                        subState = nextState;

                    }
                }
                else if (subState == menuState.waitForAd)
                {

                    state = messageState.hide;
                }
                else if (subState == menuState.waitForPurchase)
                {

                    player.purchaseLock = true;
                    player.state = playerState.read;
                    iaps.processIAP();

                }

            }
        }
        else
        {
            // Clearing lastType here means a quit prompt opened after this point has nothing to
            // restore.
            lastType = messageType.none;
            localPos.y = -0.25f;
            questInfoRoot.trans.localPosition = Vector3.Lerp(questInfoRoot.trans.localPosition, localPos, _setup.deltaTime * 10f);
            // The message-down sound plays only on the first hide frame, because targetType is
            // cleared right after.
            if (currentMessage.targetType != messageType.none)
                sound.messageDown();
            currentMessage.targetType = messageType.none;
            currentMessage.currentType = messageType.none;
            currentMessage.currentType2 = messageType.none;
            // If _setup.deltaTime is 1/60 and the bubble starts from y 0, each frame closes a
            // sixth of the gap to -0.25. The bubble passes -0.15 on the sixth frame and is then
            // deactivated.
            if (questInfoRoot.trans.localPosition.y < -0.15)
            {

                state = messageState.none;
                if (questInfoRoot.go.activeSelf)
                    questInfoRoot.go.SetActive(false);

            }

        }
    }

	/// <summary>
	/// The three color helpers append an opening color tag, the text and a closing tag to sb. The
	/// text can itself contain nested color tags.
	/// </summary>
	public static void blueTxt(string str) {
		sb.Append (color.hexBlue);
		sb.Append (str);
		sb.Append (color.hexEnd);
	}

	public static void redTxt(string str) {
		sb.Append (color.hexRed);
		sb.Append (str);
		sb.Append (color.hexEnd);
	}
	public static void greenTxt(string str) {
		sb.Append (color.hexGreen);
		sb.Append (str);
		sb.Append (color.hexEnd);
	}

	/// <summary>
	/// Reseeds UnityEngine.Random from real time in milliseconds on every call. The array must not
	/// be empty: Range(0, 0) returns 0, and indexing an empty array throws.
	/// </summary>
	public static string getStr(string[] arr) {
		UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup * 1000f);

		// The integer Range excludes its upper bound, so every index from 0 to Length - 1 can be
		// chosen. A single-entry array always gives its only string.
		return arr[UnityEngine.Random.Range(0, arr.Length)];
	}

    /// <summary>
    /// Builds the display string for t in the shared sb and returns a copy of it. Most types are
    /// one random line in a fixed color. greeting_won, greeting_died, toll and good_luck are
    /// composed from several parts. A type with no matching branch returns an empty string.
    /// </summary>
    public static string getMessageText(messageType t) {

	
		sb.Length = 0;



		if (t == messageType.greeting_won) {
			blueTxt (getStr (greetingHappy));
			sb.Append ("\n");
			greenTxt (getStr (congrats));
		} else if (t == messageType.greeting_start) {
			blueTxt (getStr (basicGreeting));
		} else if (t == messageType.greeting_died) {
			redTxt (getStr (greetingSad));
			sb.Append ("\n");
            // Death count on the current quest selects the second line: for example, 4 deaths
            // gives advice and 3 gives disuade.
            if (questMenu.currentQuest().currentDeaths > 3)
			    blueTxt (getStr (advice));
            else
                blueTxt (getStr (disuade));

		} else if (t == messageType.dead_fall) {
			redTxt( getStr (deathFall));
		} else if (t == messageType.dead_drown) {
			redTxt( getStr (deathDrown));
		} else if (t == messageType.dead_lava) {
			redTxt( getStr (deathLava));
		} else if (t == messageType.dead_chainsaw) {
			redTxt( getStr (deathChainsaw));
		} else if (t == messageType.dead_fire) {
			redTxt( getStr (deathFire));
		} else if (t == messageType.dead_gate) {
			redTxt( getStr (deathGate));
		} else if (t == messageType.dead_saw) {
			redTxt( getStr (deathSaw));
		} else if (t == messageType.dead_skeleton) {
			redTxt( getStr (deathSkeleton));
		} else if (t == messageType.dead_spider) {
			redTxt( getStr (deathSpider));
		} else if (t == messageType.dead_spikes) {
			redTxt( getStr (deathSpikes));
		} else if (t == messageType.dead_sword) {
			redTxt( getStr (deathSword));
		} else if (t == messageType.dead_turbine) {
			redTxt( getStr (deathTurbine));
		} else if (t == messageType.dead_laser) {
			redTxt( getStr (deathLaser));

        } else if (t == messageType.item_info) {
            blueTxt(getStr(itemInfo));
        } else if (t == messageType.item_equip) {
            blueTxt(getStr(itemEquip));

        } else if (t == messageType.settings_info) {
            blueTxt(getStr(settingsInfo));

        } else if (t == messageType.beanboy_info) {
            blueTxt(getStr(beanboyInfo));

        } else if (t == messageType.junglemoose_info) {
            blueTxt(getStr(junglemooseInfo));

		} else if (t == messageType.battery_info) {
			blueTxt(getStr(batteryInfo));
		} else if (t == messageType.rate) {
			blueTxt(getStr(Rate));

		} else if (t == messageType.new_update) {
			blueTxt(getStr(newUpdate));

        } else if (t == messageType.quest_info) {
            blueTxt(getStr(questInfo));

		} else if (t == messageType.toll) {
			// Builds red text with gold amounts, for example "This quest costs ±50. You have ±20."
			// followed by two line breaks. The toll comes from the current quest and the money
			// from saved data.
			redTxt("This quest costs  ");

			sb.Append (color.hexGold);
			sb.Append ("±");
			sb.Append (questMenu.currentQuest().toll);

			sb.Append (color.hexEnd);
			redTxt (". You have  ");

			sb.Append (color.hexGold);
			sb.Append ("±");
			sb.Append (saveData.data.playerMoney.getVal());

			sb.Append (color.hexEnd);
			redTxt (".\n\n");
		}
        else if (t == messageType.buy_item)
        {
            redTxt(getStr(buyItem));
        }
        else if (t == messageType.buy_quest)
        {
            redTxt(getStr(buyQuest));
        }
        else if (t == messageType.buy_revive)
        {
            redTxt(getStr(buyRevive));

        } else if (t == messageType.good_luck) {
            blueTxt(getStr(goodLuck));

            // Reward phrase: a quest with length 0 or less, or one whose reward bit is already set
            // in the unlocked collectable mask, sends the player for coins. Any other quest names
            // its collectable in purple, looked up through itemMenu.getItemInx.
            if (questMenu.currentQuest().length <= 0 || (saveData.data.unlockedCollectables.getCollectableType() & questMenu.currentQuest().reward) > 0)
            {
                // Quests with a positive length say "the big chest of coins"; quests with length 0
                // or less say "all the coins".
                if (questMenu.currentQuest().length > 0)
                {
                    sb.Append("the big chest of ");

                    sb.Append(color.hexGold);
                    sb.Append("coins");

                    sb.Append(color.hexEnd);
                }
                else
                {

                    sb.Append("all the ");
                    sb.Append(color.hexGold);
                    sb.Append("coins");

                    sb.Append(color.hexEnd);
                }
            }
            else
            {
                sb.Append("the ");

                sb.Append(color.hexPurple);
                sb.Append(itemMenu.items_collectables[itemMenu.getItemInx(questMenu.currentQuest().reward)].name);

                sb.Append(color.hexEnd);
            }
            sb.Append("!");

        } else if (t == messageType.portal_enter) {
			greenTxt(getStr(portalEnter));
		} else if (t == messageType.can_buy) {
			greenTxt(getStr(canBuy));
		}
        else if (t == messageType.can_buy_quest)
        {
            greenTxt(getStr(canBuyQuest));
        } else if (t == messageType.can_buy_revive) {
			redTxt(getStr(canBuyRevive));
		} else if (t == messageType.wizard_bump) {
			blueTxt(getStr(wizardBump));
		} else if (t == messageType.tutorial1) {
			blueTxt(getStr(tutorial1));
		} else if (t == messageType.tutorial2) {
			blueTxt(getStr(tutorial2));
		} else if (t == messageType.tutorial3) {
			blueTxt(getStr(tutorial3));
		} else if (t == messageType.tutorial4) {
			blueTxt(getStr(tutorial4));
		} else if (t == messageType.tutorial5) {
			blueTxt(getStr(tutorial5));
		} else if (t == messageType.tutorial6) {
			blueTxt(getStr(tutorial6));
		} else if (t == messageType.tutorial6b) {
			blueTxt(getStr(tutorial6b));
		} else if (t == messageType.tutorial7) {
			blueTxt(getStr(tutorial7));
		} else if (t == messageType.collectable_info) {
			blueTxt(getStr(collectableInfo));
		} else if (t == messageType.heart_info) {
			blueTxt(getStr(heartInfo));
        } else if (t == messageType.revive) {
            greenTxt(getStr(revive));
        } else if (t == messageType.can_revive) {
            blueTxt(getStr(canRevive));
        } else if (t == messageType.new_collectable) {
            blueTxt(getStr(newCollectable));
        } else if (t == messageType.gameCenter_error) {
            blueTxt(getStr(gameCenterError));
        } else if (t == messageType.low_quality) {
            blueTxt(getStr(lowQuality));

        } else if (t == messageType.purchase_complete) {
            blueTxt(getStr(purchaseComplete));

        } else if (t == messageType.restore_complete) {
            blueTxt(getStr(restoreComplete));

		} else if (t == messageType.no_ads) {
            blueTxt(getStr(noAds));
		} else if (t == messageType.no_ads_restore) {
			blueTxt(getStr(noAdsRestore));
		} else if (t == messageType.quest_icon_info) {
			blueTxt(getStr(noAdsRestore));

        } else if (t == messageType.copyright) {
            blueTxt(getStr(copyRight));
        
        } else if (t == messageType.free_revive) {
            blueTxt(getStr(freeRevive));
        
        } else if (t == messageType.no_ads_buy) {
            blueTxt(getStr(noAdsBuy));
		} else if (t == messageType.wait_for_hello) {
			blueTxt(getStr(waitForHello));

		} else if (t == messageType.quit) {
			blueTxt(getStr(Quit));

		} else if (t == messageType.fingerDrag_info) {
			blueTxt(getStr(fingerDragInfo));

		} else if (t == messageType.fingerSensitivity_info) {
			blueTxt(getStr(fingerSensitivityInfo));

		} else if (t == messageType.fingerSensitivityHigh_info) {
			blueTxt(getStr(fingerSensitivityHigh));

		} else if (t == messageType.fingerSensitivityMed_info) {
			blueTxt(getStr(fingerSensitivityMed));

		} else if (t == messageType.fingerSensitivityLow_info) {
			blueTxt(getStr(fingerSensitivityLow));

		} else if (t == messageType.no_ortho) {
			blueTxt(getStr(noOrtho));

		} else if (t == messageType.finger_tap) {
			blueTxt(getStr(fingerTap));
		}
		else if (t == messageType.screenOrientation_info) {
			blueTxt(getStr(screenOrientationInfo));
		}

        // ToString copies the buffer, so the returned string stays the same when the next call
        // clears sb.
        return sb.ToString();

    }



}
