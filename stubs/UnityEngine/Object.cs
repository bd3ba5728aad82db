// Stand-in for the Unity 4 engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, Coroutine.
// Objects are real: a destroyed Object compares equal to null; Instantiate copies a whole hierarchy with its
// components and their field values, remapping references into the copy; assets are cloned on their own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; if (this is GameObject) Engine.namesUsed.Add(value); } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o || o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// Assets copy themselves; GameObjects and Components copy their hierarchy.
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.name = name + "(Clone)";
			return o;
		}

		public static Object Instantiate(Object original)
		{
			GameObject g = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (g == null) return original.CloneAsset();
			return Instantiate(original, g.transform.position, g.transform.rotation);
		}

		// The copy is a root object; its components are new behaviours (Awake now, Start on the next frame).
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (g == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = g.CopyHierarchy(null, map);
			g.CopyFields(map);
			copy.name = g.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.AwakeAll();
			return map[original];
		}

		// Unity destroys at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject) ((GameObject)obj).DestroyNow();
			else if (obj is Component) ((Component)obj).gameObject.RemoveComponent((Component)obj);
			else obj.destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public Renderer renderer { get { return go.renderer; } }
		public Light light { get { return go.light; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Camera camera { get { return go.camera; } }

		// A component made on demand by GetComponent or a shortcut stands for what a prefab would hold.
		internal virtual void MakeBlank() { }

		// After Instantiate copied the fields: deep-copy what must not be shared with the original.
		internal virtual void AfterCopy() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitingOn;
		internal Coroutine waiter;
		internal bool done;
		internal int lastFrame = -1;

		internal void Step()
		{
			waitingOn = null;
			lastFrame = Time.frameCount;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (done) return;
			if (!more) { Finish(); return; }
			object y = routine.Current;
			Coroutine inner = y as Coroutine;
			if (inner == null && y is IEnumerator) inner = owner.StartCoroutine((IEnumerator)y);
			if (inner != null && !inner.done) { waitingOn = inner; inner.waiter = this; }
		}

		internal void Finish()
		{
			done = true;
			Coroutine w = waiter;
			// Inside the engine's coroutine pass the waiting coroutine goes on in the same frame, as in Unity.
			if (w != null && w.waitingOn == this && !w.done && Engine.steppingCoroutines) w.Step();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = this;
			c.routine = routine;
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this) c.done = true;
		}

		// Unity message methods (Start, Update, FixedUpdate, Awake, OnApplicationPause ...), any access, cached per type.
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo FindMessage(Type type, string methodName)
		{
			Dictionary<string, MethodInfo> byName;
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(methodName, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == methodName && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			byName[methodName] = m;
			return m;
		}

		// report: an exception is logged and kept (engine messages); otherwise it goes to the caller (SendMessage).
		internal bool Call(string methodName, object arg = null, bool report = true)
		{
			MethodInfo m = FindMessage(GetType(), methodName);
			if (m == null) return false;
			object r = null;
			try { r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e)
			{
				if (!report) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Engine.Report(e.InnerException);
			}
			if (r is IEnumerator) StartCoroutine((IEnumerator)r);
			return true;
		}
	}
}
