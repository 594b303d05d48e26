// Stand-in for Photon (PUN 1.x) and its server: PhotonView (network identity and RPCs of an
// object) and Photon.MonoBehaviour. Written from the scripts' calls; RPCs for other players are
// only recorded in PhotonServer.sent.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	/// <summary>0: placed in a scene by hand without an id (a scene view).</summary>
	public int viewID;
	/// <summary>Actor number of the owner; 0 for scene views.</summary>
	public int ownerId;

	public bool isSceneView { get { return viewID == 0 || ownerId == 0; } }

	public PhotonPlayer owner
	{
		get
		{
			if (isSceneView)
				return null;
			foreach (PhotonPlayer p in PhotonNetwork.playerList)
				if (p.ID == ownerId)
					return p;
			return null;
		}
	}

	public bool isMine
	{
		get
		{
			if (isSceneView)
				return PhotonNetwork.isMasterClient;
			return PhotonNetwork.room != null && ownerId == PhotonNetwork.player.ID;
		}
	}

	/// <summary>A live, active view with this id, else null.</summary>
	public static PhotonView Find(int viewID)
	{
		if (viewID == 0)
			return null;
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(PhotonView)))
		{
			PhotonView v = o as PhotonView;
			if (v != null && v.viewID == viewID)
				return v;
		}
		return null;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!CanSend(methodName))
			return;
		if (parameters == null)
			parameters = new object[] { null };
		bool othersInRoom = PhotonNetwork.room.playerCount > 1;
		bool local, remote;
		switch (target)
		{
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				local = false;
				remote = othersInRoom;
				break;
			case PhotonTargets.MasterClient:
				local = PhotonNetwork.isMasterClient;
				remote = !local && PhotonNetwork.masterClient != null;
				break;
			default:
				local = true;
				remote = othersInRoom;
				break;
		}
		if (remote)
			PhotonServer.sent.Add(new SentRpc(viewID, methodName, target, parameters));
		if (local)
			ExecuteRpc(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (!CanSend(methodName))
			return;
		if (targetPlayer == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" not sent: the target player is null.");
			return;
		}
		if (parameters == null)
			parameters = new object[] { null };
		if (targetPlayer == PhotonNetwork.player)
			ExecuteRpc(methodName, parameters);
		else
			PhotonServer.sent.Add(new SentRpc(viewID, methodName, targetPlayer, parameters));
	}

	bool CanSend(string methodName)
	{
		if (PhotonNetwork.room != null)
			return true;
		Debug.Log("Cannot send RPCs outside a room! RPC \"" + methodName + "\" dropped.");
		return false;
	}

	/// <summary>
	/// Runs every [RPC] method of that name (whose parameters fit the arguments) on the
	/// MonoBehaviours of this GameObject. A trailing PhotonMessageInfo parameter gets the info.
	/// </summary>
	void ExecuteRpc(string methodName, object[] args)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, Time.time, this);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (mb == null)
				continue;
			HashSet<RuntimeMethodHandle> called = new HashSet<RuntimeMethodHandle>();
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(UnityEngine.RPC), true))
						continue;
					object[] callArgs = Fit(m.GetParameters(), args, info);
					if (callArgs == null || !called.Add(m.GetBaseDefinition().MethodHandle))
						continue;
					found = true;
					try
					{
						m.Invoke(m.IsStatic ? null : mb, callArgs);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e);
					}
				}
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [RPC] that takes " + args.Length + " argument(s).");
	}

	static object[] Fit(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
	{
		bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != args.Length && !withInfo)
			return null;
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) : !pt.IsInstanceOfType(args[i]))
				return null;
		}
		if (!withInfo)
			return args;
		object[] all = new object[ps.Length];
		args.CopyTo(all, 0);
		all[args.Length] = info;
		return all;
	}

	public override string ToString()
	{
		return string.Format("View ({0}) {1} on {2}{3}", viewID, isMine ? "(mine)" : "", gameObject != null ? gameObject.name : "GO==null", isSceneView ? " (scene)" : "");
	}
}

namespace Photon
{
	/// <summary>A MonoBehaviour with quick access to the PhotonView of its GameObject.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
