// Stand-in for Photon (PUN 1.x) and its server: the in-process "server" (rooms per app version,
// simulated players, view ids, the record of RPCs sent to other players) and the handler object
// that runs the delayed work. Written from the scripts' calls. Not PUN API: the host side, for tests
// and the example.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An RPC that went to players other than the local one.</summary>
public class SentRpc
{
	public readonly int viewID;
	public readonly string method;
	/// <summary>A PhotonTargets value or the PhotonPlayer it was sent to.</summary>
	public readonly object target;
	public readonly object[] args;

	public SentRpc(int viewID, string method, object target, object[] args)
	{
		this.viewID = viewID;
		this.method = method;
		this.target = target;
		this.args = args ?? new object[0];
	}

	public override string ToString()
	{
		return "RPC " + method + " on view " + viewID + " to " + target + " (" + string.Join(", ", System.Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
	}
}

public static class PhotonServer
{
	/// <summary>Every RPC sent to other players, in order.</summary>
	public static readonly List<SentRpc> sent = new List<SentRpc>();

	static readonly List<Room> rooms = new List<Room>();
	static readonly Dictionary<int, int> lastViewSubID = new Dictionary<int, int>();
	static PhotonHandler handler;

	/// <summary>
	/// Opens a visible, open room for clients of appVersion, held by simulatedPlayers players
	/// (actor ids 1..N, the first is the master). maxPlayers 0 means no limit.
	/// </summary>
	public static Room AddRoom(string appVersion, string roomName, int simulatedPlayers, int maxPlayers)
	{
		if (FindRoom(appVersion, roomName) != null)
		{
			Debug.LogError("PhotonServer.AddRoom: a room named '" + roomName + "' already exists for version " + appVersion);
			return null;
		}
		Room r = OpenRoom(appVersion, roomName, maxPlayers, true, true);
		for (int i = 0; i < simulatedPlayers; i++)
		{
			PhotonPlayer p = new PhotonPlayer(false, ++r.lastActorID, "");
			r.players.Add(p);
			if (r.master == null)
				r.master = p;
		}
		return r;
	}

	/// <summary>A simulated player leaves the local client's room.</summary>
	public static void LeavePlayer(int actorID)
	{
		Room r = PhotonNetwork.inRoom;
		if (r != null)
			foreach (PhotonPlayer p in r.players)
				if (p.ID == actorID)
				{
					LeavePlayer(p);
					return;
				}
		Debug.LogError("PhotonServer.LeavePlayer: no player " + actorID + " in the local client's room.");
	}

	public static void LeavePlayer(PhotonPlayer player)
	{
		Room r = PhotonNetwork.inRoom;
		if (r == null || player == null || player.isLocal || !r.players.Contains(player))
		{
			Debug.LogError("PhotonServer.LeavePlayer: " + player + " is not a simulated player in the local client's room.");
			return;
		}
		bool wasMaster = RemovePlayer(r, player);
		PhotonNetwork.SendMonoMessage("OnPhotonPlayerDisconnected", player);
		if (wasMaster && r.master != null)
			PhotonNetwork.SendMonoMessage("OnMasterClientSwitched", r.master);
	}

	/// <summary>Empties everything: rooms, ids, the record, the handler; the client is disconnected.</summary>
	public static void Reset()
	{
		sent.Clear();
		rooms.Clear();
		lastViewSubID.Clear();
		handler = null;
		PhotonNetwork.ResetClient();
	}

	internal static List<Room> RoomsOf(string appVersion)
	{
		return rooms.FindAll(r => r.appVersion == appVersion);
	}

	internal static Room FindRoom(string appVersion, string roomName)
	{
		return rooms.Find(r => r.appVersion == appVersion && r.name == roomName);
	}

	internal static Room OpenRoom(string appVersion, string roomName, int maxPlayers, bool open, bool visible)
	{
		Room r = new Room(appVersion, roomName, maxPlayers, open, visible);
		rooms.Add(r);
		return r;
	}

	/// <summary>
	/// Takes the player out of the room; an empty room closes. Returns true when the player was
	/// the master: then the remaining player with the lowest actor id is master.
	/// </summary>
	internal static bool RemovePlayer(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		if (r.players.Count == 0)
			rooms.Remove(r);
		if (r.master != p)
			return false;
		r.master = null;
		foreach (PhotonPlayer other in r.players)
			if (r.master == null || other.ID < r.master.ID)
				r.master = other;
		return true;
	}

	/// <summary>A free view id: ownerId * 1000 + 1..999 (ownerId 0: scene views).</summary>
	internal static int AllocateViewID(int ownerId)
	{
		int sub;
		lastViewSubID.TryGetValue(ownerId, out sub);
		for (int tries = 0; tries < 999; tries++)
		{
			sub = sub % 999 + 1;
			int id = ownerId * 1000 + sub;
			if (PhotonView.Find(id) == null)
			{
				lastViewSubID[ownerId] = sub;
				return id;
			}
		}
		Debug.LogError("AllocateViewID: all view ids of owner " + ownerId + " are in use.");
		return 0;
	}

	/// <summary>Makes the handler send this callback on the next frame.</summary>
	internal static void NextFrame(string callback)
	{
		if (handler != null)
			handler.callbacks.Add(callback);
	}

	/// <summary>Makes the handler finish the pending connect on the next frame.</summary>
	internal static void ConnectNextFrame()
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			go.hideFlags = HideFlags.HideInHierarchy;
			Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		handler.connectAfterFrame = Time.frameCount;
	}
}

/// <summary>Runs the delayed work of the stand-in server (the connect and a refused join, one frame later).</summary>
public class PhotonHandler : MonoBehaviour
{
	internal int connectAfterFrame = -1;
	internal List<string> callbacks = new List<string>();

	void Update()
	{
		if (connectAfterFrame >= 0 && Time.frameCount > connectAfterFrame)
		{
			connectAfterFrame = -1;
			PhotonNetwork.FinishConnect();
		}
		string[] due = callbacks.ToArray();
		callbacks.Clear();
		foreach (string callback in due)
			PhotonNetwork.SendMonoMessage(callback);
	}
}
