// Stand-in for the Unity engine (UnityEngine): the part of the engine that runs scripts. It keeps
// the scene, calls the messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy, and any message sent by name), runs coroutines, clones objects for
// Instantiate, loads scenes through builders registered by name and runs the frame loop. The start
// program and the tests drive it with Step (one frame) and Run (a span of time). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Length of one frame, in unscaled seconds.</summary>
		public static float frameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string pendingLevel;
		static bool inFrame;
		static float fixedAccumulator;
		internal static bool buildingAssets;

		/// <summary>Registers the builder that makes the scene of that name when Application.LoadLevel asks for it.</summary>
		public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>Builds a prefab (an asset outside the scene: no messages, not found by Find*) and registers it for Resources.Load.</summary>
		public static GameObject RegisterPrefab(string prefabName, Func<GameObject> build)
		{
			bool was = buildingAssets;
			buildingAssets = true;
			try
			{
				GameObject prefab = build();
				prefab.name = prefabName;
				prefabs[prefabName] = prefab;
				return prefab;
			}
			finally { buildingAssets = was; }
		}

		/// <summary>Empties the scene, the registries and the clock, for a fresh start (tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			prefabs.Clear();
			pendingLevel = null;
			fixedAccumulator = 0f;
			Time.Reset();
			Screen.Reset();
			Physics.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Runs frames until the given span of unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / frameTime - 0.0001f);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs one frame: fixed steps with physics, Update, coroutines, LateUpdate, then destroys and level loads.</summary>
		public static void Step()
		{
			inFrame = true;
			try
			{
				Time.BeginFrame(frameTime);
				RunStarts();
				fixedAccumulator += Time.deltaTime;
				while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.inFixedStep = true;
					Broadcast("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
					Time.inFixedStep = false;
				}
				RunStarts();
				Broadcast("Update");
				RunCoroutines();
				Broadcast("LateUpdate");
				ProcessDestroys();
			}
			finally { inFrame = false; }
			if (pendingLevel != null) LoadPendingLevel();
		}

		internal static void LoadLevel(string levelName)
		{
			pendingLevel = levelName;
			if (!inFrame) LoadPendingLevel();
		}

		static void LoadPendingLevel()
		{
			string levelName = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroy) DestroyNow(go);
			Application.loadedLevelName = levelName;
			Action build;
			if (scenes.TryGetValue(levelName, out build)) build();
			else Debug.LogWarning("Level '" + levelName + "' has no registered scene builder.");
		}

		// ---- scene registry ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset) return;
			behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake", null, false);
			}
			if (mb.enabledFlag && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				CallMessage(mb, "OnEnable", null, false);
			}
		}

		static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				CallMessage(mb, "OnDisable", null, false);
			}
			if (stopCoroutines) foreach (Coroutine c in mb.coroutines.ToArray()) EndCoroutine(c);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.isAsset) return;
			foreach (GameObject g in Subtree(go))
			{
				if (g != go && !g.activeSelfFlag) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (active && g.activeInHierarchy) Activate(mb);
					else if (!active) Deactivate(mb, true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabledFlag) Activate(mb);
			else Deactivate(mb, false);
		}

		static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(root.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || mb.destroyed || !mb.enabledFlag || !mb.gameObject.activeInHierarchy) continue;
					mb.started = true;
					any = true;
					CallMessage(mb, "Start", null, false);
				}
				if (!any) return;
			}
		}

		/// <summary>Calls a message on every live, active and enabled script in the scene.</summary>
		public static void Broadcast(string message) { Broadcast(message, null, false); }
		public static void Broadcast(string message, object value) { Broadcast(message, value, true); }
		static void Broadcast(string message, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.enabledFlag || !mb.gameObject.activeInHierarchy) continue;
				if (!mb.started && (message == "Update" || message == "LateUpdate" || message == "FixedUpdate")) continue;
				CallMessage(mb, message, value, hasValue);
			}
		}

		internal static void SendMessage(GameObject go, string message, object value, bool hasValue)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) CallMessage(mb, message, value, hasValue);
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			byName[name] = found;
			return found;
		}

		/// <summary>Calls a message by name on one script, with or without its parameter, as the engine does.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			return true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void EndCoroutine(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
			coroutines.Remove(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					EndCoroutine(c);
					return;
				}
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { EndCoroutine(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingFor = y;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) c.resumeTime = Time.time + wait.seconds;
				c.resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object y = c.waitingFor;
			if (y is WaitForSeconds) return Time.time >= c.resumeTime - 1e-5f;
			if (y is WWW www) return www.isDone;
			if (y is Coroutine nested) return nested.done;
			// Any other yielded value, null included, resumes in the next frame's coroutine pass
			// after Update. In Unity a WaitForEndOfFrame resumes at the end of the same frame and
			// a WaitForFixedUpdate resumes after a fixed step, but here both simply wait for the
			// next frame.
			return Time.frameCount >= c.resumeFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c)) Advance(c);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			if (!inFrame && delay <= 0f && !(obj is GameObject || obj is Component)) DestroyNow(obj);
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
			{
				if (p.Value > Time.time + 1e-5f) continue;
				pendingDestroys.Remove(p);
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) Deactivate(mb, true);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) CallMessage(mb, "OnDestroy", null, false);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
					g.destroyed = true;
					objects.Remove(g);
				}
				Transform parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
				Physics.Forget(tree);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp is MonoBehaviour mb)
				{
					Deactivate(mb, true);
					if (mb.awoken) CallMessage(mb, "OnDestroy", null, false);
					behaviours.Remove(mb);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component gets a shallow
				// MemberwiseClone, so its list and array fields stay shared with the original.
				// Unity copies the serialized data of such an object, for example a
				// ScriptableObject, into the clone.
				Object copy = (Object)CloneMethod.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = buildingAssets;
			buildingAssets = true;
			GameObject root;
			try { root = CloneTree(source, null, map); }
			finally { buildingAssets = was; }
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			List<GameObject> tree = Subtree(root);
			foreach (GameObject g in tree) { g.isAsset = false; objects.Add(g); }
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb) behaviours.Add(mb);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Activate(mb);
			return (Object)map[original];
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.dontDestroy = false;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null)
			{
				dst.transform.parentTransform = parent.transform;
				parent.transform.children.Add(dst.transform);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = dst;
				if (copy is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst, map);
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (!engine && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null field stays null in the copy. Unity's serializer would give a null serialized
			// array, list or [Serializable] class field an empty instance in the clone.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					object target;
					Delegate piece = part.Target != null && map.TryGetValue(part.Target, out target)
						? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part;
					result = Delegate.Combine(result, piece);
				}
				return result;
			}
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[v] = list;
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly) return v;
			if (type.Namespace != null && type.Namespace.StartsWith("System")) return v;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			// The map keeps one clone for each source object, so two fields that pointed at the
			// same [Serializable] object still share a single copy. Unity serializes such plain
			// objects inline, so each field would get its own copy.
			map[v] = clone;
			// Every instance field of the nested object is copied, including private,
			// [NonSerialized] and delegate fields. Unity carries over only the fields it
			// serializes, and the others keep their defaults in the clone.
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, CopyValue(f.GetValue(v), map));
			return clone;
		}
	}
}
