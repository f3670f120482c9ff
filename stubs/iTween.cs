// Stand-in for the iTween library: Hash, FadeTo, ScaleFrom and ScaleTo tween the values they are
// given over engine time, after their delay.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeOutBack }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	static float Number(Hashtable args, string key, float defaultValue)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	static float Ease(Hashtable args, float p)
	{
		object ease = args["easetype"];
		if (ease != null && ease.ToString() == EaseType.easeOutBack.ToString())
		{
			const float s = 1.70158f;
			p -= 1;
			return p * p * ((s + 1) * p + s) + 1;
		}
		return p;
	}

	/// <summary>Runs from the values read when the delay is over to the values target gives.</summary>
	static void Tween(Hashtable args, Func<float[]> read, Func<float[], float[]> target, Action<float[]> write)
	{
		float beginAt = Time.time + Number(args, "delay", 0f);
		float duration = Number(args, "time", 1f);
		float[] from = null, to = null;
		Engine.AddTicker(() =>
		{
			float elapsed = Time.time - beginAt;
			if (elapsed < 0)
				return true;
			if (from == null)
			{
				from = read();
				to = target(from);
			}
			float p = duration <= 0 || elapsed >= duration ? 1f : Ease(args, elapsed / duration);
			float[] now = new float[from.Length];
			for (int i = 0; i < now.Length; i++)
				now[i] = from[i] + (to[i] - from[i]) * p;
			write(now);
			return elapsed < duration;
		});
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Material m = target.renderer.material;
		Tween(args, () => new float[] { m.color.a }, f => new float[] { Number(args, "alpha", f[0]) },
			f => m.color = new Color(m.color.r, m.color.g, m.color.b, f[0]));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Tween(args, () => new float[] { t.localScale.x, t.localScale.y, t.localScale.z },
			f => new float[] { Number(args, "x", f[0]), Number(args, "y", f[1]), Number(args, "z", f[2]) },
			f => t.localScale = new Vector3(f[0], f[1], f[2]));
	}

	/// <summary>Sets the given scale at once and tweens back to the scale the object had.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 original = t.localScale;
		t.localScale = new Vector3(Number(args, "x", original.x), Number(args, "y", original.y), Number(args, "z", original.z));
		Tween(args, () => new float[] { t.localScale.x, t.localScale.y, t.localScale.z },
			f => new float[] { original.x, original.y, original.z },
			f => t.localScale = new Vector3(f[0], f[1], f[2]));
	}
}
