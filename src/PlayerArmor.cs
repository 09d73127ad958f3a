/*
 * Armor state with breakable type and value; ClearArmor resets it to zero, breakable.
 */
using UnityEngine;

[System.Serializable]
public class PlayerArmor  {

	public enum PlayerArmorType { BREAKABLE = 0, UNBREAKABLE = 1 };
	public PlayerArmorType type;
	public int armorValue;

	public void ClearArmor() {
		armorValue = 0;
		type = PlayerArmorType.BREAKABLE;
	}

}
