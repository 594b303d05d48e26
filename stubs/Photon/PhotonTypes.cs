// Stand-in for Photon (PUN 1.x) and its server: the plain types the scripts name (players, rooms,
// options, stream, message info, enums). Written from the scripts' calls; no network is used.
using System;
using System.Collections.Generic;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

/// <summary>The detailed client state; only the states this stand-in passes through.</summary>
public enum PeerState { PeerCreated, ConnectingToMasterserver, JoinedLobby, Joined, Disconnected }

public enum DisconnectCause
{
	ExceptionOnConnect, SecurityExceptionOnConnect, TimeoutDisconnect, InternalReceiveException,
	DisconnectByServer, DisconnectByServerLogic, DisconnectByServerUserLimit, Exception,
	InvalidRegion, MaxCcuReached, InvalidAuthentication
}

public class PhotonPlayer
{
	public readonly bool isLocal;
	public string name;
	int actorID;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		this.name = name;
	}

	/// <summary>Actor number in the room (-1 for the local player outside a room).</summary>
	public int ID { get { return actorID; } internal set { actorID = value; } }

	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public override string ToString()
	{
		if (string.IsNullOrEmpty(name))
			return string.Format("#{0:00}{1}", ID, isMasterClient ? "(master)" : "");
		return string.Format("'{0}'{1}", name, isMasterClient ? "(master)" : "");
	}
}

/// <summary>A room as listed in the lobby.</summary>
public class RoomInfo
{
	protected int playerCountListed;

	internal RoomInfo(string name, int playerCount, int maxPlayers, bool open, bool visible)
	{
		this.name = name;
		playerCountListed = playerCount;
		this.maxPlayers = maxPlayers;
		this.open = open;
		this.visible = visible;
	}

	public string name { get; internal set; }
	public virtual int playerCount { get { return playerCountListed; } }
	/// <summary>0 means no limit.</summary>
	public int maxPlayers { get; internal set; }
	public bool open { get; internal set; }
	public bool visible { get; internal set; }

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", playerCount, maxPlayers);
	}
}

/// <summary>A room on the stand-in server; PhotonNetwork.room is the one the local client is in.</summary>
public class Room : RoomInfo
{
	internal readonly string appVersion;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal int lastActorID;

	internal Room(string appVersion, string name, int maxPlayers, bool open, bool visible)
		: base(name, 0, maxPlayers, open, visible)
	{
		this.appVersion = appVersion;
	}

	public override int playerCount { get { return players.Count; } }

	internal bool HasSpace { get { return maxPlayers <= 0 || players.Count < maxPlayers; } }

	internal RoomInfo Listing()
	{
		return new RoomInfo(name, players.Count, maxPlayers, open, visible);
	}
}

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	/// <summary>0 means no limit.</summary>
	public int maxPlayers;
}

public class TypedLobby
{
	public string name = "";
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}

	public override string ToString()
	{
		return string.Format("[PhotonMessageInfo: player='{1}' timestamp={0}]", timestamp, sender);
	}
}

/// <summary>The values a view writes in OnPhotonSerializeView, read back in the same order.</summary>
public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int readPos;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return write; } }
	public int Count { get { return data.Count; } }

	public void SendNext(object obj)
	{
		if (!write)
		{
			UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is in read mode!");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		if (readPos >= data.Count)
			throw new IndexOutOfRangeException("PhotonStream: read " + (readPos + 1) + " values but only " + data.Count + " were sent.");
		return data[readPos++];
	}

	/// <summary>Everything written (or received) so far, in order.</summary>
	public object[] ToArray()
	{
		return data.ToArray();
	}
}
