// Plain stand-in for Photon PUN (a game's server): the connection and the room are local, the local
// client is the master and owns every view, PhotonNetwork.Instantiate builds the prefab named, and
// PhotonView.RPC calls the [RPC] methods on the view's object at once.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All }

public class Room
{
	public string name;
	public Room(string name) { this.name = name; }
}

public class PhotonPlayer
{
	public readonly Hashtable customProperties = new Hashtable();
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (DictionaryEntry e in propertiesToSet) customProperties[e.Key] = e.Value;
	}
}

public class PhotonStream
{
	public bool isWriting;
	readonly Queue values = new Queue();
	public void SendNext(object obj) { values.Enqueue(obj); }
	public object ReceiveNext() { return values.Dequeue(); }
}

public class PhotonMessageInfo { }

public class PhotonView : MonoBehaviour
{
	public int viewID;
	/// <summary>
	/// Always true here, while in PUN it is true only for a view that the local client controls.
	/// </summary>
	public bool isMine { get { return true; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// The first matching [RPC] method on this object runs before RPC returns, and nothing is
		// sent over the network, while PUN also runs the method on the other clients in the room.
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(RPC), true) || m.GetParameters().Length != parameters.Length) continue;
				try { m.Invoke(mb, parameters); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return;
			}
		}
		Debug.LogError("RPC " + methodName + " reaches no [RPC] method on view " + viewID);
	}
}

public static class PhotonNetwork
{
	static bool offline;
	static int lastViewID;
	public static bool connected { get; private set; }
	public static Room room { get; private set; }
	public static PhotonPlayer player { get; private set; }
	public static bool isMasterClient { get { return true; } }
	static PhotonNetwork() { Reset(); Host.OnReset(Reset); }
	static void Reset() { offline = connected = false; room = null; player = new PhotonPlayer(); }

	// Offline mode is a local connection; a room is then made at once.
	public static bool offlineMode { get { return offline; } set { offline = connected = value; } }
	public static bool CreateRoom(string roomName)
	{
		if (!connected) { Debug.LogError("CreateRoom failed: not connected"); return false; }
		room = new Room(roomName ?? "local");
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("No prefab named " + prefabName + " to instantiate");
			return null;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) view.viewID = ++lastViewID;
		return go;
	}
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Instantiate(prefabName, position, rotation, group);
	}
	public static void Destroy(GameObject targetGo) { UnityEngine.Object.Destroy(targetGo); }
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
