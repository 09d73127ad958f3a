using UnityEngine;

/// <summary>
/// The scene's one instance of T; when the scene has none, a new object is made to hold it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = (T)FindObjectOfType(typeof(T));
				if(m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}
}
