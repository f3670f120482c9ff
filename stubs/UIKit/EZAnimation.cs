// Stand-in for the UI kit's animations (EZAnimation with its easing functions, AnimatePosition,
// AnimateScale, FadeSpriteAlpha): after its delay an animation moves its subject over engine
// time, then calls its end delegate. A new animation of the same kind on the same subject
// replaces the one running.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EZAnimation
{
	public enum ANIM_MODE { To, By, FromTo }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	static readonly Dictionary<string, EZAnimation> running = new Dictionary<string, EZAnimation>();

	object subject;
	string key;
	Func<float[]> read;
	Action<float[]> write;
	Func<float[], float[]> target;
	Interpolator interpolator;
	float duration;
	float beginAt;
	float[] from;
	float[] to;
	CompletionDelegate startDelegate;
	CompletionDelegate endDelegate;
	bool stopped;

	public object GetSubject()
	{
		return subject;
	}

	/// <summary>Starts an animation of kind on subject; target gives the end values from the values
	/// the subject has when the delay is over, unless fixedFrom gives the values to start from.</summary>
	internal static EZAnimation Run(string kind, object subject, Func<float[]> read, Action<float[]> write, float[] fixedFrom,
		Func<float[], float[]> target, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		EZAnimation anim = new EZAnimation();
		anim.subject = subject;
		anim.key = kind + "#" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(subject);
		anim.read = read;
		anim.write = write;
		anim.from = fixedFrom;
		anim.target = target;
		anim.interpolator = interp;
		anim.duration = duration;
		anim.beginAt = Time.time + delay;
		anim.startDelegate = startDel;
		anim.endDelegate = endDel;

		EZAnimation old;
		if (running.TryGetValue(anim.key, out old))
			old.stopped = true;
		running[anim.key] = anim;
		Engine.AddTicker(anim.Tick);
		return anim;
	}

	public void Stop()
	{
		stopped = true;
		if (running.ContainsKey(key) && running[key] == this)
			running.Remove(key);
	}

	bool Tick()
	{
		if (stopped)
			return false;
		float elapsed = Time.time - beginAt;
		if (elapsed < 0)
			return true;
		if (to == null)
		{
			if (from == null)
				from = read();
			to = target(from);
			if (startDelegate != null)
				startDelegate(this);
		}
		if (elapsed >= duration)
		{
			write(to);
			Stop();
			if (endDelegate != null)
				endDelegate(this);
			return false;
		}
		float[] now = new float[from.Length];
		for (int i = 0; i < now.Length; i++)
			now[i] = interpolator(elapsed, from[i], to[i] - from[i], duration);
		write(now);
		return true;
	}

	/* Easing functions: time since the start, start value, change, duration. */
	public static float linear(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}

	public static float quinticIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * t * t * t + b;
	}

	public static float quinticOut(float t, float b, float c, float d)
	{
		t = t / d - 1;
		return c * (t * t * t * t * t + 1) + b;
	}

	public static float cubicInOut(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t + 2) + b;
	}

	public static float expOut(float t, float b, float c, float d)
	{
		return t >= d ? b + c : c * (1 - (float)Math.Pow(2, -10 * t / d)) + b;
	}

	/// <summary>Overshoots and settles on the end value.</summary>
	public static float spring(float t, float b, float c, float d)
	{
		float p = t / d;
		return c * (1 - (float)(Math.Cos(p * Math.PI * 4.5) * Math.Exp(-6 * p))) + b;
	}

	internal static float[] Of(Vector3 v)
	{
		return new float[] { v.x, v.y, v.z };
	}

	internal static Vector3 V(float[] f)
	{
		return new Vector3(f[0], f[1], f[2]);
	}
}

/// <summary>Moves the subject's local position.</summary>
public class AnimatePosition : EZAnimation
{
	public static EZAnimation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Run("position", sub, () => Of(sub.transform.localPosition), f => sub.transform.localPosition = V(f), null,
			from => mode == ANIM_MODE.By ? Of(V(from) + dest) : Of(dest), interp, dur, delay, startDel, endDel);
	}
}

/// <summary>Scales the subject; By multiplies the start scale.</summary>
public class AnimateScale : EZAnimation
{
	public static EZAnimation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Run("scale", sub, () => Of(sub.transform.localScale), f => sub.transform.localScale = V(f), null,
			from => mode == ANIM_MODE.By ? Of(Vector3.Scale(V(from), dest)) : Of(dest), interp, dur, delay, startDel, endDel);
	}

	public static EZAnimation Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Run("scale", sub, () => Of(sub.transform.localScale), f => sub.transform.localScale = V(f), Of(start),
			from => mode == ANIM_MODE.By ? Of(Vector3.Scale(start, dest)) : Of(dest), interp, dur, delay, startDel, endDel);
	}
}

/// <summary>Fades the sprite's colour.</summary>
public class FadeSpriteAlpha : EZAnimation
{
	public static EZAnimation Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Run("fade", sub, () => new float[] { sub.color.r, sub.color.g, sub.color.b, sub.color.a },
			f => sub.SetColor(new Color(f[0], f[1], f[2], f[3])), null,
			from => new float[] { dest.r, dest.g, dest.b, dest.a }, interp, dur, delay, startDel, endDel);
	}
}
