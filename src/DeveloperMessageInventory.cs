using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the IDs of developer messages already shown; Init must run before use or listMessageID is
/// null.
/// </summary>
[System.Serializable]
public class DeveloperMessageInventory
{
	public	List<string>	listMessageID;

	public void Init()
	{
		listMessageID = new List<string>();
	}
	
	public bool HaveMessage(string id) // id == developerMessageID
	{
		if(listMessageID.Contains(id))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns false and logs on a duplicate, so each ID is stored at most once.
	/// </summary>
	public bool AddMessage(string id) // id == developerMessageID
	{
		if(HaveMessage(id))
		{
			Debug.LogError("ERROR:: can't add message already have: "+id);
			return false;
		}
		listMessageID.Add(id);
		return true;
	}
}
