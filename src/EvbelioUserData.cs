/*
 * Holds one user's profile and game state as public fields: identity defaulting to GUEST,
 * references to the currency, item, character, stamina and message stores, cached gold and diamond
 * counts, and load and Facebook link flags.
 */
using UnityEngine;
using System;

public class EvbelioUserData  {
	public string userID = "GUEST";
	public string userName = "GUEST" ;
	public GoldAndDiamonManager goldAndDiamon;
	public ItemInventory inventory;
	public CharacterInventory charInventory;
	public StaminaManager staminaManager;
	
	public DeveloperMessageInventory developerMessageInventory;
	
	public bool isLoadComplete =false;
	
	public int curDiamond ;
	public int curGold ;
	
	[HideInInspector]
	public int maxWave;
	public DateTime date;
	
	public bool isIDMissMatch = false;
	public bool isConnectedFB = false;
	
	public int highScore = 0;
}
