// Stand-in for the Unity 4 engine (UnityEngine): Transform. Parent and children; local position, rotation and
// scale are stored, world values are computed through the hierarchy (translate, rotate, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		// The euler angles last set, so that reading them back gives what was set (no gimbal ambiguity).
		Vector3 eulerHint;
		bool hasHint;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; hasHint = false; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles
		{
			get { return hasHint ? eulerHint : localRot.eulerAngles; }
			set
			{
				localRot = Quaternion.Euler(value);
				eulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
				hasHint = true;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set
			{
				Quaternion r = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
				if (!Same(r, localRot)) localRotation = r;
			}
		}

		public Vector3 eulerAngles
		{
			get { return parentT == null ? localEulerAngles : rotation.eulerAngles; }
			set { if (parentT == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentT == null ? m : parentT.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 d = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(d.x, localScl.x), Div(d.y, localScl.y), Div(d.z, localScl.z));
		}

		// As Unity's `parent =`: the world position, rotation and scale are kept.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(value, parentT)) return;
				Vector3 p = position;
				Quaternion r = rotation;
				Quaternion pr = parentT == null ? Quaternion.identity : parentT.rotation;
				Vector3 s = lossyScale;
				SetParentRaw(value);
				position = p;
				if (!Same(pr, parentT == null ? Quaternion.identity : parentT.rotation)) rotation = r;
				if (parentT != null)
				{
					Vector3 ps = parentT.lossyScale;
					s = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				}
				localScl = s;
			}
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A child (or a path "a/b") that does not exist is made as an empty child of that name.
		public Transform Find(string name)
		{
			// Unity returns null when a child or any part of the path is missing. Here the missing
			// parts are created as empty GameObjects, so the result is never null, and a wrong
			// name quietly adds objects to the hierarchy.
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.name == part) { found = c; break; }
				if (found == null)
				{
					found = new GameObject(part).transform;
					found.SetParentRaw(t);
				}
				t = found;
			}
			return t;
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		internal void CopyLocal(Transform t)
		{
			localPos = t.localPos;
			localRot = t.localRot;
			localScl = t.localScl;
			eulerHint = t.eulerHint;
			hasHint = t.hasHint;
		}

		static bool Same(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
	}
}
