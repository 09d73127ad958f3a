// Stand-in for the Unity engine's built-in components (UnityEngine, Unity 4 API): rigidbodies that
// fall, are pushed by a constant force and rest on the static colliders, sphere and box colliders
// with plain physics queries and trigger events, renderers, materials, textures, cameras, audio
// sources, particle emitters and a plain animator that plays the controller set on it. Nothing is
// drawn or played; the state is kept for the scripts to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

	public class Rigidbody : Component
	{
		// A body's motion is not part of its asset: an instance starts at rest.
		[NonSerialized] public Vector3 velocity, angularVelocity;
		public Vector3 centerOfMass;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		/// <summary>
		/// An empty body here; Unity wakes a sleeping body, but bodies in this stub never sleep
		/// because each physics step moves them.
		/// </summary>
		public void WakeUp() { }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here, while Unity gathers forces and applies them in its next
		/// physics step; Force and Acceleration are scaled by the fixed step to give one step's
		/// worth.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		/// <summary>
		/// Torque changes angular velocity by torque over mass times the fixed step, always as
		/// ForceMode.Force, ignoring the inertia tensor that Unity uses.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += Change(torque, ForceMode.Force); }
		/// <summary>
		/// upwardsModifier is ignored here, unlike Unity, which uses it to lift the direction of
		/// the push.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			Vector3 dir = transform.position - position;
			float falloff = radius > 0 ? Mathf.Clamp01(1f - dir.magnitude / radius) : 1f;
			AddForce(dir.normalized * force * falloff, mode);
		}
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.VelocityChange: return f;
				case ForceMode.Impulse: return f / mass;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f * Time.fixedDeltaTime / mass;
			}
		}
		/// <summary>
		/// No drag or angular drag is applied here, unlike Unity, which slows bodies by them each
		/// step.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			ConstantForce push = GetComponent<ConstantForce>();
			if (push != null && push.enabled) velocity += transform.rotation * push.relativeForce / mass * dt;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-5f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	// Pushes its body each physics step, along the body's own axes.
	public class ConstantForce : Behaviour
	{
		public Vector3 relativeForce;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal virtual bool IsSphere { get { return false; } }
		public Bounds bounds { get { return new Bounds(WorldCenter, HalfSize * 2f); } }
		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = WorldCenter, h = HalfSize;
			if (IsSphere)
			{
				Vector3 d = p - c;
				return d.magnitude <= h.x ? p : c + d.normalized * h.x;
			}
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override bool IsSphere { get { return true; } }
		internal override Vector3 HalfSize
		{
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Vector3(r, r, r); }
		}
	}

	// Boxes are axis-aligned: their rotation is ignored.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override Vector3 HalfSize
		{
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>
	/// Only the other collider is set here; Unity's Collision also carries contacts, relative
	/// velocity and the other rigidbody.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<long> ignored = new HashSet<long>();
		static readonly HashSet<long> touching = new HashSet<long>();

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		static List<Collider> Colliders(int mask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.SceneComponents())
			{
				Collider col = c as Collider;
				if (col != null && col.enabled && col.gameObject.activeInHierarchy && (mask & (1 << col.gameObject.layer)) != 0) list.Add(col);
			}
			return list;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if ((c.ClosestPoint(position) - position).magnitude <= radius) hits.Add(c);
			return hits.ToArray();
		}

		// Entry distance of a ray into a sphere or an expanded box; colliders holding the origin are missed.
		static bool Cast(Collider c, Vector3 o, Vector3 d, float r, out float t)
		{
			t = 0;
			Vector3 center = c.WorldCenter, h = c.HalfSize;
			if (c.IsSphere)
			{
				float R = h.x + r;
				Vector3 oc = o - center;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - R * R;
				if (cc <= 0) return false;
				float disc = b * b - cc;
				if (disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				return t >= 0;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - h[i] - r, hi = center[i] + h[i] + r;
				if (o[i] < lo || o[i] > hi) inside = false;
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
			}
			if (inside || tmin > tmax || tmin < 0) return false;
			t = tmin;
			return true;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			direction = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				float t;
				if (!Cast(c, origin, direction, radius, out t) || t > maxDistance) continue;
				Vector3 at = origin + direction * t;
				RaycastHit hit = new RaycastHit();
				hit.collider = c;
				hit.distance = t;
				hit.point = c.ClosestPoint(at);
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
		{
			return SphereCast(origin, radius, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = SphereCastAll(origin, radius, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// Moving bodies are only set back out of colliders that have no rigidbody; two overlapping
		/// moving bodies are never pushed apart, as Unity would push them.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Component c in Engine.SceneComponents())
			{
				Rigidbody rb = c as Rigidbody;
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);
			}
			List<Collider> cols = Colliders(-1);
			foreach (Collider body in cols)
			{
				Rigidbody rb = body.attachedRigidbody;
				if (body.isTrigger || rb == null || rb.isKinematic) continue;
				foreach (Collider ground in cols)
					if (!ground.isTrigger && ground.attachedRigidbody == null && !ignored.Contains(Key(body, ground))) Rest(rb, body, ground, dt);
			}
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.attachedRigidbody == b.attachedRigidbody || ignored.Contains(Key(a, b))) continue;
					if (!Overlap(a, b)) continue;
					now.Add(Key(a, b));
					pairs.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in pairs)
			{
				// Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay
				// while they touch and OnCollisionExit when they part.
				bool trigger = p.Key.isTrigger || p.Value.isTrigger, entered = !touching.Contains(Key(p.Key, p.Value));
				if (trigger) Notify(p.Key, p.Value, entered ? "OnTriggerEnter" : "OnTriggerStay");
				else if (entered) Notify(p.Key, p.Value, "OnCollisionEnter");
			}
			foreach (Collider a in cols)
				foreach (Collider b in cols)
					if (a.GetInstanceID() < b.GetInstanceID() && touching.Contains(Key(a, b)) && !now.Contains(Key(a, b)) && (a.isTrigger || b.isTrigger))
						Notify(a, b, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		// A body that sinks into a static collider is set back on its surface: its velocity into it is
		// zeroed and its sliding slows by friction (as much as gravity's pull).
		static void Rest(Rigidbody rb, Collider body, Collider ground, float dt)
		{
			Vector3 c = body.WorldCenter, p = ground.ClosestPoint(c), n = Vector3.zero;
			float depth;
			if (body.IsSphere && p != c)
			{
				n = (c - p).normalized;
				depth = body.HalfSize.x - (c - p).magnitude;
			}
			else
			{
				Vector3 d = c - ground.WorldCenter, h = body.HalfSize + ground.HalfSize;
				int axis = 0;
				for (int i = 1; i < 3; i++) if (h[i] - Mathf.Abs(d[i]) < h[axis] - Mathf.Abs(d[axis])) axis = i;
				n[axis] = d[axis] < 0 ? -1f : 1f;
				depth = h[axis] - Mathf.Abs(d[axis]);
			}
			if (depth < 0) return;
			rb.transform.position += n * depth;
			float into = Vector3.Dot(rb.velocity, n);
			if (into < 0) rb.velocity -= n * into;
			Vector3 slide = rb.velocity - n * Vector3.Dot(rb.velocity, n);
			rb.velocity -= Vector3.ClampMagnitude(slide, gravity.magnitude * dt);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere) return (b.ClosestPoint(a.WorldCenter) - a.WorldCenter).magnitude <= a.HalfSize.x;
			if (b.IsSphere) return (a.ClosestPoint(b.WorldCenter) - b.WorldCenter).magnitude <= b.HalfSize.x;
			Vector3 d = a.WorldCenter - b.WorldCenter, h = a.HalfSize + b.HalfSize;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y && Mathf.Abs(d.z) <= h.z;
		}

		static void Notify(Collider a, Collider b, string message)
		{
			if (message == "OnCollisionEnter")
			{
				a.gameObject.SendMessage(message, new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage(message, new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
				return;
			}
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { ignored.Clear(); touching.Clear(); }
	}

	public class Texture : Object
	{
		public int width = 8, height = 8;
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// format and mipmap are ignored here, unlike Unity, where they set the pixel format and
		/// whether a mip chain is made.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// A PNG's size is read from the file; anything else gives Unity's 8x8 "?" texture.
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			if (bytes.Length > 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
				return true;
			}
			width = height = 8;
			return false;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool instanced;
		// Reading material makes this renderer's own copy, as Unity does.
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool playOnAwake = true, isPlaying;
		public void Play() { isPlaying = clip != null; time = 0; }
		// The clip's playing position runs in real time, at its pitch, until the clip ends.
		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt * pitch;
			if (time >= clip.length) { isPlaying = false; time = 0; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		internal string fullName;
		internal string stateTag;
		public int nameHash;
		public float normalizedTime;
		public float length;
		public bool IsName(string name) { return name == fullName || (fullName != null && fullName.EndsWith("." + name)); }
		public bool IsTag(string tag) { return stateTag == tag; }
	}

	// Stand-in only, not Unity API: what an animator controller asset holds, as the host builds it.
	// States have a full name, a tag, a length, looping or not, and curves that give float parameters
	// their value over the state's normalized time; transitions go from a state, or from any other
	// state, when their condition on the parameters holds and, if they have one, after their exit time.
	public class RuntimeAnimatorController : Object
	{
		public sealed class State
		{
			public string fullName, tag;
			public float length;
			public bool loop;
			public readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
		}

		sealed class Transition
		{
			public State from, to;
			public float exitTime;
			public Func<Animator, bool> when;
		}

		internal State defaultState;
		readonly List<Transition> transitions = new List<Transition>();
		internal readonly List<string> curveParameters = new List<string>();

		public State AddState(string fullName, string tag, float length, bool loop)
		{
			State state = new State { fullName = fullName, tag = tag, length = length, loop = loop };
			if (defaultState == null) defaultState = state;
			return state;
		}

		public void AddCurve(State state, string parameter, AnimationCurve curve)
		{
			state.curves[parameter] = curve;
			if (!curveParameters.Contains(parameter)) curveParameters.Add(parameter);
		}

		// from null: from any state but the target. exitTime below 0: at any time.
		public void AddTransition(State from, State to, float exitTime, Func<Animator, bool> when)
		{
			transitions.Add(new Transition { from = from, to = to, exitTime = exitTime, when = when });
		}

		// Transitions from any state come first, then the current state's, each in the order added.
		internal State Next(Animator animator, State current, float normalizedTime)
		{
			foreach (bool fromAny in new[] { true, false })
				foreach (Transition t in transitions)
				{
					if (fromAny ? t.from != null || t.to == current : t.from != current) continue;
					if (normalizedTime >= t.exitTime && (t.when == null || t.when(animator))) return t.to;
				}
			return null;
		}
	}

	// Plays the controller set on it: it starts in the default state and each frame takes the first
	// transition that holds, entering its state at normalized time 0, or advances; parameters are kept,
	// and the current state's curves write their float parameters.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		AnimatorStateInfo state;
		RuntimeAnimatorController.State current;
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>
		/// Never written by this stub, so it keeps whatever value it was last set to; Unity fills
		/// it each frame with the root motion of the playing animation.
		/// </summary>
		public Vector3 deltaPosition;

		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name) h = (h ^ ch) * 16777619;
				return h == 0 ? 1 : h;
			}
		}

		void Enter(RuntimeAnimatorController.State next)
		{
			current = next;
			state = new AnimatorStateInfo { fullName = next.fullName, stateTag = next.tag, nameHash = StringToHash(next.fullName), length = next.length };
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }
		/// <summary>
		/// Always an empty state here, because a transition switches state within one frame with no
		/// cross-fade; Unity returns the target state while a transition is playing.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public void ForceStateNormalizedTime(float normalizedTime) { state.normalizedTime = normalizedTime; }

		internal void Advance(float dt)
		{
			RuntimeAnimatorController controller = runtimeAnimatorController;
			if (controller == null) return;
			RuntimeAnimatorController.State next = current == null ? controller.defaultState : controller.Next(this, current, state.normalizedTime);
			if (next != null) Enter(next);
			else state.normalizedTime += dt / state.length;
			float t = current.loop ? state.normalizedTime % 1f : state.normalizedTime;
			foreach (string parameter in controller.curveParameters)
			{
				AnimationCurve curve;
				SetFloat(parameter, current.curves.TryGetValue(parameter, out curve) ? curve.Evaluate(t) : 0f);
			}
		}

		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public float GetFloat(string name) { return Get<float>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
	}
}
