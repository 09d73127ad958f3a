// Stand-in for the Unity engine's built-in components (UnityEngine, Unity 4 API): rigidbodies,
// sphere and box colliders with plain physics queries and trigger events, renderers, materials,
// textures, cameras, audio sources, particle emitters and a plain animator. Nothing is drawn or
// played; the state is kept for the scripts to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public void WakeUp() { }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { angularVelocity += Change(torque, ForceMode.Force); }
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
		internal void Step(float dt)
		{
			if (isKinematic) return;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-5f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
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

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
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

		internal static void Step(float dt)
		{
			foreach (Component c in Engine.SceneComponents())
			{
				Rigidbody rb = c as Rigidbody;
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);
			}
			List<Collider> cols = Colliders(-1);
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

	// No controller: the current state is the one last played, with its tag; parameters are kept.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		AnimatorStateInfo state;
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

		public void Play(string stateName) { Play(stateName, string.Empty); }
		public void Play(string stateName, string tag)
		{
			state = new AnimatorStateInfo { fullName = stateName, stateTag = tag, nameHash = StringToHash(stateName), length = 1f };
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public void ForceStateNormalizedTime(float normalizedTime) { state.normalizedTime = normalizedTime; }
		internal void Advance(float dt) { if (state.length > 0) state.normalizedTime += dt / state.length; }

		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public float GetFloat(string name) { return Get<float>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
	}
}
