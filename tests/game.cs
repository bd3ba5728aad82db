// Drives the game as the host does: the host's scene, the engine loop and the player's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class game{

	// A start of the game in a new save folder (or the one given, for a later start): the scene is built with the
	// host's code and the engine runs until the fade ends.
	public static string start(string saveFolder = null){
		// With no folder given, a new empty temp folder means the game starts from a fresh save.
		if(saveFolder == null){
			saveFolder = Directory.CreateTempSubdirectory("questkeeper-test-").FullName;
		}
		// Statics are reset before the scene is built, so nothing from the previous start leaks
		// into this one.
		resetStatics();
		scene.build(saveFolder, scene.defaultWww());
		Engine.Run(2);
		return saveFolder;
	}

	// A phone starts the game once per process; the tests start it many times in one, so the scripts' static fields
	// go back to the values they had before the first start (the plug-in listeners, which register their handlers
	// with the SDKs once per process, keep theirs).
	static Dictionary<FieldInfo, object> initialStatics;

	static void resetStatics(){
		// The first call takes the snapshot, and every later call restores it. A test run must
		// therefore call start before touching any static.
		bool first = initialStatics == null;
		if(first){
			initialStatics = new Dictionary<FieldInfo, object>();
		}
		foreach(Type t in typeof(_setup).Assembly.GetTypes()){
			// Generic definitions have no fields to read, and "Listener" types keep their values
			// across starts.
			if(t.IsGenericTypeDefinition || t.Name.EndsWith("Listener")) continue;
			foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)){
				// Consts and readonly fields are never written, because SetValue cannot write a
				// const.
				if(f.IsLiteral || f.IsInitOnly) continue;
				if(first){
					// Copies are stored and handed out, so changes made during a run never reach
					// the snapshot.
					initialStatics[f] = copy(f.GetValue(null));
				}else{
					f.SetValue(null, copy(initialStatics[f]));
				}
			}
		}
	}

	static object copy(object v){
		// Arrays and lists get a shallow copy, and objects from the game's own assembly are cloned
		// one level deep. Any other reference is shared as it is.
		if(v == null || v is string || v.GetType().IsValueType) return v;
		if(v is Array) return ((Array)v).Clone();
		if(v is IList){
			// The list is rebuilt through its type's parameterless constructor.
			IList list = (IList)Activator.CreateInstance(v.GetType());
			foreach(object o in (IList)v) list.Add(o);
			return list;
		}
		if(v.GetType().Assembly != typeof(_setup).Assembly) return v;
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
	}

	// Runs the player's commands, one a line, as the host does, and returns what the screen shows.
	public static string play(params string[] lines){
		foreach(string line in lines){
			// Every command must be accepted. The failing line is the assertion's message.
			Assert.True(commands.run(line), line);
		}
		return commands.screen();
	}

	// A first start that has already seen the tutorial: the player stands on tile 0 of the chosen quest.
	public static string startAfterTutorial(){
		// The first start marks the tutorial as seen, and the second reads that from the save.
		string folder = start();
		saveData.data.seeTutorial();
		return start(folder);
	}
}
