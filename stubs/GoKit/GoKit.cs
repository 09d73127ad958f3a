// Working replacement for the GoKit tween library (the members the scripts call): Go.to and Go.from
// on transforms (position, local position, rotation, local rotation, scale, shake) and on float and
// int properties by reflection, with ease types, delays, iterations, update types, play, restart,
// complete, destroy and completion handlers. A hidden Go object advances the tweens each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only linear, sine, quad and cubic eases exist here, while GoKit's ease type also has others such
/// as elastic and bounce.
/// </summary>
public enum GoEaseType { Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut }
public enum GoUpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
public enum GoTweenState { Running, Paused, Complete, Destroyed }
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoShakeType { Position = 1, Scale = 2, Rotation = 4, PositionRotation = 5, PositionScale = 3, ScaleRotation = 6 }

public class GoTweenConfig
{
	internal abstract class Property
	{
		public bool isRelative;
		public abstract void Prepare(object target, bool isFrom);
		public abstract void Apply(object target, float t);
	}

	sealed class VectorProperty : Property
	{
		public string kind;
		public Vector3 value, start, end;
		Vector3 Read(Transform t)
		{
			switch (kind)
			{
				case "position": return t.position;
				case "localPosition": return t.localPosition;
				case "rotation": return t.eulerAngles;
				case "localRotation": return t.localEulerAngles;
				default: return t.localScale;
			}
		}
		void Write(Transform t, Vector3 v)
		{
			switch (kind)
			{
				case "position": t.position = v; break;
				case "localPosition": t.localPosition = v; break;
				case "rotation": t.eulerAngles = v; break;
				case "localRotation": t.localEulerAngles = v; break;
				default: t.localScale = v; break;
			}
		}
		public override void Prepare(object target, bool isFrom)
		{
			Vector3 current = Read((Transform)target);
			Vector3 other = isRelative ? current + value : value;
			start = isFrom ? other : current;
			end = isFrom ? current : other;
			if (kind == "rotation" || kind == "localRotation")
				end = start + new Vector3(Mathf.DeltaAngle(start.x, end.x), Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z));
		}
		public override void Apply(object target, float t) { Write((Transform)target, start + (end - start) * t); }
	}

	sealed class ShakeProperty : Property
	{
		public Vector3 magnitude;
		public GoShakeType type;
		public int frameMod = 1;
		public bool useLocal;
		Vector3 pos, scale, euler;
		int frames;
		public override void Prepare(object target, bool isFrom)
		{
			Transform t = (Transform)target;
			pos = useLocal ? t.localPosition : t.position; scale = t.localScale; euler = t.localEulerAngles;
		}
		public override void Apply(object target, float t)
		{
			Transform tr = (Transform)target;
			if (t < 1f && frames++ % Mathf.Max(1, frameMod) != 0) return;
			Vector3 offset = t >= 1f ? Vector3.zero : Vector3.Scale(UnityEngine.Random.insideUnitSphere, magnitude) * (1f - t);
			if (((int)type & 1) != 0) { if (useLocal) tr.localPosition = pos + offset; else tr.position = pos + offset; }
			if (((int)type & 2) != 0) tr.localScale = scale + offset;
			if (((int)type & 4) != 0) tr.localEulerAngles = euler + offset;
		}
	}

	sealed class MemberProperty : Property
	{
		public string member;
		public double value, start, end;
		public bool isInt;
		object Read(object target)
		{
			PropertyInfo p = target.GetType().GetProperty(member);
			return p != null ? p.GetValue(target, null) : target.GetType().GetField(member).GetValue(target);
		}
		public override void Prepare(object target, bool isFrom)
		{
			double current = Convert.ToDouble(Read(target));
			double other = isRelative ? current + value : value;
			start = isFrom ? other : current;
			end = isFrom ? current : other;
		}
		public override void Apply(object target, float t)
		{
			double v = start + (end - start) * t;
			object boxed = isInt ? (object)(int)Math.Round(v) : (object)(float)v;
			PropertyInfo p = target.GetType().GetProperty(member);
			if (p != null) p.SetValue(target, boxed, null); else target.GetType().GetField(member).SetValue(target, boxed);
		}
	}

	internal readonly List<Property> properties = new List<Property>();
	internal float delay;
	internal int iterations = 1;
	internal GoLoopType loopType;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal GoUpdateType updateType;

	GoTweenConfig Vector(string kind, Vector3 v, bool isRelative) { properties.Add(new VectorProperty { kind = kind, value = v, isRelative = isRelative }); return this; }
	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Vector("position", endValue, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Vector("localPosition", endValue, isRelative); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return Vector("rotation", endValue, isRelative); }
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return Vector("localRotation", endValue, isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Vector("scale", endValue, isRelative); }
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
	{
		properties.Add(new ShakeProperty { magnitude = shakeMagnitude, type = shakeType, frameMod = frameMod, useLocal = useLocalProperties });
		return this;
	}
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		properties.Add(new MemberProperty { member = propertyName, value = endValue, isRelative = isRelative });
		return this;
	}
	public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
	{
		properties.Add(new MemberProperty { member = propertyName, value = endValue, isRelative = isRelative, isInt = true });
		return this;
	}
	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setIterations(int count, GoLoopType type) { iterations = count; loopType = type; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType type) { updateType = type; return this; }
}

public abstract class AbstractGoTween
{
	public GoTweenState state { get; protected set; }
	public bool autoRemoveOnComplete = true;
	protected Action<AbstractGoTween> onComplete;
	public void setOnCompleteHandler(Action<AbstractGoTween> handler) { onComplete = handler; }
	public abstract void play();
	public abstract void restart(bool skipDelay = true);
	public abstract void complete();
	public abstract void destroy();
}

public class GoTween : AbstractGoTween
{
	internal readonly object target;
	internal readonly GoTweenConfig config;
	readonly float duration;
	readonly bool isFrom;
	float elapsed;
	bool prepared, completing;

	internal GoTween(object target, float duration, GoTweenConfig config, bool isFrom)
	{
		this.target = target; this.duration = duration; this.config = config; this.isFrom = isFrom;
		state = GoTweenState.Running;
		if (isFrom) Prepare();
	}

	void Prepare()
	{
		prepared = true;
		foreach (GoTweenConfig.Property p in config.properties) p.Prepare(target, isFrom);
		if (isFrom) Sample(0f);
	}

	internal GoUpdateType updateType { get { return config.updateType; } }
	internal bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case GoEaseType.SineInOut: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case GoEaseType.QuadIn: return t * t;
			case GoEaseType.QuadOut: return t * (2f - t);
			case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case GoEaseType.CubicIn: return t * t * t;
			case GoEaseType.CubicOut: { float u = t - 1f; return u * u * u + 1f; }
			case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			default: return t;
		}
	}

	void Sample(float cycleTime)
	{
		float t = duration > 0f ? Mathf.Clamp01(cycleTime / duration) : 1f;
		foreach (GoTweenConfig.Property p in config.properties) p.Apply(target, Ease(config.easeType, t));
	}

	float TotalTime { get { return config.iterations < 0 ? float.PositiveInfinity : duration * config.iterations; } }

	internal void Advance(float dt)
	{
		if (state != GoTweenState.Running) return;
		if (completing) { End(); return; }
		elapsed += dt;
		float active = elapsed - config.delay;
		if (active < 0f) return;
		if (!prepared) Prepare();
		if (active >= TotalTime) { Finish(); return; }
		int cycle = duration > 0f ? (int)(active / duration) : 0;
		float cycleTime = active - cycle * duration;
		bool reverse = config.loopType == GoLoopType.PingPong && cycle % 2 == 1;
		Sample(reverse ? duration - cycleTime : cycleTime);
	}

	void SampleEnd()
	{
		int cycles = Mathf.Max(1, config.iterations);
		Sample(config.loopType == GoLoopType.PingPong && cycles % 2 == 0 ? 0f : duration);
	}

	void Finish()
	{
		SampleEnd();
		End();
	}

	void End()
	{
		completing = false;
		state = GoTweenState.Complete;
		if (onComplete != null) onComplete(this);
		if (autoRemoveOnComplete) { state = GoTweenState.Destroyed; Go.Remove(this); }
	}

	public override void play() { if (state != GoTweenState.Destroyed) { state = GoTweenState.Running; Go.Add(this); } }
	public override void restart(bool skipDelay = true)
	{
		if (state == GoTweenState.Destroyed) return;
		if (prepared) Sample(0f);
		completing = false;
		elapsed = skipDelay ? config.delay : 0f;
		state = GoTweenState.Running;
		Go.Add(this);
	}
	// The end values are set at once; the tween ends (state, handler, removal) on its next update.
	public override void complete()
	{
		if (state == GoTweenState.Destroyed) return;
		if (!prepared) Prepare();
		SampleEnd();
		completing = true;
		play();
	}
	public override void destroy() { state = GoTweenState.Destroyed; Go.Remove(this); }
}

public class Go : MonoBehaviour
{
	static Go instance;
	static readonly List<GoTween> tweens = new List<GoTween>();

	static Go Instance
	{
		get
		{
			if (instance == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("GoKit");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Go>();
			}
			return instance;
		}
	}

	internal static void Add(GoTween tween) { if (Instance != null && !tweens.Contains(tween)) tweens.Add(tween); }
	internal static void Remove(GoTween tween) { tweens.Remove(tween); }

	public static GoTween to(object target, float duration, GoTweenConfig config) { return Start(new GoTween(target, duration, config, false)); }
	public static GoTween from(object target, float duration, GoTweenConfig config) { return Start(new GoTween(target, duration, config, true)); }
	static GoTween Start(GoTween tween) { Add(tween); return tween; }

	void Tick(bool fixedStep, bool late)
	{
		foreach (GoTween t in tweens.ToArray())
		{
			if (t.TargetGone) { t.destroy(); continue; }
			GoUpdateType u = t.updateType;
			if (fixedStep) { if (u == GoUpdateType.FixedUpdate) t.Advance(Time.deltaTime); }
			else if (late) { if (u == GoUpdateType.LateUpdate) t.Advance(Time.deltaTime); }
			else if (u == GoUpdateType.Update) t.Advance(Time.deltaTime);
			else if (u == GoUpdateType.TimeScaleIndependentUpdate) t.Advance(Time.unscaledDeltaTime);
		}
	}
	void Update() { Tick(false, false); }
	void LateUpdate() { Tick(false, true); }
	void FixedUpdate() { Tick(true, false); }
}
