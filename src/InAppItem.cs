/*
 * Purchasable item definition with a per-game use counter. Standby resets the counter and creates
 * a hidden instance of the prefab once. Use spends one use unless the item is permanent, creates
 * the instance if needed, and activates it through its BaseItem.
 */
using UnityEngine;
using System;

[Serializable]
public class InAppItem
{
	
	public	string	name = string.Empty;
	public	string	iconName = string.Empty;
	public	string	description = string.Empty;
	public	InAppItemType	type = InAppItemType.ACIVE_WHEN_PLAY;
	public	bool	isPermanent;
	public	int	price = 100;
	public	int	stockLimit = 1;
	public	int	inGameUseLimit = 1;
	/// <summary>
	/// Reset to 0 by Standby; permanent items never increment it.
	/// </summary>
	private	int	inGameUseTime= 0;
	
	public	GameObject	itemPrefab;
	
	[NonSerialized]
	public	GameObject	itemGameObject;
	
	public MoneyType		moneyType;
	
	public void Standby()
	{
		inGameUseTime = 0;
		// Without a prefab, Standby returns early and itemGameObject stays null.
		if(itemPrefab == null)
		{
			Debug.LogWarning("ERROR:: no item prefab attach to: "+name);
			return;
		}
		
		if(itemGameObject == null)
		{
			CreateItemObject();
		}
		
		itemGameObject.SetActive(false);
		
	}
	
	public bool CanUseInGame()
	{
		// Example: with inGameUseLimit 1, the first Use passes at count 0 and a second fails at
		// count 1. Permanent items always pass.
		if(inGameUseTime<inGameUseLimit || isPermanent)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void Use(GameObject user)
	{
		
		if(CanUseInGame())
		{
			if(!isPermanent)
			{
				// The count rises before activation, so a use is spent even when the instance has
				// no BaseItem.
				inGameUseTime++;
			}
			
			if(itemGameObject == null)
			{
				CreateItemObject();				
			}
			
			BaseItem baseItem = itemGameObject.GetComponent<BaseItem>();
			if(baseItem == null)
			{
				Debug.LogWarning("ERROR:: item have not BaseItem script attach to it: "+itemPrefab.name);
			}
			else
			{
				baseItem.ActiveItem(user);
				itemGameObject.SetActive(true);
			}
		}else
		{
			Debug.LogWarning("ERROR:: try to use item and not in stock or in game limit: "+name);
		}
	}
	
	void CreateItemObject()
	{
		itemGameObject = (GameObject)GameObject.Instantiate(itemPrefab);
	}
	
}
