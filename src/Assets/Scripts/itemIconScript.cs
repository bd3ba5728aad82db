/*
 * Describes one game item: its display name, description, icon texture loaded from Resources under
 * gui/items, optional meshes taken from named scene objects, and one item-kind enum. Each public
 * constructor calls constructor, which sets all four kinds to none, and then assigns its own kind;
 * isUnlocked tests that kind against the matching save-data unlock mask. getParticles looks up
 * particle objects by internalName plus a suffix and is called separately.
 */
using UnityEngine;

public class itemIcon {
    public string name;
    public string desc;
    public Texture2D tex;
    public shoeType sType;
    public armorType aType;
    public wandType wType;
    public collectableType cType;
    public Mesh[] meshList;
    public string internalName;
    public gameAsset particles;
    public gameAsset burst;
    public intVal cost;
    /// <summary>
    /// Set when the given name contains "???"; the marker is removed from name.
    /// </summary>
    public bool hideNameTilFound;

    public itemIcon( string _n, string _d, string _t, int _c, shoeType _T, string[] mList ){
        // The kind must be assigned after this call, because constructor resets every kind to
        // none.
        constructor(_n,_d,_t,mList);
        cost = new intVal(_c,_c);
        sType = _T;
    }
    public itemIcon( string _n, string _d, string _t, int _c, armorType _T, string[] mList ){
        constructor(_n,_d,_t,mList);
        cost = new intVal(_c,_c);
        aType = _T;
    }
    public itemIcon( string _n, string _d, string _t, int _c, wandType _T, string[] mList ){
        constructor(_n,_d,_t,mList);
        cost = new intVal(_c,_c);
        wType = _T;
    }
    /// <summary>
    /// Collectable items get no cost, so cost stays null for them.
    /// </summary>
    public itemIcon( string _n, string _d, string _t, collectableType _T, string[] mList ){
        constructor(_n,_d,_t,mList);
        cType = _T;
    }
    public void getParticles(){
        particles = new gameAsset(GameObject.Find( internalName +"Particles" ), false);
        burst = new gameAsset(GameObject.Find( internalName +"Burst" ), false);
    }

    public void constructor( string _n, string _d, string _t, string[] mList ){
        internalName = _t;
        // For example "Shield???" becomes "Shield" with hideNameTilFound true.
        if(_n.Contains("???")){
            name = _n.Replace("???",string.Empty);
            hideNameTilFound = true;
        }else{
            hideNameTilFound = false;
            name = _n;
        }
        desc = _d;
        tex = Resources.Load("gui/items/"+_t, typeof(Texture2D)) as Texture2D;
        // A missing texture is only logged, and tex stays null.
        if(tex == null){
            Debug.Log("Cannot find tex!: "+_t);
        }
        if(mList != null){
            meshList = new Mesh[mList.Length];
            int i = 0;
            foreach(string l in mList){
                // Each name must match an active scene object that has a MeshFilter; if
                // GameObject.Find returns null, this line throws.
                meshList[i++] = GameObject.Find(l).GetComponent<MeshFilter>().sharedMesh;
            }
        }
        sType = shoeType.none;
        aType = armorType.none;
        wType = wandType.none;
        cType = collectableType.none;
    }
    /// <summary>
    /// Kinds are checked in order wand, shoe, armor, collectable, and only the first one that is
    /// not none is tested. The method returns true when its flag overlaps the saved mask.
    /// </summary>
    public bool isUnlocked(){
        if(wType != wandType.none){
            if((saveData.data.unlockedWands.getWandType() & wType) > 0){
                return true;
            }
        }else if(sType != shoeType.none){
            if((saveData.data.unlockedShoes.getShoeType() & sType) > 0){
                return true;
            }
        }else if(aType != armorType.none){
            if((saveData.data.unlockedArmor.getArmorType() & aType) > 0){
                return true;
            }
        }else if(cType != collectableType.none){
            if((saveData.data.unlockedCollectables.getCollectableType() & cType) > 0){
                return true;
            }
        }
        return false;
    }
}
