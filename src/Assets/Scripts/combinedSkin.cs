/*
 * Merges every creep's mesh into one skinned mesh on a new __skin object, with each creep's
 * vertices bound to that creep's bone. setup needs creeps.creepList filled and _setup.thisScript
 * set, and it hides each creep's own renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class combinedSkin{
	
	public static gameAsset skin;
	
	public combinedSkin(){
		
	}
	
	public static void setup(){
		GameObject newAsset = new GameObject("__skin");
		newAsset.AddComponent<SkinnedMeshRenderer>();
		
		skin = new gameAsset(newAsset, false);
		skin.SMR.updateWhenOffscreen = true;
		skin.SMR.quality = SkinQuality.Bone1;
		skin.SMR.sharedMaterial = _setup.thisScript.envMat;
		
		Mesh m = new Mesh();
		List<Vector3> vertices = new List<Vector3>();
		List<int> tris = new List<int>();
		List<Vector2> uvs = new List<Vector2>();
		List<Vector3> normals = new List<Vector3>();
		List<BoneWeight> bWeights = new List<BoneWeight>();
		List<Transform> bones = new List<Transform>();
		List<Matrix4x4> binds = new List<Matrix4x4>();
		
		int offset = 0;
		int currentBone = 0;
		
		for(int i = 0; i < creeps.creepList.Count; i++){
			
			Mesh mm = creeps.creepList[i].ga.MF.sharedMesh;
			Vector3[] v = mm.vertices;
			
			for(int j = 0; j < v.Length; j++){
				float x = v[j].x;
				float y = v[j].y;
				float z = v[j].z;
				// Axes are swapped to (x, z, -y), and the normals get the same swap.
				vertices.Add(new Vector3(x,z,-y));
			}
			
			int[] t = mm.triangles;
			for(int j = 0; j < t.Length; j++){
				// Indices shift by the vertices already added: if the first creep has 24 vertices,
				// the second creep's index 0 becomes 24.
				tris.Add(t[j]+offset);
			}
			
			offset += mm.vertices.Length;
			
			uvs.AddRange(mm.uv);
			foreach(Vector3 n in mm.normals) normals.Add(new Vector3(n.x,n.z,-n.y));
			
			for(int j = 0; j < mm.vertices.Length; j++){
				BoneWeight bw = new BoneWeight();
				// currentBone equals this creep's index in bones, and the vertex has full weight
				// on that one bone.
				bw.boneIndex0 = currentBone;
				bw.weight0 = 1;
				
				bWeights.Add(bw);
			}
			
			bones.Add(creeps.creepList[i].ga.bone);
			// The bind pose maps skin space into the bone's local space as it stands at setup.
			binds.Add(bones[bones.Count-1].worldToLocalMatrix * skin.trans.localToWorldMatrix);
			
			creeps.creepList[i].ga.MR.enabled = false;
			
			currentBone++;
		}
		
		m.vertices = vertices.ToArray();
		m.triangles = tris.ToArray();
		m.uv = uvs.ToArray();
		m.normals = normals.ToArray();
		m.boneWeights = bWeights.ToArray();
		m.bindposes = binds.ToArray();

		skin.SMR.sharedMesh = m;
		skin.SMR.bones = bones.ToArray();
	}
}
