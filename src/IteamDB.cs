/*
 * Singleton array of item definitions; GetItem returns the first item whose name matches, or logs
 * an error and returns null.
 */
using UnityEngine;

public class IteamDB : MonoSingleton<IteamDB> {

	
	
	public InAppItem[] list_item;
	
	
	public InAppItem GetItem(string name)
	{
		foreach(InAppItem item in list_item)
		{
			if(item.name == name)
			{
				return item;
			}
		}
		Debug.LogError("ERROR:: no item name in list: "+name);
		return null;
	}
	
}
