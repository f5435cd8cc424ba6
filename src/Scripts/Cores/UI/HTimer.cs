/*
 * Coroutine factories to run with StartCoroutine: timed loops, condition loops, a delay and a
 * next-frame call.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 计时协程 由StartCoroutine启动
/// </summary>
public class HTimer
{
	//time时间内每帧传入已过时间 结束后执行onEnd
	public static IEnumerator InTimingPa(float time, Action<float> onUpdate, Action onEnd = null)
	{
		float t = 0;
		while (t < time)
		{
			// Yields before the first update, so onUpdate starts on the next frame; a time of 0 or
			// less runs onEnd without yielding.
			yield return null;
			// Clamped so the last call gets exactly time: time 0.05 with deltaTime 0.02 passes
			// 0.02, 0.04, 0.05.
			t = Mathf.Min(t + Time.deltaTime, time);
			onUpdate(t);
		}
		if (onEnd != null)
		{
			onEnd();
		}
	}

	//time时间内每帧执行onUpdate 结束后执行onEnd
	public static IEnumerator InTiming(float time, Action onUpdate, Action onEnd)
	{
		return InTimingPa(time, t => onUpdate(), onEnd);
	}

	//whileTrue为真时每帧执行onUpdate 之后执行onEnd
	public static IEnumerator InTiming(Action onUpdate, Func<bool> whileTrue, Action onEnd)
	{
		// Checked before each update, so a condition false at the start calls only onEnd, which
		// must be non-null here.
		while (whileTrue())
		{
			onUpdate();
			yield return null;
		}
		onEnd();
	}

	//延时执行
	public static IEnumerator Timing(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	//下一帧执行
	public static IEnumerator FrameNext(Action action)
	{
		yield return null;
		action();
	}
}
