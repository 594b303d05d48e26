// Stand-in for Photon (PUN 1.x) and its server: the client API the scripts call, PhotonNetwork.
// Written from the scripts' calls. No socket is opened: the "server" is PhotonServer, in process.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	internal static PeerState state = PeerState.PeerCreated;
	internal static string appVersion;
	internal static Room inRoom;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");

	internal static void ResetClient()
	{
		state = PeerState.PeerCreated;
		appVersion = null;
		inRoom = null;
		localPlayer = new PhotonPlayer(true, -1, "");
	}

	// ---- connection ----

	public static bool ConnectUsingSettings(string gameVersion) { return Connect(gameVersion); }

	/// <summary>The address, port and app id are not used: nothing is dialled.</summary>
	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion) { return Connect(gameVersion); }

	public static bool ConnectToBestCloudServer(string gameVersion) { return Connect(gameVersion); }

	static bool Connect(string gameVersion)
	{
		if (state != PeerState.PeerCreated && state != PeerState.Disconnected)
		{
			Debug.Log("Connect failed: can only connect while disconnected. Current state: " + state);
			return false;
		}
		appVersion = gameVersion;
		state = PeerState.ConnectingToMasterserver;
		PhotonServer.ConnectNextFrame();
		return true;
	}

	/// <summary>Run by the handler one frame after a connect call.</summary>
	internal static void FinishConnect()
	{
		if (state != PeerState.ConnectingToMasterserver)
			return;
		state = PeerState.JoinedLobby;
		SendMonoMessage("OnJoinedLobby");
		if (state == PeerState.JoinedLobby)
			SendMonoMessage("OnReceivedRoomListUpdate");
	}

	public static void Disconnect()
	{
		if (state == PeerState.PeerCreated || state == PeerState.Disconnected)
			return;
		LeaveRoom();
		state = PeerState.Disconnected;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool connected { get { return state == PeerState.JoinedLobby || state == PeerState.Joined; } }

	public static ConnectionState connectionState
	{
		get
		{
			if (state == PeerState.ConnectingToMasterserver)
				return ConnectionState.Connecting;
			if (connected)
				return ConnectionState.Connected;
			return ConnectionState.Disconnected;
		}
	}

	public static PeerState connectionStateDetailed { get { return state; } }

	// ---- rooms ----

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (connected)
			foreach (Room r in PhotonServer.RoomsOf(appVersion))
				if (r.visible)
					list.Add(r.Listing());
		return list.ToArray();
	}

	static bool InLobby(string operation)
	{
		if (state == PeerState.JoinedLobby)
			return true;
		Debug.LogError(operation + " failed. Client is not in the lobby (state: " + state + ").");
		return false;
	}

	public static bool JoinRandomRoom()
	{
		if (!InLobby("JoinRandomRoom"))
			return false;
		// Unlike PUN, where the server's answer arrives on a later frame, this stub sends
		// OnJoinedRoom or OnPhotonRandomJoinFailed to the scene before the call returns.
		foreach (Room r in PhotonServer.RoomsOf(appVersion))
		{
			if (r.visible && r.open && r.HasSpace)
			{
				EnterRoom(r);
				SendMonoMessage("OnJoinedRoom");
				return true;
			}
		}
		SendMonoMessage("OnPhotonRandomJoinFailed");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!InLobby("JoinRoom"))
			return false;
		Room r = PhotonServer.FindRoom(appVersion, roomName);
		if (r == null || !r.open || !r.HasSpace)
		{
			// The server's refusal arrives later, as in PUN: on the next frame.
			PhotonServer.NextFrame("OnPhotonJoinRoomFailed");
			return true;
		}
		EnterRoom(r);
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		RoomOptions options = new RoomOptions();
		options.isVisible = isVisible;
		options.isOpen = isOpen;
		options.maxPlayers = maxPlayers;
		return CreateRoom(roomName, options, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!InLobby("CreateRoom"))
			return false;
		if (roomOptions == null)
			roomOptions = new RoomOptions();
		if (roomName == null)
			roomName = System.Guid.NewGuid().ToString();
		if (PhotonServer.FindRoom(appVersion, roomName) != null)
		{
			SendMonoMessage("OnPhotonCreateRoomFailed");
			return true;
		}
		// OnCreatedRoom and OnJoinedRoom are both sent within this call, not on a later frame as
		// they are from a PUN server.
		Room r = PhotonServer.OpenRoom(appVersion, roomName, roomOptions.maxPlayers, roomOptions.isOpen, roomOptions.isVisible);
		EnterRoom(r);
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	static void EnterRoom(Room r)
	{
		localPlayer.ID = ++r.lastActorID;
		r.players.Add(localPlayer);
		if (r.master == null)
			r.master = localPlayer;
		inRoom = r;
		state = PeerState.Joined;
	}

	static void LeaveRoom()
	{
		if (inRoom == null)
			return;
		PhotonServer.RemovePlayer(inRoom, localPlayer);
		inRoom = null;
		localPlayer.ID = -1;
		state = PeerState.JoinedLobby;
	}

	public static Room room { get { return inRoom; } }

	// ---- players ----

	public static PhotonPlayer player { get { return localPlayer; } }

	public static string playerName
	{
		get { return localPlayer.name; }
		set { localPlayer.name = value; }
	}

	public static PhotonPlayer masterClient { get { return inRoom == null ? null : inRoom.master; } }

	public static bool isMasterClient { get { return inRoom != null && inRoom.master == localPlayer; } }

	public static PhotonPlayer[] playerList
	{
		get
		{
			if (inRoom == null)
				return new PhotonPlayer[0];
			List<PhotonPlayer> list = new List<PhotonPlayer>(inRoom.players);
			list.Sort((a, b) => a.ID.CompareTo(b.ID));
			return list.ToArray();
		}
	}

	// ---- objects ----

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (inRoom == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
			return null;
		}
		// The group argument is ignored here, whereas PUN gives it to the new views as their
		// group.
		return NetworkInstantiate(prefabName, position, rotation, localPlayer.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be the MasterClient in a room.");
			return null;
		}
		// Group and data are both ignored in this stub, whereas PUN passes data to the new object
		// as its instantiation data.
		return NetworkInstantiate(prefabName, position, rotation, 0);
	}

	/// <summary>
	/// Gives the prefab's views fresh ids owned by ownerId (0: scene), clones it so that Awake
	/// already sees them, then puts the prefab's own values back.
	/// </summary>
	static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, int ownerId)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		int[] oldIds = new int[views.Length];
		int[] oldOwners = new int[views.Length];
		for (int i = 0; i < views.Length; i++)
		{
			oldIds[i] = views[i].viewID;
			oldOwners[i] = views[i].ownerId;
			views[i].viewID = PhotonServer.AllocateViewID(ownerId);
			views[i].ownerId = ownerId;
		}
		GameObject go;
		try
		{
			go = Object.Instantiate(prefab, position, rotation) as GameObject;
		}
		finally
		{
			for (int i = 0; i < views.Length; i++)
			{
				views[i].viewID = oldIds[i];
				views[i].ownerId = oldOwners[i];
			}
		}
		return go;
	}

	/// <summary>
	/// Removes an object this client controls: its own, a scene object while master, or one whose
	/// owner left while master. Outside a room it is removed locally without checks.
	/// </summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
			return;
		if (inRoom != null)
		{
			PhotonView view = targetGo.GetComponent<PhotonView>();
			if (view == null)
			{
				Debug.LogError("Failed to 'network-remove' GameObject because it has no PhotonView: " + targetGo);
				return;
			}
			if (!view.isMine && !(isMasterClient && view.owner == null))
			{
				Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
				return;
			}
		}
		Object.Destroy(targetGo);
	}

	// ---- callbacks ----

	/// <summary>Sends a callback to every active scene GameObject that has a MonoBehaviour.</summary>
	internal static void SendMonoMessage(string methodName, params object[] args)
	{
		List<GameObject> targets = new List<GameObject>();
		HashSet<object> seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
		foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null && seen.Add(mb.gameObject))
				targets.Add(mb.gameObject);
		}
		foreach (GameObject go in targets)
		{
			if (go == null)
				continue;
			if (args.Length > 0)
				go.SendMessage(methodName, args[0], SendMessageOptions.DontRequireReceiver);
			else
				go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
