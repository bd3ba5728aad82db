/*
 * Per-quest save record that holds the quest type, unlock state and beat count as wrapped values.
 */
using UnityEngine;

[System.Serializable]
public class questProgress
{
	public enumVal t;
	public enumVal unlocked;
	public intVal numTimesBeaten;
	
	public questProgress(questType _t)
	{
		t = new enumVal(_t);
		// Only the endless scroll quest starts unlocked; every other quest starts as none.
		if(_t == questType.scroll_endless) unlocked = new enumVal(questType.scroll_endless);
		else unlocked = new enumVal(questType.none);
		numTimesBeaten = new intVal(0);
	}
	
	public static questProgress getQuest(questType t)
	{
		// Linear search of the global save list; returns the first match, or null if none matches.
		for(int i = 0; i < saveData.data.questInfo.Count; i++)
		{
			if(saveData.data.questInfo[i].t.getQuestType() == t) return saveData.data.questInfo[i];
		}
		return null;
	}
}
