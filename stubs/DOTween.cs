// Stand-in for DOTween: scale tweens played one after another in a sequence, on the engine stand-in's frames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public class Tween
{
	internal Transform target;
	internal Vector3 end;
	internal float duration;
}

public class Sequence
{
	readonly List<Tween> tweens = new List<Tween>();

	internal Sequence()
	{
		Engine.Run(Play());
	}

	public Sequence Append(Tween tween)
	{
		tweens.Add(tween);
		return this;
	}

	// From the next frame, each tween moves localScale from where it is to its end, linearly.
	IEnumerator Play()
	{
		yield return null;
		foreach (Tween t in tweens)
		{
			Vector3 from = t.target.localScale;
			float elapsed = 0;
			while (elapsed < t.duration)
			{
				elapsed += Time.deltaTime;
				float k = elapsed / t.duration;
				t.target.localScale = new Vector3(Mathf.Lerp(from.x, t.end.x, k), Mathf.Lerp(from.y, t.end.y, k), Mathf.Lerp(from.z, t.end.z, k));
				yield return null;
			}
		}
	}
}

public static class DOTween
{
	public static Sequence Sequence() => new Sequence();
}

public static class ShortcutExtensions
{
	public static Tween DOScale(this Transform target, Vector3 endValue, float duration) => new Tween { target = target, end = endValue, duration = duration };
}
