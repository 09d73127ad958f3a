using UnityEngine;

/// <summary>
/// Keeps the cloud profile of the user; DataManager records the user id here on each save.
/// </summary>
public class CloudManager : MonoSingleton<CloudManager>
{
	[System.Serializable]
	public class UserInfo
	{
		public string userId = string.Empty;
	}

	public UserInfo userInfo;
}
