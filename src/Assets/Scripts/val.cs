/*
 * Typed value wrappers built on dataVal, each keeping its value alongside an intHash derived from
 * it. enumVal stores one field per enum kind. intVal and floatVal each store a value plus an orig
 * multiplied by 125. Setters that call setHash refresh the hash after every change.
 */
using UnityEngine;

[System.Serializable]
public class enumVal : dataVal
{
	private shoeType sType;
	private armorType aType;
	private wandType wType;
	private collectableType cType;
	private questType qType;
	private settingsType setType;
	
	public enumVal(shoeType t)
	{
		set (t);
	}
	
	public enumVal(armorType t)
	{
		set (t);
	}
	
	public enumVal(wandType t)
	{
		set (t);
	}
	
	public enumVal(collectableType t)
	{
		set (t);
	}

	public enumVal(questType t)
	{
		set (t);
	}

	public enumVal(settingsType t)
	{
		set (t);
	}
	
	public void setHash()
	{
		intHash = 0;
		
		// Each enum value is scaled by 0.01 and the results are summed before truncation, so
		// underlying values totalling under 100 contribute 0 and leave the hash at -intK.
		float sType_f = (float)sType * 0.01f;
		float aType_f = (float)aType * 0.01f;
		float wType_f = (float)wType * 0.01f;
		float cType_f = (float)cType * 0.01f;
		float qType_f = (float)qType * 0.01f;
		float setType_f = (float)setType * 0.01f;
		
		intHash = (int)(sType_f + aType_f + wType_f + cType_f + qType_f + setType_f) - intK;
	}
	
	public void set(shoeType t)
	{
		sType = t;
		setHash();
	}
	
	public void set(armorType t)
	{
		aType = t;
		setHash();
	}
	
	public void set(wandType t)
	{
		wType = t;
		setHash();
	}
	
	public void set(collectableType t)
	{
		cType = t;
		setHash();
	}
	
	public void set(questType t)
	{
		qType = t;
	}
	
	public void set(settingsType t)
	{
		setType = t;
	}

	public shoeType getShoeType()
	{
		return sType;
	}

	public armorType getArmorType()
	{
		return aType;
	}

	public wandType getWandType()
	{
		return wType;
	}
	
	public collectableType getCollectableType()
	{
		return cType;
	}
	
	public settingsType getSettingsType()
	{
		return setType;
	}

	public questType getQuestType()
	{
		return qType;
	}
}

[System.Serializable]
public class floatVal : dataVal
{
	public float val;
	public float orig;
	int div = 125;
	
	public floatVal(float v)
	{
		set (v);
		orig = 0f;
	}
	
	public floatVal(float v, float _o)
	{
		set(v);
		// orig is stored multiplied by div, so _o = 2 stores 250.
		orig = _o * div;
	}
	
	public void reset(float v, float o)
	{
		set(v);
		orig = o * div;
	}

	public void setHash()
	{
		// The hash is a linear map of val: 13.5 gives 1.5*632+18 = 966.
		intHash = (int)((val-12f) * 632f + 18f);
	}
		
	public void set(float v)
	{
		val = v;
		setHash();
	}

	public float getVal()
	{
		int old_intHash = intHash;
		// Recomputes the hash from the current val and compares it with the stored hash; val is
		// returned either way.
		setHash();

		if(intHash != old_intHash)
		{
		}
		
		return val;
	}
}

[System.Serializable]
public class intVal : dataVal
{
	public int val;
	public int orig;
	int div = 125;
	
	public intVal(int v)
	{
		set(v);
		orig = 0;	
	}
	
	public intVal(int v, int _o)
	{
		set(v);
		orig = _o * div;
	}
	
	public void reset(int v, int o)
	{
		set(v);
		orig = o * div;
	}
	
	public void setHash()
	{
		// Example: val 0 gives (0-12)*632+18 = -7566.
		intHash = (val-12) * 632 + 18;
	}
		
	public void set(int v)
	{
		val = v;
		setHash();
	}

	public int getVal()
	{
		return val;
	}
}
