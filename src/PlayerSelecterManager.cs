/*
 * Records the chosen character as a fixed uppercase name in selectChar. Each handler overwrites
 * it, and SelectCharControl reads it from the same object in Start.
 */
using UnityEngine;

public class PlayerSelecterManager : MonoBehaviour {
	
	[System.NonSerialized]
	public string selectChar = string.Empty;
	
	void Start()
	{
	}

	void OnEvbelioSelect()
	{
		this.selectChar = "EVBELIO";
	}

	void OnSevenSelect()
	{
		this.selectChar = "SEVEN";
	}

	void OnAceSelect()
	{
		this.selectChar = "ACE";
	}
	
	void OnTaroSelect()
	{
		this.selectChar = "TARO";
	}

	void OnFatherSelect()
	{
		this.selectChar = "FATHER";
	}

	void OnMotherSelect()
	{
		this.selectChar = "MOTHER";
	}
}
