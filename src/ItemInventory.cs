/*
 * Maps item name IDs to counts, and Init must run before any other call. Removal never takes a
 * count below zero, and a missing ID reads as zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemInventory
{
	public	Dictionary<string,int>	dict_playerItem;	// string name id
	
	public void Init()
	{
		dict_playerItem = new Dictionary<string, int>();
	}
	
	public void AddItem(string nameID, int addNum = 1)
	{
		// An empty ID is only logged; execution continues into the dictionary calls.
		if(string.IsNullOrEmpty(nameID))
		{
			Debug.LogError("ERROR:: invalid item nameID to insert to itemInventory");
		}
		
		if(dict_playerItem.ContainsKey(nameID))
		{
			dict_playerItem[nameID]+=addNum;
		}
		else
		{
			dict_playerItem.Add(nameID,addNum);
		}
	}
	
	public void RemoveItem(string nameID, int removeNum = 1)
	{
		if(dict_playerItem.ContainsKey(nameID))
		{
			// Example: a count of 2 minus 5 gives 0, and the key stays with count 0.
			dict_playerItem[nameID]= Mathf.Max(dict_playerItem[nameID]-removeNum,0);
		}
		else
		{
			Debug.LogError("ERROR:: not item key to remove:"+nameID);
		}
	}
	
	public int GetItemQuantity(string nameID)
	{
		if(dict_playerItem.ContainsKey(nameID))
		{
			return dict_playerItem[nameID];
		}
		else
		{
			return 0;
		}
	}
	
	public Dictionary<string,int> GetAllItemNameIDInInventory()
	{
		// Returns the live dictionary, so changes made by callers change the inventory itself.
		return dict_playerItem;
	}
}
