// Stand-in for the Unity engine's player loop (UnityEngine, Unity 4 behaviour): the lifecycle of
// components, messages, coroutines and invokes, Unity's serialization defaults and Instantiate,
// destruction at the end of the frame, level loading and the frame loop itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Invocation { public string method; public float time, rate; }
		internal static readonly object NoValue = new object();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> all = new List<Component>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static int frameCount;
		internal static bool inFrame;
		static List<Component> building;
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static float fixedAccumulator;
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.isAsset) yield return go;
		}
		internal static IEnumerable<Component> SceneComponents()
		{
			foreach (Component c in all.ToArray()) if (!c.destroyed && !c.owner.isAsset) yield return c;
		}

		// ------------------------------------------------------------------ components
		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			all.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			FillDefaults(c, 0);
			Attach(go, c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Wake(c);
			return c;
		}

		// Awake and OnEnable, now if the object is live and active, else when it first is.
		static void Wake(Component c)
		{
			if (building != null) { building.Add(c); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || c.owner.isAsset || !c.owner.activeInHierarchy) return;
			mb.awoken = true;
			Invoke(mb, "Awake", NoValue);
			if (mb.enabled_ && !mb.destroyed && mb.owner.activeInHierarchy) Invoke(mb, "OnEnable", NoValue);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabled_ == value) return;
			b.enabled_ = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && b.owner.activeInHierarchy) Invoke(mb, value ? "OnEnable" : "OnDisable", NoValue);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf_ == value) return;
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			go.activeSelf_ = value;
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (before[i] == g.activeInHierarchy || g.isAsset) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (value)
					{
						if (!mb.awoken) { if (building == null) Wake(mb); }
						else if (mb.enabled_) Invoke(mb, "OnEnable", NoValue);
					}
					else
					{
						foreach (Coroutine co in mb.coroutines) co.done = true;
						if (mb.awoken && mb.enabled_) Invoke(mb, "OnDisable", NoValue);
					}
				}
			}
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Subtree(t.gameObject, list);
		}

		internal static void MarkAsset(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree) g.isAsset = true;
		}

		// ------------------------------------------------------------------ serialization
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsGenericType;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// A new component's (or value's) null strings, arrays, lists and [Serializable] values are filled.
		static void FillDefaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, string.Empty);
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					FillDefaults(v, depth + 1);
					f.SetValue(target, v);
				}
			}
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (t.IsArray)
			{
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), map, depth), i);
				return dst;
			}
			if (IsList(t))
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) dst.Add(CopyValue(o, t.GetGenericArguments()[0], map, depth));
				return dst;
			}
			if (IsSerializableClass(v.GetType()) && depth < 7)
			{
				object dst = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, dst, map, depth + 1);
				return dst;
			}
			return v;
		}

		static bool IsCopied(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)) return true;
			if (t.IsArray) return IsCopied(t.GetElementType());
			return IsList(t) && IsCopied(t.GetGenericArguments()[0]);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				if (IsCopied(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		// ------------------------------------------------------------------ instantiate
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, null, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				if (p.Key is Behaviour) ((Behaviour)p.Value).enabled_ = ((Behaviour)p.Key).enabled_;
				Wake(p.Value);
			}
			return original is GameObject ? (Object)clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		// ------------------------------------------------------------------ messages
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1) continue;
					bool hidden = false;
					foreach (MethodInfo seen in list)
						if (seen.GetParameters().Length == m.GetParameters().Length) hidden = true;
					if (!hidden) list.Add(m);
				}
			}
			return methodCache[key] = list.ToArray();
		}

		static MethodInfo Pick(MethodInfo[] methods, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { none = m; continue; }
				if (value == NoValue) continue;
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
			}
			return none;
		}

		// Calls a method by name, as messages do; exceptions are logged.
		internal static object Invoke(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Pick(Methods(target.GetType(), name), value);
			return m == null ? null : Call(target, m, value);
		}

		static object Call(MonoBehaviour target, MethodInfo m, object value)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value == NoValue ? null : value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// A message whose method is a coroutine starts it, as Unity does.
		internal static void Message(MonoBehaviour target, MethodInfo m, object value)
		{
			IEnumerator routine = Call(target, m, value) as IEnumerator;
			if (routine != null && !target.destroyed) target.StartCoroutine(routine);
		}

		internal static void Message(MonoBehaviour target, string name)
		{
			MethodInfo m = Pick(Methods(target.GetType(), name), NoValue);
			if (m != null) Message(target, m, NoValue);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			if (!go.activeInHierarchy || go.isAsset) return;
			List<GameObject> targets = new List<GameObject>();
			if (broadcast) Subtree(go, targets); else targets.Add(go);
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = Pick(Methods(mb.GetType(), name), value);
					if (m == null) continue;
					received = true;
					Message(mb, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("Message " + name + " reached no method on " + go.name);
		}

		// ------------------------------------------------------------------ destruction
		internal static void QueueDestroy(Object obj, float t)
		{
			if (!(obj is GameObject) && !(obj is Component)) { obj.destroyed = true; return; }
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				// A Transform is only marked destroyed here; Unity refuses to destroy a Transform,
				// logs an error and leaves it in place.
				if (c == null || c is Transform) { obj.destroyed = true; return; }
				Retire(c, c.owner.activeInHierarchy);
				c.owner.components.Remove(c);
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree)
			{
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray()) Retire(c, active);
			}
			foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
			if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
		}

		static void Retire(Component c, bool active)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (active && mb.enabled_) Invoke(mb, "OnDisable", NoValue);
				Invoke(mb, "OnDestroy", NoValue);
			}
			c.destroyed = true;
			all.Remove(c);
		}

		// ------------------------------------------------------------------ levels
		internal static void LoadLevel(string name)
		{
			if (inFrame) { pendingLevel = name; return; }
			Action build;
			if (!levels.TryGetValue(name, out build))
			{
				Debug.LogError("No level named " + name + " to load");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset && go.transform.parent_ == null && !go.dontDestroyOnLoad) DestroyNow(go);
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = name;
			Build(build);
		}

		// Runs a builder; Awake and OnEnable of what it made come after, as when a scene loads.
		internal static void Build(Action build)
		{
			List<Component> outer = building;
			List<Component> made = building = new List<Component>();
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { building = outer; }
			foreach (Component c in made) Wake(c);
		}

		// ------------------------------------------------------------------ frame loop
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in all.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.awoken && !mb.owner.isAsset && mb.owner.activeInHierarchy) list.Add(mb);
			}
			return list;
		}

		static void Pass(string method)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.enabled_ && !mb.destroyed && mb.owner.activeInHierarchy) Message(mb, method);
		}

		internal static void Frame(float dt)
		{
			inFrame = true;
			frameCount++;
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Live())
			{
				if (mb.started || !mb.enabled_) continue;
				mb.started = true;
				Message(mb, "Start");
			}
			fixedAccumulator += Time.deltaTime;
			int steps = 0;
			float frameDelta = Time.deltaTime;
			// Catch-up stops after 20 fixed steps in one frame, and the leftover time is kept for
			// later frames; Unity instead caps the frame's time by Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime && steps++ < 20)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Pass("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Pass("Update");
			foreach (MonoBehaviour mb in Live())
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && c.Ready()) c.Step();
				mb.coroutines.RemoveAll(c => c.done);
				foreach (Invocation inv in mb.invokes.ToArray())
				{
					if (Time.time < inv.time || mb.destroyed) continue;
					if (inv.rate > 0) inv.time += inv.rate; else mb.invokes.Remove(inv);
					Message(mb, inv.method);
				}
			}
			foreach (Component c in all.ToArray())
			{
				AudioSource source = c as AudioSource;
				// A source keeps advancing here while it is disabled or its object is inactive;
				// Unity stops playback in either case.
				if (source != null && !source.destroyed && !source.owner.isAsset) source.Advance(Time.unscaledDeltaTime);
				Animator a = c as Animator;
				if (a == null || a.destroyed || !a.enabled || a.owner.isAsset || !a.owner.activeInHierarchy) continue;
				a.Advance(Time.deltaTime);
				foreach (Component other in a.owner.components.ToArray())
					if (other is MonoBehaviour && ((MonoBehaviour)other).awoken && Methods(other.GetType(), "OnAnimatorMove").Length > 0)
						Message((MonoBehaviour)other, "OnAnimatorMove");
			}
			Pass("LateUpdate");
			GUI.boxes.Clear();
			// OnGUI runs once a frame here; Unity calls it once per GUI event, so at least for
			// layout and for repaint.
			Pass("OnGUI");
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].Value > Time.time) continue;
				Object o = destroyQueue[i].Key;
				destroyQueue.RemoveAt(i--);
				DestroyNow(o);
			}
			Input.EndFrame();
			inFrame = false;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; }
			foreach (Component c in all) c.destroyed = true;
			objects.Clear();
			all.Clear();
			levels.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			fixedAccumulator = 0;
			frameCount = 0;
		}
	}
}
