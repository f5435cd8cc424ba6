using UnityEngine;
using System;

/// <summary>
/// Tweens a RectTransform's position, scale or CanvasGroup alpha when a window shows or shuts.
/// Child buttons are disabled while it runs.
/// </summary>
public class UIAnimation : MonoBehaviour
{
	/** 编辑参数 */
	public enum AnimatonMode { Nothing,Move, Scale, Alpha }
    public AnimatonMode animationMode;

	public RectTransform targetRect;
	/// <summary>
	/// Once and StartPlay animate only on Show, EndPlay only on Shut, PingPong on both.
	/// </summary>
	public enum PlayMode { Once,PingPong, StartPlay, EndPlay }
	public PlayMode playMode = PlayMode.Once;

	public bool isCurve = false;
	public float time = 0;//持续时间
	public float delayTime = 0;//延时
	[Range(0,1)]
	public float targetAplha = 0;//0代表完全透明

	public AnimationCurve curve;

	/** UI运动 */
	public Vector3 startPos = new Vector3();
	/// <summary>
	/// startPos and startSize are the shown state, endPos and endSize the hidden state. Show goes
	/// from end to start, Shut from start to end.
	/// </summary>
	public Vector3 endPos = new Vector3();
	/** UI缩放 */
	public Vector2 startSize = new Vector2();
	public Vector2 endSize = new Vector2();//屏幕上显示的尺寸

	/** 运行变量 */
	public Action<float,float> onPlayEvent;
	/// <summary>
	/// Both are replaced on every Play. With isEditor no coroutine drives them, so the caller must
	/// invoke them for anything to move or for the action to run.
	/// </summary>
	public Action onPlayEnd;

	// Use this for initialization
	void Start()
	{
		//初始UI位置
		switch (animationMode)
		{
			case AnimatonMode.Nothing:
				break;
			case AnimatonMode.Move:
				// Begins in the shown state.
				targetRect.anchoredPosition = startPos;
				break;
			case AnimatonMode.Scale:
				break;
			case AnimatonMode.Alpha:
				break;
			default:
				break;
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	//模式一:UI运动 模式二:UI缩放 模式三️:UI透明度
	//modeOne 模式0 :UI出现 模式 1:UI消失
	//播放动画
	public void Play(Action action,int mode,bool isEditor=false)
	{
		// Without a target nothing happens, and the action is never called.
		if (targetRect == null)
		{
			return;
		}
		switch (animationMode)
		{
			case AnimatonMode.Nothing:
				ExecuteAction(action);
				break;
			case AnimatonMode.Move:
				Move(action, mode, isEditor);
				break;
			case AnimatonMode.Scale:
				Scale(action, mode, isEditor);
				break;
			case AnimatonMode.Alpha:
				Alpha(action, mode, isEditor);
				break;
			default:
				break;
		}
	}

	//停止动画
	public void Stop()
	{
		if (targetRect == null)
		{
			return;
		}
		// This stops every coroutine on this component, and the pending action is never called.
		StopAllCoroutines();
		RecovUIEvent();
		// Resets to the shown state: startPos, startSize or alpha 1.
		switch (animationMode)
		{
			case AnimatonMode.Nothing:
				break;
			case AnimatonMode.Move:
				targetRect.anchoredPosition3D = startPos;
				break;
			case AnimatonMode.Scale:
				targetRect.localScale = startSize;
				break;
			case AnimatonMode.Alpha:
				{
					CanvasGroup cg = targetRect.GetComponent<CanvasGroup>();
					if (cg != null)
					{
						cg.alpha = 1;
					}
				}
				break;
			default:
				break;
		}
	}

	//回到动画时间重新运动
	public void Resume(int mode)
	{
		if (targetRect == null)
		{
			return;
		}
		// Jumps to the first frame of that mode's tween. Show starts at endPos, endSize or
		// targetAplha, and Shut starts at startPos, startSize or alpha 1.
		switch (animationMode)
		{
			case AnimatonMode.Nothing:
				break;
			case AnimatonMode.Move:
				if (mode == AnimationStatus.Show)
				{
					targetRect.anchoredPosition3D = endPos;
				}
				else if (mode == AnimationStatus.Shut)
				{
					targetRect.anchoredPosition3D = startPos;
				}
				break;
			case AnimatonMode.Scale:
				if (mode == AnimationStatus.Show)
				{
					targetRect.localScale = endSize;
				}
				else if (mode == AnimationStatus.Shut)
				{
					targetRect.localScale = startSize;
				}
				break;
			case AnimatonMode.Alpha:
				{
					CanvasGroup cg = targetRect.GetComponent<CanvasGroup>();
					if (cg != null)
					{
						cg.alpha = mode == AnimationStatus.Show ? targetAplha : 1;
					}
				}
				break;
			default:
				break;
		}
	}
	//执行action
	private void ExecuteAction(Action action) 
	{
		if (action!=null)
		{
			action();
		}
		// Buttons come back only after the action has run.
		RecovUIEvent();
	}

	//执行时间过程
	private void ExecuteCoroutine(int mode)
	{
		//已运动时间
		float delta = Time.time;

		//优先回到小状态，再运行延时
		if (delayTime > 0)
		{
			// Holds the starting pose during the delay.
			Resume(mode);
		}

		//延时
		StartCoroutine(HTimer.Timing(delayTime,()=>
		{
			//更新进度
			StartCoroutine(HTimer.InTimingPa(time, (float t) =>
			{
				if (onPlayEvent != null)
				{
					// delta is Time.time when the coroutine was set up, not the elapsed time.
					onPlayEvent(t, delta);
				}
			}, () =>
			{
				if (onPlayEnd != null)
				{
					onPlayEnd();
				}
			}));
		}));
	}

    //模式一:UI运动
    private void Move(Action action, int mode, bool isEditor=false)
	{
		// Buttons stay disabled until ExecuteAction or Stop runs.
		ClearUIEvent();
		if (mode == AnimationStatus.Show)//出现
		{
			//结束播放
			if (playMode == PlayMode.EndPlay)
			{
				// EndPlay does not animate Show. It snaps to the shown state and calls the action
				// at once.
				targetRect.anchoredPosition3D = startPos;
				ExecuteAction(action);
				return;
			}

			targetRect.anchoredPosition3D = endPos;
			onPlayEvent = delegate(float t, float delta)
			{
				if (!isCurve)
				{
					// The lerp runs in 2D, so z of startPos and endPos is ignored and the z of
					// anchoredPosition3D is 0 during the tween. time must be non-zero, since this
					// divides by it.
					targetRect.anchoredPosition3D = Vector2.Lerp(endPos, startPos, t / time);
				}
				else
				{
					targetRect.anchoredPosition3D = Vector2.Lerp(endPos, startPos, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				targetRect.anchoredPosition3D = startPos;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				// Skipping the coroutine also skips delayTime.
				ExecuteCoroutine(mode);
			}
		}
		else if (mode == AnimationStatus.Shut)//消失
		{
			// Once and StartPlay do not animate Shut. The position is left as it is.
			if (playMode == PlayMode.Once)
			{
				ExecuteAction(action);
				return;
			}
			else if (playMode == PlayMode.StartPlay)  //用做生成时动画
			{
				ExecuteAction(action);
				return;
			}

			targetRect.anchoredPosition3D = startPos;
			onPlayEvent = delegate (float t, float delta)
			{
				if (!isCurve)
				{
					targetRect.anchoredPosition3D = Vector2.Lerp(startPos, endPos, t / time);
				}
				else
				{
					targetRect.anchoredPosition3D = Vector2.Lerp(startPos, endPos, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				targetRect.anchoredPosition3D = endPos;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				ExecuteCoroutine(mode);
			}
		}
	}
	//模式二:UI缩放
	private void Scale(Action action, int mode, bool isEditor=false)
	{
		ClearUIEvent();
		if (mode == AnimationStatus.Show)//出现
		{
			if (playMode == PlayMode.EndPlay)
			{
				targetRect.localScale = startSize;
				ExecuteAction(action);
				return;
			}

			targetRect.localScale = endSize;
			onPlayEvent = delegate (float t, float delta)
			{
				if (!isCurve)
				{
					targetRect.localScale = Vector2.Lerp(endSize, startSize, t / time);
				}
				else
				{
					targetRect.localScale = Vector2.Lerp(endSize, startSize, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				targetRect.localScale = startSize;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				ExecuteCoroutine(mode);
			}
		}
		else if (mode == AnimationStatus.Shut)//消失
		{
			if (playMode == PlayMode.Once)
			{
				ExecuteAction(action);
				return;
			}
			else if (playMode == PlayMode.StartPlay)  //用做生成时动画
			{
				ExecuteAction(action);
				return;
			}

			onPlayEvent = delegate (float t, float delta)
			{
				if (!isCurve)
				{
					targetRect.localScale = Vector2.Lerp(startSize, endSize, t / time);
				}
				else
				{
					targetRect.localScale = Vector2.Lerp(startSize, endSize, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				targetRect.localScale = endSize;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				ExecuteCoroutine(mode);
			}
		}
	}
	//模式三:UI透明度
	private void Alpha(Action action, int mode, bool isEditor=false)
	{
		ClearUIEvent();
		CanvasGroup canvasGroup = targetRect.GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			// Adds a CanvasGroup so alpha can be tweened. Stop and Resume do nothing to alpha when
			// none exists.
			canvasGroup = targetRect.gameObject.AddComponent<CanvasGroup>();
		}
		if (mode == AnimationStatus.Show)//出现
		{
			if (playMode == PlayMode.EndPlay)
			{
				canvasGroup.alpha = 1;
				ExecuteAction(action);
				return;
			}

			onPlayEvent = delegate (float t, float delta)
			{
				if (!isCurve)
				{
					canvasGroup.alpha = Mathf.Lerp(targetAplha, 1, t / time);
				}
				else
				{
					canvasGroup.alpha = Mathf.Lerp(targetAplha, 1, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				canvasGroup.alpha = 1;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				ExecuteCoroutine(mode);
			}
		}
		else if (mode == AnimationStatus.Shut)//消失
		{
			if (playMode == PlayMode.Once || playMode == PlayMode.StartPlay)
			{
				// Jumps straight to fully transparent, not to targetAplha.
				canvasGroup.alpha = 0;
				ExecuteAction(action);
				return;
			}

			onPlayEvent = delegate (float t, float delta)
			{
				if (!isCurve)
				{
					canvasGroup.alpha = Mathf.Lerp(1, targetAplha, t / time);
				}
				else
				{
					canvasGroup.alpha = Mathf.Lerp(1, targetAplha, curve.Evaluate(t / time));
				}
			};
			onPlayEnd = delegate ()
			{
				canvasGroup.alpha = targetAplha;
				ExecuteAction(action);
			};
			//编辑器中不调用ExecuteCoroutine
			if (!isEditor)
			{
				ExecuteCoroutine(mode);
			}
		}
	}

	void ClearUIEvent() 
	{
		// Includes buttons on the target itself, but only active ones.
		UnityEngine.UI.Button[] buttons = targetRect.GetComponentsInChildren<UnityEngine.UI.Button>();
		foreach (UnityEngine.UI.Button item in buttons)
		{
			item.enabled = false;
		}
	}
	void RecovUIEvent()
	{
		UnityEngine.UI.Button[] buttons = targetRect.GetComponentsInChildren<UnityEngine.UI.Button>();
		// Enables every active child button, including any that were disabled before the
		// animation.
		foreach (UnityEngine.UI.Button item in buttons)
		{
			item.enabled = true;
		}
	}
}
