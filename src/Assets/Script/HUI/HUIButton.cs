/*
 * Makes a pointer-driven button that fires its click listeners once per frame while held, and
 * changes its tint and sprite on press and release. Pointer down, or entering with the left button
 * held when triggerType is SlideIn, sets isStay and isPress. Update then calls OnPointerClick each
 * frame until pointer up, exit or OnDisable clears both flags. Up listeners fire from OnPointerUp,
 * and from OnPointerExit only while a press is active. UpdateBG fills backgroundSprite over time
 * from a timer coroutine.
 */
using System;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;  

public class HUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{

	public Image targetSprite;
	public Sprite normalSprite;
	public Sprite lightSprite;
	public Image backgroundSprite;

	public Color normalColor;
	public Color pressColor;

	public TriggerType triggerType;


	public bool isSpriteEffect;  //是否需要根据按下 事件更改背景图片和大小

	public bool isShowTriggerEffect = true; //是否需要动态更改背景颜色
	public bool usable = true;

	//退出部分列
	public bool autoSelectBack = true;//自动选择返回图片
	bool isStay = false;
	bool isPress = false;

	#region 自定义事件列
	public delegate void OnHButtonClick();
	public delegate void OnHButtonDown();
	public delegate void OnHButtonUp();
	/// <summary>
	/// 点击方法
	/// </summary>
	event OnHButtonClick onHButtonClick;
	event OnHButtonDown onHButtonDown;
	event OnHButtonUp onHButtonUp;

	/// <summary>
	/// 点击列表
	/// </summary>
	public void AddOnClickListener(OnHButtonClick onClick)
	{
		// Listeners accumulate with +=, so a delegate added twice is invoked twice for each event.
		onHButtonClick += onClick;
	}
	/// <summary>
	/// 按下列表
	/// </summary>
	public void AddOnDownListener(OnHButtonDown onDown)
	{
		onHButtonDown += onDown;
	}
	/// <summary>
	/// 放起列表
	/// </summary>
	public void AddOnUpListener(OnHButtonUp onUp)
	{
		onHButtonUp += onUp;
	}
	/// <summary>
	/// 清除按键监听事件
	/// </summary>
	public void RemoveClickListener()
	{
		if (onHButtonClick != null)
		{
			// Each delegate in the invocation list is removed in turn, so after the loop the event
			// is null and OnPointerClick no longer invokes click listeners.
			Delegate[] dgs = onHButtonClick.GetInvocationList();

			for (int i = 0; i < dgs.Length; i++)
			{
				onHButtonClick -= (OnHButtonClick)dgs[i];
			}
		}
	}
	void RemoveDownListener()
	{
		Delegate[] dgs = onHButtonDown.GetInvocationList();

		for (int i = 0; i < dgs.Length; i++)
		{
			onHButtonDown -= dgs[i] as OnHButtonDown;
		}
	}
	void RemoveUpListener()
	{
		Delegate[] dgs = onHButtonUp.GetInvocationList();
		for (int i = 0; i < dgs.Length; i++)
		{
			onHButtonUp -= dgs[i] as OnHButtonUp;
		}
	}
	#endregion
	public void OnPointerClick()
	{

		// Update and OnPointerEnter call this only while isPress is true, so on those paths only
		// the click listeners run; up listeners fire here only when an outside caller invokes it
		// with no press active.
		if (!isPress)
		{
			if (onHButtonUp != null)
			{
				onHButtonUp();
			}
		}
		if (onHButtonClick != null)
		{
			onHButtonClick();
		}

	}
	public void OnPointerDown(PointerEventData eventData)
	{

		// Setting isStay makes Update call OnPointerClick every frame until up, exit or disable
		// clears it, so a held button repeats its click once per frame.
		isStay = true;
		isPress = true;
		if (onHButtonDown != null)
		{
			onHButtonDown();
		}
        if (isShowTriggerEffect)
            targetSprite.color = pressColor;

        if (isSpriteEffect)
        {
            targetSprite.sprite = lightSprite;
            // SetNativeSize resizes the RectTransform to the new sprite's pixel size, so normal
            // and light sprites of different sizes also change the button's size.
            targetSprite.SetNativeSize();
        }
    }
	public void OnPointerUp(PointerEventData eventData)
	{
		isStay = false;
		isPress = false;
		
		if (onHButtonUp != null)
		{
			onHButtonUp();
		}

        if (isShowTriggerEffect)
            targetSprite.color = normalColor;

        if (isSpriteEffect)
        {
            targetSprite.sprite = normalSprite;
            targetSprite.SetNativeSize();
        }
    }

    void Start()
	{
		if (autoSelectBack)
		{
			// The Image on this same object replaces whatever targetSprite was assigned, and every
			// color and sprite change below goes to that Image.
			targetSprite = GetComponent<Image>();


		}

	}
	private void Update()
	{

		if (isStay)
		{
			OnPointerClick();
		}
	}


	void OnDisable()
	{
		// Clearing both flags stops Update from resuming repeated clicks when the object is
		// enabled again; only the color is reset, the sprite keeps its last value.
		isStay = false;
		isPress = false;
		targetSprite.color = normalColor;
	}





	#region 监听当鼠标 触碰的方法
	/// <summary>
	/// 当鼠标进入的回调
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		#region 如果点击状态下  则执行进入方法
		// A press starts on enter only while the left mouse button is held and triggerType is
		// SlideIn; one click fires at once, then Update repeats it.
		if (Input.GetMouseButton(0))
		{
			if (triggerType == TriggerType.SlideIn)
			{
				isStay = true;
				isPress = true;
				OnPointerClick();
				if (isShowTriggerEffect)
					targetSprite.color = pressColor;

				if (isSpriteEffect)
				{
					targetSprite.sprite = lightSprite;
					targetSprite.SetNativeSize();
				}

			}

		}
		#endregion
	}
	/// <summary>
	/// 当鼠标退出的回调
	/// </summary>
	public void OnPointerExit(PointerEventData eventData)
	{

		isStay = false;
		// Up listeners fire on exit only if a press was active, so hovering without pressing fires
		// nothing.
		if (isPress && onHButtonUp != null)
		{
			onHButtonUp();
		}
		isPress = false;

        if (isShowTriggerEffect)
            targetSprite.color = normalColor;

        if (isSpriteEffect)
        {
            targetSprite.sprite = normalSprite;
            targetSprite.SetNativeSize();
        }

    }
	#endregion

	/// <summary>
	/// 设置读条时间
	/// </summary>
	public void UpdateBG(float time)
	{
		backgroundSprite.fillAmount=0;
		StartCoroutine(HTimer.InTimingPa(time, t => {
			
			// The fill is the callback's t divided by time, e.g. t of 0.5 with time 2 gives a fill
			// of 0.25.
			backgroundSprite.fillAmount = t/time;
		}));
		


	}

}
