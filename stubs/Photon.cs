// Stand-in for Photon's cloud and its client library PUN: one client in this process, a server of rooms held
// here, other clients' players added by the host, PUN's callbacks sent by name on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object v;
				return TryGetValue(key, out v) ? v : null;
			}
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum CloudRegionCode { eu, us, asia, jp, au, usw, sa, cae, kr, @in, none }

public struct PhotonMessageInfo
{
	public PhotonPlayer sender;
	public PhotonView photonView;
}

public class PhotonPlayer
{
	public readonly int ID;
	public string name;
	public readonly bool isLocal;
	public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
	public PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
	}
	public bool isMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.master == this;
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
	{
		// Only this local table changes; PUN also sends the new values to the other players in the
		// room.
		foreach (var p in properties) customProperties[p.Key] = p.Value;
	}
	public override string ToString() => name;
}

public class RoomInfo
{
	public string name;
	public int maxPlayers;
	public bool open = true, visible = true;
	public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	public int playerCount => players.Count;
}

public class Room : RoomInfo
{
	internal PhotonPlayer master;
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
	{
		foreach (var p in properties) customProperties[p.Key] = p.Value;
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsVisible = true, IsOpen = true;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonStream
{
	List<object> data;
	int read;
	public bool isWriting { get; }
	public PhotonStream(bool write, object[] data = null)
	{
		isWriting = write;
		this.data = new List<object>(data ?? new object[0]);
	}
	public void SendNext(object value) => data.Add(value);
	public object ReceiveNext() => data[read++];
	public object[] ToArray() => data.ToArray();
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public PhotonPlayer owner;
	public PhotonView photonView => this;
	public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Only methods on this object in this process are invoked, at once; unlike PUN, no call
		// reaches other clients, so Others targets do nothing.
		bool local = target == PhotonTargets.MasterClient ? PhotonNetwork.isMasterClient : target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
		if (!local) return;
		foreach (UnityEngine.MonoBehaviour m in GetComponents<UnityEngine.MonoBehaviour>())
			foreach (MethodInfo mi in m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (mi.Name == methodName && mi.IsDefined(typeof(PunRPC), true))
				{
					object[] args = mi.GetParameters().Length > parameters.Length
						? parameters.Concat(new object[] { new PhotonMessageInfo { sender = PhotonNetwork.player, photonView = this } }).ToArray()
						: parameters;
					try { mi.Invoke(m, args); }
					catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
				}
	}
}

public static class PhotonNetwork
{
	public static PhotonPlayer player;
	public static Room room;
	public static bool connected;
	static List<Room> rooms = new List<Room>();
	static List<(string method, object[] args, int frame)> messages = new List<(string, object[], int)>();
	static int lastPlayerId, lastViewId;

	public static PhotonPlayer[] playerList => room != null ? room.players.ToArray() : new[] { player };
	public static PhotonPlayer[] otherPlayers => playerList.Where(p => p != player).ToArray();
	public static bool isMasterClient => room != null && room.master == player;

	public static void Reset()
	{
		rooms.Clear();
		messages.Clear();
		room = null;
		connected = false;
		lastPlayerId = lastViewId = 0;
		player = new PhotonPlayer(true, ++lastPlayerId, "");
	}

	internal static void Send(string method, params object[] args) => messages.Add((method, args, Time.frameCount));

	// Delivers the callbacks queued before the last frame.
	public static void Tick()
	{
		var now = messages.Where(m => m.frame < Time.frameCount - 1).ToArray();
		messages.RemoveAll(m => m.frame < Time.frameCount - 1);
		foreach (var m in now)
			foreach (UnityEngine.MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
				if (b.isActiveAndEnabled && Engine.Method(b.GetType(), m.method) != null) Engine.Call(b, m.method, m.args);
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		// This connects at once and ignores the region and game version, while PUN contacts the
		// server first.
		connected = true;
		Send("OnConnectedToMaster");
		Send("OnJoinedLobby");
		return true;
	}

	public static void Disconnect()
	{
		if (room != null) Leave();
		connected = false;
	}

	/// <summary>
	/// This always returns 0, whereas PUN reports measured round-trip time.
	/// </summary>
	public static int GetPing() => 0;

	public static RoomInfo[] GetRoomList() => rooms.Where(r => r.visible).ToArray();

	public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
	{
		if (!connected || room != null || rooms.Exists(r => r.name == roomName))
			return false;
		room = new Room { name = roomName ?? Guid.NewGuid().ToString(), maxPlayers = options.MaxPlayers, open = options.IsOpen, visible = options.IsVisible, master = player };
		if (options.CustomRoomProperties != null) room.SetCustomProperties(options.CustomRoomProperties);
		room.players.Add(player);
		rooms.Add(room);
		Send("OnCreatedRoom");
		Send("OnJoinedRoom");
		return true;
	}

	static void Leave()
	{
		room.players.Remove(player);
		if (room.players.Count == 0) rooms.Remove(room);
		else if (room.master == player) room.master = room.players[0];
		room = null;
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		Leave();
		Send("OnLeftRoom");
		Send("OnJoinedLobby");
		return true;
	}

	public static void LoadLevel(string levelName) => Application.LoadLevel(levelName);
	public static void LoadLevel(int levelNumber) => Application.LoadLevel(levelNumber);

	static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		return (GameObject)Engine.Clone(prefab, position, rotation, g =>
		{
			foreach (PhotonView v in g.GetComponentsInChildren<PhotonView>(true))
			{
				v.viewID = ++lastViewId;
				v.owner = owner;
			}
		});
	}

	/// <summary>
	/// group and data are ignored here, while PUN uses them for interest groups and instantiation
	/// data.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null) => Spawn(player, prefabName, position, rotation);
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) => isMasterClient ? Spawn(null, prefabName, position, rotation) : null;
	/// <summary>
	/// This destroys only locally, with no ownership check; PUN removes the object on all clients
	/// and refuses objects the local client may not destroy.
	/// </summary>
	public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

	/// <summary>Host side: another client's player joins the current room.</summary>
	public static PhotonPlayer AddPeer(string name)
	{
		PhotonPlayer peer = new PhotonPlayer(false, ++lastPlayerId, name);
		room.players.Add(peer);
		return peer;
	}

	/// <summary>Host side: an object that another client instantiated.</summary>
	public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation) => Spawn(owner, prefabName, position, rotation);
}
