/*
 * Wraps a GameObject, caching its components, its starting transform values and a wrapper for each
 * child, built recursively. With grabMesh the mesh is unrolled into per-corner arrays, which
 * resetMesh and updateMesh then edit and push into myMesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class gameAsset{
	
	public GameObject go;
	public string goName;
	
	public Transform trans;
	public MeshRenderer MR;
	public SkinnedMeshRenderer SMR;
	public MeshFilter MF;
	public Rigidbody rb;
	public SphereCollider sphereColl;
	public BoxCollider boxColl;
	public Animation animation;
	public Mesh origMesh;
	public Camera camera;
	public Transform bone;
	
	public List<gameAsset> children;
	
	public ParticleEmitter pe;
	public ParticleRenderer pr;
	public ParticleAnimator pa;
	
	public GUIText guiText;
	public GUITexture guiTexture;
	
	public Color origColor;
	public Color targetColor;
	
	public Light light;
	public float origLightIntensity;
	
	public Vector3 origPos;
	public Vector3 origLocalPos;
	public Vector3 origScale;
	
	public Vector3[] verts;
	public int[] faces;
	public Vector2[] uv;
	public Vector3[] norms;
	public Mesh myMesh;
	
	public bool needsUpdate;
	
	public gameAsset(GameObject _go, bool _grabMesh = false){
		go = _go;
		goName = _go.name;
		
		trans = _go.transform;
		MR = _go.GetComponent<MeshRenderer>();
		MF = _go.GetComponent<MeshFilter>();
		SMR = _go.GetComponent<SkinnedMeshRenderer>();
		rb = _go.GetComponent<Rigidbody>();
		sphereColl = _go.GetComponent<SphereCollider>();
		boxColl = _go.GetComponent<BoxCollider>();
		animation = _go.GetComponent<Animation>();
		camera = _go.GetComponent<Camera>();
		light = _go.light;
		pe = _go.GetComponent<ParticleEmitter>();
		pr = _go.GetComponent<ParticleRenderer>();
		pa = _go.GetComponent<ParticleAnimator>();
		
		// Start position, local position and scale are captured once, here.
		origPos = trans.position;
		origLocalPos = trans.localPosition;
		origScale = trans.localScale;
		
		guiText = _go.guiText;
		guiTexture = _go.guiTexture;
		
		if (light != null){
			origLightIntensity = light.intensity;
		}
		

		if (MF != null){
			origMesh = MF.sharedMesh;
		}
		
		children = new List<gameAsset>();
		
		// Each child is wrapped with the same _grabMesh flag, so the whole hierarchy is covered.
		foreach(Transform child in trans){
			children.Add(new gameAsset(child.gameObject, _grabMesh));
		}
		
		if (_grabMesh){
			grabMesh();
		}
	}
	
	public gameAsset(){
		
	}
	
	public void grabMesh(){
		if (MF != null && MF.sharedMesh != null){
			// Every triangle corner gets its own entry, so shared vertices are duplicated: a quad
			// with 4 vertices and 6 indices yields 6 entries. uv and normals need one entry per
			// vertex, or the copy throws.
			int faceCount = MF.sharedMesh.triangles.Length/3;
			verts = new Vector3[faceCount*3];
			faces = new int[faceCount*3];
			uv = new Vector2[faceCount*3];
			norms = new Vector3[faceCount*3];
		
			Vector3[] iV = MF.sharedMesh.vertices;
			Vector3[] iN = MF.sharedMesh.normals;
			Vector2[] iUV = MF.sharedMesh.uv;
			int[] t = MF.sharedMesh.triangles;
			
			int index = 0;
		
			for(int i = 0; i < t.Length; i+=3){
				
				verts[index] = iV[t[i]];
				uv[index] = iUV[t[i]];
				norms[index] = iN[t[i]];
				index++;
				
				verts[index] = iV[t[i+1]];
				uv[index] = iUV[t[i+1]];
				norms[index] = iN[t[i+1]];
				index++;
				
				verts[index] = iV[t[i+2]];
				uv[index] = iUV[t[i+2]];
				norms[index] = iN[t[i+2]];
				index++;
			}
		}
	}
	
	public void resetMesh(){
		// Needs verts filled by grabMesh; every vertex moves to one point one unit below the
		// object.
		for(int i = 0; i < verts.Length; i++){
			verts[i] = trans.position + new Vector3(0, -1, 0);
		}
	}
	
	public void updateMesh(){
		myMesh.vertices = verts;
		myMesh.uv = uv;
		myMesh.normals = norms;
		// A fixed 2.5 box at the origin replaces the recomputed bounds.
		myMesh.bounds = new Bounds(Vector3.zero, new Vector3(2.5f, 2.5f, 2.5f));
	}
	
	public gameAsset getChild(string name){
		for(int i = 0; i < children.Count; i++){
			// Searches direct children only: the first matching name wins, and null is returned if
			// none match.
			if (children[i].goName == name){
				return children[i];
			}
		}
		return null;
	}
}
