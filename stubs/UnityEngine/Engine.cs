// Stand-in for the Unity engine: the host side (not Unity API). Engine runs the frame loop the engine
// would run (Awake, Start, FixedUpdate, Update, coroutines, animation time, OnGUI, deferred destroys,
// level loads), delivers messages, and keeps what tests and the example read: the GUI record, errors,
// what Quit and OpenURL recorded. Reset empties the scene and every stand-in's state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One GUI call of the last OnGUI pass: what was drawn (kind), its text or texture name and its Rect.</summary>
	public class GuiCall
	{
		public string kind;
		public string text;
		public Rect rect;
		public override string ToString() { return kind + " " + text + " " + rect; }
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<string> clicks = new List<string>();
		internal static double time, realtime;
		internal static int frameCount;
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;

		/// <summary>What the last OnGUI pass drew.</summary>
		public static List<GuiCall> gui = new List<GuiCall>();
		/// <summary>Every error and exception logged.</summary>
		public static readonly List<string> errors = new List<string>();
		/// <summary>Keys the host holds down, for Input.GetKey.</summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>How many times Application.Quit was called, and the URLs Application.OpenURL was given.</summary>
		public static int quitCount;
		public static readonly List<string> openedURLs = new List<string>();

		public static void AddResource(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.isAsset = true;
					objects.Remove(t.gameObject);
				}
				go.active = true;
			}
			resources[path] = asset;
		}

		/// <summary>The next GUI button with this text reports a click.</summary>
		public static void Click(string text) { clicks.Add(text); }

		internal static bool TakeClick(string text) { return clicks.Remove(text); }

		public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause, true); }

		internal static void Broadcast(string method, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, method, value, hasValue);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			// Destroys asked for between frames are done before any script runs, as at the end of the frame they were asked in.
			DestroyPending();
			inFrame = true;
			frameCount++;
			time += FrameTime * Time.timeScale;
			realtime += FrameTime;
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.enabled || !mb.awoken) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			// FixedUpdate runs exactly once per frame in this stub, unlike Unity, which runs it
			// zero or more times a frame depending on the fixed time step.
			Run("FixedUpdate");
			Run("Update");
			RunCoroutines();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.Tick(Time.deltaTime);
			gui = new List<GuiCall>();
			// OnGUI runs once per frame here, unlike Unity, which calls it several times a frame:
			// once per GUI event, such as layout, repaint and input.
			Run("OnGUI");
			EndOfFrame();
			inFrame = false;
		}

		static void Run(string method)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && !mb.destroyed && mb.host.activeInHierarchy) Call(mb, method);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToArray();
		}

		static void EndOfFrame()
		{
			DestroyPending();
			if (pendingLevel != null) LoadNow();
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void LoadLevel(string name, AsyncOperation operation)
		{
			pendingLevel = name;
			pendingLoad = operation;
			if (!inFrame && operation == null) LoadNow();
		}

		static void LoadNow()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
			Application.loadedLevelName = name;
			if (pendingLoad != null) pendingLoad.isDone = true;
			pendingLoad = null;
		}

		/// <summary>Empties the scene and every stand-in's state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			resources.Clear();
			clicks.Clear();
			gui = new List<GuiCall>();
			errors.Clear();
			keys.Clear();
			openedURLs.Clear();
			quitCount = 0;
			time = realtime = 0;
			frameCount = 0;
			pendingLevel = null;
			pendingLoad = null;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Screen.width = 1280;
			Screen.height = 800;
			PlayerPrefs.DeleteAll();
			LayerMask.Reset();
			Physics.ignored.Clear();
			PhotonServer.Reset();
			Unibill.Unibiller.Reset();
			Admob.Reset();
			HUDRoot.go = null;
			EncryptedPlayerPrefs.keys = null;
		}

		// ---- lifecycle ----

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			// Only Awake is sent here; no OnEnable follows, unlike Unity, which calls OnEnable
			// right after Awake for an enabled script.
			Call(mb, "Awake");
		}

		internal static void AwakeHierarchy(GameObject root)
		{
			if (!root.inScene || !root.activeInHierarchy) return;
			foreach (GameObject g in root.SelfAndDescendants().ToArray())
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && g.activeInHierarchy) Awake(c);
		}

		internal static void Disable(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (GameObject g in root.SelfAndDescendants().ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable");
					coroutines.RemoveAll(co => co.owner == mb);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.inScene) Disable(go);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// No OnDestroy is sent to the components of a destroyed GameObject, unlike Unity,
				// which calls OnDestroy on each script that had been awoken.
				foreach (Component c in go.components) c.destroyed = true;
				Transform parent = go.transform.parent;
				if (parent != null) parent.children.Remove(go.transform);
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform is silently ignored here, unlike Unity, which logs an error
			// saying the GameObject should be destroyed instead.
			if (comp is Transform) return;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				// A destroyed script gets OnDisable here but no OnDestroy, unlike Unity, which
				// also calls OnDestroy.
				if (mb != null && mb.awoken && mb.enabled && mb.host.activeInHierarchy) Call(mb, "OnDisable");
				comp.host.components.Remove(comp);
				coroutines.RemoveAll(co => co.owner == comp);
			}
			obj.destroyed = true;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the method with or without the value; an exception is logged and the caller goes on.</summary>
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static object RawCall(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, Arguments(m, value, hasValue));
		}

		/// <summary>Calls a message method if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			IEnumerator routine = Invoke(mb, m, Arguments(m, value, hasValue)) as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
			return true;
		}

		static object[] Arguments(MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type type = ps[0].ParameterType;
			if (value == null || type.IsInstanceOfType(value))
				return new object[] { value == null && type.IsValueType ? Activator.CreateInstance(type) : value };
			try
			{
				return new object[] { Convert.ChangeType(value, type) };
			}
			catch (Exception)
			{
				return new object[] { value };
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed && Call(mb, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.steppedAt = frameCount;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co);
				return;
			}
			co.waitingFor = co.routine.Current;
			WaitForSeconds wait = co.waitingFor as WaitForSeconds;
			if (wait != null) co.resumeAt = time + wait.seconds;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.steppedAt >= frameCount) continue;
				if (co.owner.destroyed || !co.owner.host.activeInHierarchy) { Finish(co); continue; }
				object w = co.waitingFor;
				if (w is WaitForSeconds && time < co.resumeAt - 1e-4) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				if (w is Coroutine && !((Coroutine)w).done) continue;
				Advance(co);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal double resumeAt;
		internal int steppedAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
