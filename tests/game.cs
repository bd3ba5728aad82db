// Drives the game as the host does: the host's scene, the engine loop and the player's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class game{

	// A start of the game in a new save folder (or the one given, for a later start): the scene is built with the
	// host's code and the engine runs until the fade ends.
	public static string start(string saveFolder = null){
		if(saveFolder == null){
			saveFolder = Directory.CreateTempSubdirectory("questkeeper-test-").FullName;
		}
		scene.build(saveFolder, scene.defaultWww());
		Engine.Run(2);
		return saveFolder;
	}

	// Runs the player's commands, one a line, as the host does, and returns what the screen shows.
	public static string play(params string[] lines){
		foreach(string line in lines){
			Assert.True(commands.run(line), line);
		}
		return commands.screen();
	}

	// A first start that has already seen the tutorial: the player stands on tile 0 of the chosen quest.
	public static string startAfterTutorial(){
		string folder = start();
		saveData.data.seeTutorial();
		return start(folder);
	}
}
