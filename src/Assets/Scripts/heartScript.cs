/*
 * Tracks the player's hit points in a shared floatVal and draws them as a rich-text string of
 * heart glyphs, four per row, with red for filled slots and grey for empty ones. setup must run
 * first to bind the GUI objects and cache the collectable types. reset then sizes HP from the
 * number of unlocked collectables, and hurt lowers it, ignoring repeat hits inside a time window.
 * update runs each frame to float a heart over the player after a hit and to pulse the heart row.
 * setTmpText builds two alternate strings that update swaps between while a new-collectable
 * message shows. All state lives in static fields, and both text builders reuse sb.
 */
using UnityEngine;
using System.Text;

public class hearts {
    public static GUIItem heartTxt;
    public static System.Array cTypes;
    public static floatVal playerHP;
    public static float lastHurt;
    public static float lastHurtAmt;
    public static string heartFull = "–";
    public static string heartHalfLeft = "—";
    public static string heartHalfRight = "˜";
    public static string heartBroken = "·";
    /// <summary>
    /// Static initialisers run in textual order, so heartHalfLeft is already assigned and
    /// heartBrokenHalf holds the same glyph.
    /// </summary>
    public static string heartBrokenHalf = heartHalfLeft;
    /// <summary>
    /// setHeartText and setTmpText each clear this builder with Length = 0 before appending, so no
    /// output carries over between calls.
    /// </summary>
    public static System.Text.StringBuilder sb = new System.Text.StringBuilder();
    /// <summary>
    /// Seconds after a hit during which non-forced hurt calls are ignored and the floating heart is
    /// shown.
    /// </summary>
    public static float hurtBuffer = 1.25f;
    public static string tmpText1;
    public static string tmpText2;
    /// <summary>
    /// update flips this between 1 and -1, so the first swap shows tmpText2.
    /// </summary>
    public static int tmpInx = 1;
    public static float tmpTime = 0f;
    public static GUIItem playerHeart;
    public static GUIItem playerHeartShadow;
    public static float playerHeartVel;
    public static float playerHeartY;
    public static Vector3 playerHeartPos;

    public static void setup(){
        heartTxt = new GUIItem( GameObject.Find("_GUI_heartsVal") );
        heartTxt.set(true);
        cTypes = System.Enum.GetValues(typeof(collectableType));
        playerHP = new floatVal(0);
        playerHeart = new GUIItem(GameObject.Find("_GUI_playerHeart"));
        playerHeartShadow = new GUIItem(GameObject.Find("_GUI_playerHeartShadow"));
    }
    public static int getNumUnlockedCollectables(){
        int collects = 0;
        // A collectable counts when its flag overlaps the saved unlock mask; the none value is
        // skipped.
        collectableType unlock = saveData.data.unlockedCollectables.getCollectableType();
        foreach(collectableType c in cTypes){
            if(c != collectableType.none){
                if((unlock & c) > 0){
                    collects += 1;
                }
            }
        }
        return collects;
    }
    public static int getNumHearts(int numColl){
        // One heart plus one per two collectables, rounded down: 0 or 1 collectables give 1 heart,
        // 3 give Floor(1.5)+1 = 2, and 4 give 3.
        return (int)Mathf.Floor( numColl*0.5f ) + 1;
    }
    public static void setHeartText(bool noHearts){
        int numColl = getNumUnlockedCollectables();
        int numHearts = getNumHearts( numColl );
        // An odd collectable count adds a trailing half slot after numHearts, e.g. 3 collectables
        // give 2 hearts plus a half.
        bool hasHalf = !(numColl%2 == 0);
        sb.Length = 0;
        int newLineInx = 0;
        // With no HP the whole row is grey; otherwise the base is red and per-glyph color tags
        // mark empty parts.
        if(!noHearts){
            heartTxt.guiText.color = color.rgb(255,45,45);
        }else{
            heartTxt.guiText.color = color.rgb(55,55,55);
        }
        if(noHearts){
            for(int i = 0; i < numHearts; i++){
                sb.Append(heartFull);
                newLineInx += 1;
                if(newLineInx >= 4){
                    sb.Append("\n");
                    newLineInx = 0;
                }
            }
        }else{
            for(int i = 0; i < numHearts; i++){
                // Slot i is filled when i < HP, and split when HP is within 0.6 above i. With HP
                // 2.5, slots 0 and 1 are full, slot 2 passes 2 < 2.5 and |2-2.5| = 0.5, so it
                // shows a red left half and a grey right half. With HP 2, slot 2 fails i < HP and
                // is drawn grey.
                if(i < playerHP.getVal()){
                    if(Mathf.Abs(i - playerHP.getVal()) < 0.6){
                        sb.Append("<color=#ff2828>");
                        sb.Append(heartHalfLeft);
                        sb.Append("</color>");
                        sb.Append("<color=#373737>");
                        sb.Append(heartHalfRight);
                        sb.Append("</color>");
                    }else{
                        sb.Append(heartFull);
                    }
                }else{
                    sb.Append("<color=#373737>");
                    sb.Append(heartFull);
                    sb.Append("</color>");
                }
                // A newline after every fourth glyph wraps the row.
                newLineInx += 1;
                if(newLineInx >= 4){
                    sb.Append("\n");
                    newLineInx = 0;
                }
            }
        }
        // The extra half slot from an odd collectable count is always drawn empty; HP never fills
        // it.
        if(hasHalf){
            if(!noHearts){
                sb.Append("<color=#373737>");
                sb.Append(heartHalfLeft);
                sb.Append("</color>");
            }else{
                sb.Append(heartHalfLeft);
            }
        }
        heartTxt.guiText.text = sb.ToString();
    }
    public static void reset(){
        reset(-1);
    }
    /// <summary>
    /// Only the sign of heartVal is read: a negative value refills HP to the full heart count, and
    /// any other value keeps the current HP but raises it to at least 1.
    /// </summary>
    public static void reset(int heartVal){
        // Puts the last hit far in the past so the hurt window and floating heart are off right
        // after a reset.
        lastHurt = -100;
        lastHurtAmt = 1f;
        int numHearts = getNumHearts( getNumUnlockedCollectables() );
        if(heartVal < 0){
            playerHP.reset( numHearts, 0);
        }else{
            playerHP.reset( Mathf.Max( playerHP.getVal(), 1 ), 0);
        }
        setHeartText(playerHP.getVal() == 0);
        heartTxt.bounceInx = 0;
    }
    public static void hurt(){
        hurt(1,false);
    }
    public static void hurt(float amt, bool force){
        // force skips the hurtBuffer window.
        if(Time.time-lastHurt > hurtBuffer || force){
            // A hit while falling does not refresh lastHurt, so it neither starts a new ignore
            // window nor shows the floating heart.
            if(player.state != playerState.fall){
                lastHurt = Time.time;
            }
            lastHurtAmt = 1;
            float HP = playerHP.getVal();
            // For amounts up to 1, a whole HP loses amt, but a fractional HP is only rounded down.
            // HP 3 hit by 0.5 becomes 2.5 and records a half hit; HP 2.5 hit by 1 becomes 2, not
            // 1.5. Larger amounts are subtracted directly, and HP is clamped at 0.
            if(amt <= 1){
                if(Mathf.Abs(HP - Mathf.Floor(HP)) < 0.01f){
                    if(amt == 0.5f){
                        lastHurtAmt = 0.5f;
                    }
                    playerHP.set( Mathf.Max(0, HP - amt) );
                }else{
                    playerHP.set( Mathf.Max(0, Mathf.Floor(HP)) );
                }
            }else{
               playerHP.set( Mathf.Max(0, playerHP.getVal()-amt) );
            }
            // Pain sounds play only while at least 0.3 HP remains; amounts between 0.3 and 0.7 use
            // the smaller set.
            if(playerHP.getVal() >= 0.3f){
                if(amt > 0.3f && amt < 0.7f){
                    sound.play( sound.thisScript.pains );
                }else{
                    sound.play( sound.thisScript.big_pains );
                }
            }
            heartTxt.bounceInx = 0;
        }
        // The row is redrawn even when the buffer ignored the hit.
        setHeartText(playerHP.getVal() == 0);
    }
    public static bool hasHeart(){
        if(playerHP.getVal() > 0){
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds all-red rows for the collectable flash. With an odd count (3 gives 2 hearts), inx 1
    /// drops the half slot and any other inx appends a grey half. With an even count (4 gives 3
    /// hearts), inx 1 splits the last heart and the other inx draws it full. The two strings differ
    /// by half a heart at the end.
    /// </summary>
    public static void setTmpText(int inx){
        int numColl = getNumUnlockedCollectables();
        int numHearts = getNumHearts( numColl );
        bool hasHalf = !(numColl%2 == 0);
        sb.Length = 0;
        if(hasHalf){
            if(inx == 1){
                hasHalf = false;
            }
            int newLineInx = 0;
            for(int i = 0; i < numHearts; i++){
                sb.Append("<color=#ff2828>");
                sb.Append(heartFull);
                sb.Append("</color>");
                newLineInx += 1;
                if(newLineInx >= 4){
                    sb.Append("\n");
                    newLineInx = 0;
                }
            }
            if(hasHalf){
                sb.Append("<color=#373737>");
                sb.Append(heartHalfLeft);
                sb.Append("</color>");
            }
        }else{
            int newLineInx = 0;
            for(int i = 0; i < numHearts; i++){
                if(inx == 1 && i == numHearts-1){
                    sb.Append("<color=#ff2828>");
                    sb.Append(heartHalfLeft);
                    sb.Append("</color>");
                    sb.Append("<color=#373737>");
                    sb.Append(heartHalfRight);
                    sb.Append("</color>");
                }else{
                    sb.Append("<color=#ff2828>");
                    sb.Append(heartFull);
                    sb.Append("</color>");
                }
                newLineInx += 1;
                if(newLineInx >= 4){
                    sb.Append("\n");
                    newLineInx = 0;
                }
            }
        }
        if(inx == 1){
            tmpText1 = sb.ToString();
        }else{
            tmpText2 = sb.ToString();
        }
    }
    public static void update(){
        heartTxt.bounce();
        // Inside the hurt window the heart floats above playerHeartPos, which is frozen at the
        // player's spot when the hit came. Its height grows each frame by a velocity that decays
        // by 5% per frame.
        if(Time.time-lastHurt <= hurtBuffer){
            playerHeart.set(true);
            playerHeartShadow.set(true);
            Vector3 screenPos = player.camera.camera.WorldToViewportPoint(playerHeartPos + new Vector3(0,0.125f,0) + new Vector3(0,playerHeartY,0));
            playerHeart.transform.position = screenPos;
            screenPos = playerHeart.transform.localPosition;
            screenPos.z = 5;
            playerHeart.transform.localPosition = screenPos;
            playerHeartY += playerHeartVel;
            playerHeartVel *= 0.95f;
            playerHeart.guiText.color = Color.Lerp(color.rgb(255,20,20), color.rgb(255,210,210), ( Mathf.Sin(Time.time*25)+1 )*0.5f);
            // Half hits flicker between the half and full glyph on the sign of sin(15t). Full hits
            // show the full glyph for the first quarter of the buffer (0.3125 s), then the broken
            // one.
            if(lastHurtAmt == 0.5f){
                if(Mathf.Sin(Time.time*15) < 0){
                    playerHeart.guiText.text = heartBrokenHalf;
                    playerHeartShadow.guiText.text = heartBrokenHalf;
                }else{
                    playerHeart.guiText.text = heartFull;
                    playerHeartShadow.guiText.text = heartFull;
                }
            }else{
                if(Time.time-lastHurt > hurtBuffer*0.25f ){
                    playerHeart.guiText.text = heartBroken;
                    playerHeartShadow.guiText.text = heartBroken;
                }else{
                    playerHeart.guiText.text = heartFull;
    	            playerHeartShadow.guiText.text = heartFull;
                }
            }
        }else{
            // Outside the window the heart follows the player and its rise is primed for the next
            // hit; above 1 HP it starts higher and rises faster.
            playerHeartPos = player.currentPosition;
            if(playerHP.getVal() > 1){
                playerHeartY = 0.025f;
                playerHeartVel = 0.003f;
            }else{
                playerHeartY = 0f;
                playerHeartVel = 0.002f;
            }
            playerHeart.set(false);
            playerHeartShadow.set(false);
        }
        // While a new-collectable message shows, the row swaps every 0.5 s between the strings
        // setTmpText built, so both must exist first. The scale pulses up to 17.5% larger.
        if(wizardMessages.currentMessage.currentType == messageType.new_collectable){
            if(Time.time - tmpTime > 0.5f){
                tmpTime = Time.time;
                tmpInx = tmpInx*-1;
                if(tmpInx == 1){
                    heartTxt.guiText.text = tmpText1;
                }else{
                    heartTxt.guiText.text = tmpText2;
                }
            }
            heartTxt.transform.localScale = Vector3.Lerp( heartTxt.origScale, heartTxt.origScale*1.175f, (Mathf.Sin(Time.time*5.0f)+1.0f)*0.5f );
            heartTxt.guiText.color = heartTxt.origTextColor;
            sound.heartBeat.volume = 1f;
        }else{
            // During the hurt window or the revive screen the colour flashes at sin(35t). The 0.35
            // factor moves it at most 70% toward white, and the scale pulse applies only while
            // bounceInx is negative.
            if(Time.time-lastHurt <= hurtBuffer || death.state == deathScreenState.show_revive){
                if(playerHP.getVal() == 0){
                    heartTxt.guiText.color = Color.Lerp(color.rgb(45,45,45), (Color.white*0.5f), ( Mathf.Sin(Time.time*35)+1 )*0.5f);
                }else{
                    heartTxt.guiText.color = Color.Lerp(heartTxt.origTextColor, Color.white, ( Mathf.Sin(Time.time*35)+1 ) * 0.35f);
                }
                if(heartTxt.bounceInx < 0){
                    heartTxt.transform.localScale = Vector3.Lerp( heartTxt.origScale, heartTxt.origScale*1.035f, (Mathf.Sin(Time.time*35.0f)+1.0f)*0.5f );
                }
            }else{
                heartTxt.guiText.color = heartTxt.origTextColor;
                heartTxt.transform.localScale = heartTxt.origScale;
                if(playerHP.getVal() == 0){
                    heartTxt.guiText.color = color.rgb(45,45,45);
                }else{
                    heartTxt.guiText.color = heartTxt.origTextColor;
                }
            }
        }
    }
}
