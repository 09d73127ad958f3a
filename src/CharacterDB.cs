/*
 * Defines per-character purchase data and a singleton that finds a base stat by nameID, returning
 * null if none matches. It prices upgrades from a curve. A level's total cost is the curve at
 * level / max level, times totalGoldtoMaxLevel, rounded up.
 */
using UnityEngine;

[System.Serializable]
public class InAppCharacter {
	public string nameID = string.Empty;
	public string description = string.Empty;

	public int unlockGoldCost = 0;
	public MoneyType moneyType;
	public string unlockCost = string.Empty;
	public string productIdentify = string.Empty;

	
	public CharacterStat stat;
}

public class CharacterDB : MonoSingleton<CharacterDB> {
	public InAppCharacter[] list_character;

	public CharacterStat maxStat;
	public AnimationCurve normalizeLevelupCost;
	public int totalGoldtoMaxLevel = 10000;

	//new DB stuff
	public CharacterStat GetCharacterBaseStat(string nameID) {
		foreach(InAppCharacter inappC in list_character) {
			if(inappC.nameID == nameID) {
				return inappC.stat;
			}
		}

		return null;
	}

	public int GetUpgradeCostAtLevel(float level) {
		level = Mathf.Min(level, maxStat.characterLevel);
		// An upgrade costs the gap to the level below: with max level 10, a straight-line curve
		// and 10000 gold, level 3 costs 3000 - 2000 = 1000.
		float curLevel = Mathf.Max(0,level - 1); //start with 0, since we are upgrading level, not buying for the first time
		int beforeLevelCost = GetTotalCostAtLevel(curLevel);
		int nextLevelCost = GetTotalCostAtLevel(level); //buying 1 upgrade	
		
		return nextLevelCost - beforeLevelCost;
	}

	public int GetTotalCostAtLevel(float level) {
		float normalizeCurLevel = level / maxStat.characterLevel;
		float costMultiply = normalizeLevelupCost.Evaluate(normalizeCurLevel);
		float realCost = costMultiply * totalGoldtoMaxLevel;

		return Mathf.CeilToInt(realCost);
	}
}
