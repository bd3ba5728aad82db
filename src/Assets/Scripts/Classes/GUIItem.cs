using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps one GameObject's GUIText and GUITexture, keeping its starting scale, position and colors
/// so animations and resets can return to them.
/// </summary>
public class GUIItem{
	
    public GUIText guiText;
	public Transform transform;

	public Vector3 origScale;
	public Vector3 origPosition;
	public Color origTextColor;
	public Color origTextureColor;

	public GUITexture guiTexture;

	public GUIItem progress;
	public List<GUIItem> children = new List<GUIItem>();
	public GameObject go;

	public bool isEnabled;
	public GUIItem hitBox; //Optional... only for buttons most likely

	public float yDrift;
	/// <summary>
	/// -1 means no animation is running. bounce and scaleBounce use the integer part of this value
	/// as the index into their tables.
	/// </summary>
	public float bounceInx = -1;

	public float scaleInx = -1;

	public GUIItem(){

	}

	public GUIItem(GameObject _go){
		go = _go;
		guiText = _go.guiText;
		guiTexture = _go.guiTexture;
		transform = _go.transform;
		origScale = transform.localScale;
		origPosition = transform.localPosition;
		bounceInx = -1;
		if (guiText != null){
			origTextColor = guiText.color;
		}
		if(guiTexture != null){
			origTextureColor = guiTexture.color;
		}
		// Children are wrapped recursively. The "hitBox" test runs first, so a child whose name
		// contains both words becomes hitBox.
		foreach (Transform child in transform){
			children.Add(new GUIItem(child.gameObject));
			if(child.gameObject.name.Contains("hitBox")){
				hitBox = children[children.Count - 1];
			}else if(child.gameObject.name.Contains("progress")){
				progress = children[children.Count - 1];
			}
		}
		// Every wrapped item, children included, starts hidden.
		this.set (false);
	}

	/// <summary>
	/// Sentinel returned by touchingItem for the Escape key. It has no GameObject or transform.
	/// </summary>
	public static GUIItem escape = new GUIItem();

	public static float[] bounceVals = new float[]{1.05f, 1.125f, 1.225f, 1.125f, 1.035f ,0.975f, 0.95f, 0.985f, 1.05f, 1.01f, 1.0f, 1};

	public static float[] scaleVals = new float[]{.2f, .7f, 1.2f, 1.0f, .92f, .98f, 1f, 1};

	public static List<GUIItem> touchingItems = new List<GUIItem>();

	public GUIItem getChild(string childName){
		for (int i = 0; i < children.Count; i++){
			if(children[i].go.name == childName){
				return children[i];
			}
		}
		return null;
	}

	public void setScale(Vector3 scale){
		if(transform != null){
            transform.localScale =  scale; 
        }
		
	}

	public void fixAspect(){
		Vector3 scale = transform.localScale;

		// For example, x 0.1 on a 1920x1080 screen gives y of about 0.178. origScale is updated
		// too, so later resets keep the corrected aspect.
		scale.y = scale.x * ((float)Screen.width / (float)Screen.height);

		transform.localScale = scale;
		origScale = transform.localScale;
	}

	public bool bounce(){
		if (transform == null){
			return false;
		}

		if(bounceInx < bounceVals.Length && bounceInx >= 0){
			transform.localScale = origScale * Mathf.Pow(bounceVals[(int)bounceInx], 1.15f);
			// At a 0.02 s fixed step this adds 0.75, so the 12-entry table plays over 16 calls
			// before the index is reset to -1.
			bounceInx += 0.75f * (Time.fixedDeltaTime / 0.02f);
			return true;
		} else {
			bounceInx = -1;
			return false;
		}
	}

	public void scaleBounce(){
		if (bounceInx < scaleVals.Length && bounceInx >= 0){
			transform.localScale = origScale * scaleVals[(int)bounceInx];
		}

		// The index keeps growing past the table, which leaves the scale unchanged. The caller
		// must set it again to replay.
		bounceInx += 0.75f * (Time.fixedDeltaTime / 0.02f);
	}

	public void setChildren(bool val){
		for (int i = 0; i < this.children.Count; i++){
			// hitBox is never shown by setChildren or setAll, so it keeps the hidden state it got
			// in its constructor.
			if(children[i] != this.hitBox){
				children[i].set(val);
				children[i].setChildren(val);
			}
		}
	}

	public void set(bool val){
		this.isEnabled = val;
		if (guiText != null){
			guiText.enabled = val;
		} 
		
		if (guiTexture != null){
			guiTexture.enabled = val;
		}
	}

	public void setAll(bool val){
		set (val);
		setChildren(val);
	}

	public void resetColor(){
		guiText.color = origTextColor;
		guiTexture.color = origTextureColor;
	}

	public void resetScale(){
		transform.localScale = origScale;
	}

	public void resetPosition(){
		transform.localPosition = origPosition;
	}

	public void scaleUp(){
		setScale(Vector3.Lerp(transform.localScale, origScale, Time.deltaTime * 15));
	}

	public bool clicked(){
		Rect touchRect;
		// Hit area priority is hitBox, then this item's texture, then its text.
		if(hitBox != null){
			touchRect = hitBox.guiTexture.GetScreenRect();
		} else if (guiTexture != null){
			touchRect = guiTexture.GetScreenRect();
		} else {
			touchRect = guiText.GetScreenRect();
			Debug.Log("ERROR! Button requires guitexture!");
		}

		if (touchRect.Contains(Input.mousePosition, true)){
			return true;
		} else {
			return false;
		}
    }


	//Strictly used for fading
    public void fullAlpha(){
        Color temp = guiText.color;
        temp.a = 1.0f;
        guiText.color = temp;
        for (int i = 0; i < this.children.Count; i++){
            this.children[i].fullAlpha();
        }
    }

	//Strictly used for fading
    public void depleteAlpha(){
		Color temp = guiText.color;
		// Each frame moves alpha a fraction of 3.5 * deltaTime toward 0, so it approaches zero
		// without reaching it.
		temp.a = Mathf.Lerp (temp.a, 0.0f, Time.deltaTime * 3.5f);
		guiText.color = temp;
        for (int i = 0; i < this.children.Count; i++){
            this.children[i].depleteAlpha();
        }
    }


    /// <summary>
    /// Of the registered items under the pointer, returns the one whose position, read as a
    /// viewport point, is nearest the mouse. Returns null if none.
    /// </summary>
    public static GUIItem touchingItem(){

        if (Input.GetKeyDown(KeyCode.Escape)){
            return escape;
        }

        float minDist = 100000000f;
        GUIItem toRet = null;
        for (int j = 0; j < touchingItems.Count; j++){
			if(touchingItems[j].clicked()){
				float dist = Vector2.Distance(Input.mousePosition, player.camera.camera.ViewportToScreenPoint(touchingItems[j].transform.position));
                if (dist < minDist){
                    minDist = dist;
                    toRet = touchingItems[j];
                }
            }
        }

        return toRet;
    }
}
