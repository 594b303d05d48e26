using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine and builds the few objects it needs.</summary>
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		Engine.Reset();
		Keys();
	}

	public void Dispose() { Engine.Reset(); }

	/// <summary>The key table every script fills before it reads its prefs.</summary>
	protected static void Keys()
	{
		EncryptedPlayerPrefs.keys = Enumerable.Range(1, 21).Select(i => "KEY_PLACEHOLDER_" + i.ToString("00")).ToArray();
	}

	protected static GameObject Obj(string name, string tag = null, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A prefab: built inactive so none of its scripts run, then registered for Resources.Load.</summary>
	protected static GameObject Prefab(string path, Action<GameObject> build)
	{
		GameObject go = new GameObject(path);
		go.SetActive(false);
		build(go);
		Engine.AddResource(path, go);
		return go;
	}

	/// <summary>A child object holding a UILabel, as the popups' labels are found by name.</summary>
	protected static UILabel Label(GameObject parent, string name)
	{
		return Obj(name, null, parent).AddComponent<UILabel>();
	}

	protected static GameObject MainCamera(params Type[] scripts)
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		foreach (Type t in scripts) cam.AddComponent(t);
		return cam;
	}

	protected static AnimationClip Clip(string name, float length = 1)
	{
		return new AnimationClip { name = name, length = length };
	}

	protected static void Frames(int n = 1) { Engine.Step(n); }

	protected static void NoErrors() { Assert.Empty(Engine.errors); }
}
