/*
 * Holds a selected character stat, a name id and four stat-group objects; its Awake does nothing.
 */
using UnityEngine;

public class UpgradeControl2 : MonoBehaviour
{
	private CharacterStat selectPlayerStat;
	private GameObject lastSelectStatGroup;
	public GameObject evbelioStatGroup;
	public GameObject sevenStatGroup;
	public GameObject aceStatGroup;
	public GameObject taroStatGroup;
	private string selectPlayerNameID = string.Empty;
	
	void Awake()
	{

	}
}
