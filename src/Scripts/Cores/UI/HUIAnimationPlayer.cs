/*
 * Plays a set of UIAnimation objects together and passes the callback only to the one with the
 * longest full length, where PingPong counts as twice its time; the others get null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimationPlayer
{
	/** 播放的动画 */
	private List<UIAnimation> animations = new List<UIAnimation>();

	/** 构造函数 */
	public UIAnimationPlayer()
	{

	}

	//初始化动画
	public void InitAnimations(List<UIAnimation> anims)
	{
		animations = anims;
	}

	//播放出现动画
	public void PlayUIAnimation(Action action,int mode)
	{
		// An empty list makes this index 0, which fails below, so InitAnimations must supply at
		// least one animation.
		int maxEndIndex = GetMaxTimeAnimationIndex();//最长时间的动画索引
		for (int i = 0; i < animations.Count; i++)
		{
			if (i != maxEndIndex)
			{
				animations[i].Play(null,mode);
			}
		}
		animations[maxEndIndex].Play(action, mode);
	}

	//获得动画数量
	public int GetCount() 
	{
		return animations.Count;
	}
	


	//获取播放时间最长动画的索引
	private int GetMaxTimeAnimationIndex() 
	{
		int maxIndex = 0;
		for (int i = 1; i < animations.Count; i++)
		{
			// The strict comparison keeps the first of equal lengths; for example, PingPong with
			// time 0.3 (0.6) beats a non-PingPong one with 0.5.
			if (GetFullTimeLength(i) > GetFullTimeLength(maxIndex))
			{
				maxIndex = i;
			}
		}
		return maxIndex;
	}
	//获取动画播放时长
	private float GetFullTimeLength(int index)
	{
		float delta = 0;

		if (animations[index].playMode == UIAnimation.PlayMode.PingPong)
		{
			delta = animations[index].time * 2;
		}
		else 
		{
			delta = animations[index].time;
		}

		return delta;
	}
}
