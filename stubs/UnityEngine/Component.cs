// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour, with the old
// shortcut properties and coroutines. Written from the scripts' calls; the real engine is not here.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject host;

		public GameObject gameObject { get { return host; } }
		public Transform transform { get { return host.transform; } }
		public string tag { get { return host.tag; } set { host.tag = value; } }
		public override string name { get { return host.name; } set { host.name = value; } }

		public T GetComponent<T>() { return host.GetComponent<T>(); }
		public Component GetComponent(Type type) { return host.GetComponent(type); }
		public Component GetComponent(string type) { return host.GetComponent(type); }
		public Component GetComponentInChildren(Type type) { return host.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return host.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return host.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return host.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return host.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { host.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { host.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { host.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { host.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>Runs once a frame for the engine's own components (animation, sound and particle time).</summary>
		internal virtual void Tick(float deltaTime) { }
		/// <summary>Lets an engine component copy what the field copy of Instantiate shares.</summary>
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				// Only turning a script off sends a message here; setting enabled back to true
				// calls no OnEnable, unlike Unity, which calls OnEnable when a script on an active
				// GameObject is enabled.
				if (mb != null && mb.awoken && host.activeInHierarchy && !value) Engine.Call(mb, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.RawCall(this, methodName, value, value != null) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine);
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
