using System;
using System.IO;
using UnityEngine;
using Xunit;
public class zzScratchE{
	[Fact]
	public void scratchRevive(){
		var log=new System.Text.StringBuilder();
		foreach(string mode in new[]{"earn","buy"}){
		string folder=Directory.CreateTempSubdirectory("questkeeper-E-").FullName;
		scene.build(folder,"/work/main/stubs/www"); Engine.Run(2); saveData.data.seeTutorial(); scene.build(folder,"/work/main/stubs/www"); Engine.Run(2);
		Debug.logHandler=s=>log.AppendLine("LOG "+s);
		tile t=tiles.tileList.Find(x=>x.groundInx==-2);
		animatedObstacle block=t.animatedObstacles.Find(a=>a.type==animatedObstacleType.revive);
		player.controller.trans.position=t.getTilePos(block.i,block.j);
		player.triggerRevive(block);
		saveData.data.giveMoney(-saveData.data.getMoney());
		player.touchSomethingBad(player.controller.trans.position,obstacle.spike);
		string[] cmds=mode=="earn"?new[]{"wait 2","tap _GUI_items_button1","wait 2","wait 1","tap _GUI_death_button","wait 2"}:new[]{"wait 2","tap _GUI_items_button2","wait 1","wait 3","tap _GUI_items_button3","wait 2","wait 2"};
		foreach(string c in cmds){
			string scr=game.play(c);
			log.AppendLine("> "+c+" ps="+player.state+" ds="+death.state+"/"+death.subState+"/"+death.inputState+" msg="+wizardMessages.currentMessage.currentType+"/"+wizardMessages.currentMessage.currentType2+" coins="+saveData.data.getMoney()+" lock="+player.purchaseLock+" iap="+iaps.state+"/"+iaps.purchaseInProgress+" st="+_setup.state+" errs="+Engine.errors.Count);
			foreach(string l in scr.Split('\n')) if(!l.Contains("animatedObstacle")&&!l.StartsWith("_GUI_best")&&!l.StartsWith("_GUI_hearts")) log.AppendLine("   "+l);
		}
		foreach(var e in Engine.errors) log.AppendLine("ERR "+e);
		Debug.logHandler=null;
		Directory.Delete(folder,true);
		}
		File.WriteAllText("/tmp/E/out.txt",log.ToString());
	}
}
