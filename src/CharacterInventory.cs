/*
 * Tracks owned characters as stats keyed by nameID, plus the last one chosen. Init must run first,
 * because every other method reads the dictionary it creates. Adding refuses empty or
 * already-owned IDs, upgrading refuses empty or unowned ones, and both only log the error.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterInventory {
	public Dictionary<string, CharacterStat> dict_playerCharacter;
	public string lastUseChar = string.Empty;

	public void Init() {
		dict_playerCharacter = new Dictionary<string, CharacterStat>();
	}

	public void AddChracter(string characterNameID, CharacterStat stat) {
		if(string.IsNullOrEmpty(characterNameID)) {
			Debug.LogError("ERROR:: invalid charNameID to add or upgrade to  charInventory");
			return;
		}

		if(dict_playerCharacter.ContainsKey(characterNameID)) {
			Debug.LogError("ERROR:: character already add to inventory: " + characterNameID);
		} else {
			// Stores a fresh CharacterStat filled through SetStat, not the instance passed in.
			CharacterStat charStat = new CharacterStat();
			charStat.SetStat(stat);
			dict_playerCharacter.Add(characterNameID, charStat);
		}
	}

	public void UpgradeChracter(string characterNameID, CharacterStat stat) {
		if(string.IsNullOrEmpty(characterNameID)) {
			Debug.LogError("ERROR:: invalid charNameID to add or upgrade to  charInventory");
			return;
		}

		if(dict_playerCharacter.ContainsKey(characterNameID)) {
			dict_playerCharacter[characterNameID].SetStat(stat);
		} else {
			Debug.LogError("ERROR:: no character nameID in characterInventory: " + characterNameID);
		}
	}

	public bool HaveCharacter(string characterNameID) {
		// A null ID makes ContainsKey throw here and in the two methods below.
		return dict_playerCharacter.ContainsKey(characterNameID);	
	}

	public CharacterStat GetCharacterStat(string characterNameID) {
		if(dict_playerCharacter.ContainsKey(characterNameID)) {
			return dict_playerCharacter[characterNameID];
		}
		
		Debug.LogError("ERROR:: no character nameid to get stat: " + characterNameID);
		return null;
	}

	public bool UseCharacter(string characterNameID) {
		if(dict_playerCharacter.ContainsKey(characterNameID)) {
			// Only an owned character can become lastUseChar; otherwise it stays unchanged and
			// false is returned.
			lastUseChar = characterNameID;
			return true;
		}
		return false;
	}
}
