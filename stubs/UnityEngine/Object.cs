// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, as the game's
// scripts use them. Not the engine: no editor, no serialized scenes, no native side.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[System.NonSerialized] internal bool destroyed;
		[System.NonSerialized] internal bool dontDestroy;
		[System.NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// This uses the short type name, so it gives "Cube (GameObject)". Unity includes the
		/// namespace, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { EngineLoop.ScheduleDestroy(obj, 0f); }
		/// <summary>
		/// Unity honours this only for root objects or components on them, and warns otherwise.
		/// This stub climbs to the target's root and marks that object instead.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(System.Type type)
		{
			foreach (Object o in EngineLoop.FindLive(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindLive(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		[System.NonSerialized] internal readonly List<Component> components = new List<Component>();
		[System.NonSerialized] internal bool activeSelfFlag = true;
		[System.NonSerialized] internal bool isAsset;
		[System.NonSerialized] readonly Transform transformComponent;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.buildingAssets;
			transformComponent = new Transform();
			transformComponent.gameObject = this;
			components.Add(transformComponent);
			if (!isAsset) EngineLoop.Register(this);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed) return false;
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive) EngineLoop.ActivationChanged(this, nowActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type componentType)
		{
			Component c = (Component)System.Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentTransform)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName, object value) { EngineLoop.SendMessage(this, methodName, value, true); }

		/// <summary>
		/// Here the name must match exactly. Unity's GameObject.Find also accepts a path with '/'
		/// separators to walk down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag just yields an empty array here. Unity throws a UnityException for a
		/// tag that is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[System.NonSerialized] internal GameObject attachedTo;
		public GameObject gameObject { get { return attachedTo; } internal set { attachedTo = value; } }
		public Transform transform { get { return attachedTo.transform; } }
		public override string name { get { return attachedTo.name; } set { attachedTo.name = value; } }

		public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }
		public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return attachedTo.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return attachedTo.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return attachedTo.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return attachedTo.GetComponentInParent<T>(); }
		/// <summary>
		/// This is a plain string comparison, so an undefined tag gives false with no error. Unity
		/// reports a tag that is not defined.
		/// </summary>
		public bool CompareTag(string value) { return attachedTo.tag == value; }

		public Renderer renderer { get { return attachedTo.renderer; } }
		public Rigidbody rigidbody { get { return attachedTo.rigidbody; } }
		public Collider collider { get { return attachedTo.collider; } }
		public AudioSource audio { get { return attachedTo.audio; } }
		public Camera camera { get { return attachedTo.camera; } }
	}

	public class Behaviour : Component
	{
		[System.NonSerialized] internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}
}
