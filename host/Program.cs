// Quest Keeper's start: stands in for the Unity player. It builds the scene (scene.cs), then reads the player's
// commands (commands.cs), one a line, from the file named or from standard input, runs the engine loop for each,
// and prints the command, then what the screen shows, until the commands end or the game quits.
// The engine's log (Debug.Log, the scripts' errors) goes to standard error.
// usage: host [--save <folder>] [--www <folder>] [<commands file>]
//   --save  Application.persistentDataPath (default: a new temporary folder, removed at the end: a first run)
//   --www   the folder that answers WWW requests (default: the repository's stubs/www)
using System;
using System.IO;
using UnityEngine;

public static class program{

	public static int Main(string[] args){
		string save=null,www=scene.defaultWww(),file=null;
		for(int i=0;i<args.Length;i++){
			if(args[i]=="--save" && i+1<args.Length) save=args[++i];
			else if(args[i]=="--www" && i+1<args.Length) www=args[++i];
			else if(!args[i].StartsWith("--") && file==null) file=args[i];
			else{
				Console.Error.WriteLine("usage: host [--save <folder>] [--www <folder>] [<commands file>]");
				return 2;
			}
		}
		bool temporary=save==null;
		if(temporary) save=Directory.CreateTempSubdirectory("questkeeper-").FullName;
		save=Path.GetFullPath(save);
		try{
			Debug.logHandler=Console.Error.WriteLine;
			scene.build(save,www);
			TextReader input=file==null?Console.In:new StreamReader(file);
			string line;
			while((line=input.ReadLine())!=null){
				line=line.Trim();
				if(line=="" || line.StartsWith("#")) continue;
				Console.WriteLine("> "+line);
				if(!commands.run(line)) Console.WriteLine("? not done; commands: wait <seconds>, swipe up|down|left|right, tap <on-screen object name>, key <key name>");
				string shown=commands.screen();
				if(shown!="") Console.WriteLine(shown);
				if(Application.quitRequested) break;
			}
		}finally{
			if(temporary) Directory.Delete(save,true);
		}
		return 0;
	}
}
