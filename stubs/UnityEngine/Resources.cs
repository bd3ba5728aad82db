// Stand-in for the Unity 4 engine (UnityEngine): Resources. No asset is loaded from disk: Load gives a blank asset
// of the type asked for, named after the last part of the path (the same one for the same path and type).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || typeof(GameObject) == systemTypeInstance || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
			o = (Object)Activator.CreateInstance(systemTypeInstance, true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			loaded[key] = o;
			return o;
		}

		// Live GameObjects (active or not) and their components of that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> all = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (type.IsInstanceOfType(g)) all.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) all.Add(c);
			}
			return all.ToArray();
		}

		internal static void Reset() { loaded.Clear(); }
	}
}
