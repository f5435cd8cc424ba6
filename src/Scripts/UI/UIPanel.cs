/*
 * Drives one panel's show and hide cycle inside a parent HWindowBase. Start finds the window,
 * registers non-Base panels with it by name, applies the configured first state and hands
 * UIAnimation children to a player. Display and Shut push or pop the panel on the window, play any
 * animations and fire the listener, the overridable hooks and the UnityEvents. isPlayAnimation and
 * panelStatus together make a repeated call a no-op while an animation runs or the panel is
 * already in the requested state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class UIPanel : HUIWidget
{
    [HideInInspector]
    public HWindowBase windowParent;
    public PanelType panelType;
    public PanelDisplayType displayType;
    public PanelStatus panelStatus;

    public object data; // Windows Transport Data
    private IUIPanelListener uipanelListener;

    private bool isPlayAnimation;
    private UIAnimationPlayer animationPlayer = new UIAnimationPlayer();

    public OnPanelDisplayEvent onPanelDisplay;
    public OnPanelShutEvent onPanelShut;

    [Serializable]
    public class OnPanelDisplayEvent : UnityEvent { }
    [Serializable]
    public class OnPanelShutEvent : UnityEvent { }

    public override void Start()
    {
        base.Start();
        // GetComponentInParent also checks this object itself; Display and CloseAction call
        // windowParent directly, so an HWindowBase must exist here or on an ancestor.
        var parent = GetComponentInParent<HWindowBase>();
        windowParent = parent;
        OnCreate();
        if (panelType != PanelType.Base)
            parent.AddPanel(this.name, this);
        // InitDisplay runs before InitAnimation, so a DefaultDisplay panel's first Display happens
        // before its UIAnimation children are given to the player.
        InitDisplay();
        InitAnimation();
    }

    public UIAnimationPlayer InitAnimation()
    {        
        animationPlayer.InitAnimations(GetComponentsInChildren<UIAnimation>().ToList());
        return animationPlayer;
    }

    protected virtual void OnCreate()
    {

    }


    /// <summary>
    /// 设置UIPanel监听
    /// </summary>
    public void SetPanelListener(IUIPanelListener listener)
    {
        uipanelListener = listener;
    }

    /// <summary>
    /// 带数据显示
    /// </summary>
    public virtual void Display(object data)
    {
        // The data is stored before Display so that hooks run inside Display can read it; the
        // data-carrying listener call comes after the parameterless one that OnDisplay makes.
        this.data = data;
        Display();
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelDisplay(data);
        }
    }


    void InitDisplay()
    {
        switch (displayType)
        {
            case PanelDisplayType.DefaultDisplay:
                Display();
                break;
            case PanelDisplayType.DefaultShut:
                // DefaultShut hides through CloseAction directly, so OnShut and onPanelShut do not
                // fire for this first hide.
                CloseAction();
                break;
        }
    }

    void Update()
    {

    }

    void CloseAction()
    {
        windowParent.PopPanel(this);
        HideWidget();
        // ShowAction and CloseAction also serve as animation completion callbacks; clearing
        // isPlayAnimation here lets Display and Shut act again.
        isPlayAnimation = false;
        panelStatus = PanelStatus.Close;
    }

    void ShowAction()
    {
        isPlayAnimation = false;
        panelStatus = PanelStatus.Show;
    }

    /// <summary>
    /// PanelHome-刷新用户数据
    /// </summary>
    public virtual void OnRefersh()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelRefersh();
        }
    }

    /// <summary>
    /// 面板显示时执行
    /// </summary>
    protected virtual void OnDisplay()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelDisplay();
        }
    }

    /// <summary>
    /// 普通显示
    /// </summary>
    public void Display()
    {
        // Pushing and showing run on every call, even when the guard below returns early, so a
        // repeated Display still pushes the panel again.
        windowParent.PushPanel(this);
        ShowWidget();

        if (isPlayAnimation || panelStatus == PanelStatus.Show)
            return;
        OnDisplay();

        if (animationPlayer.GetCount() > 0)
        {
            isPlayAnimation = true;
            animationPlayer.PlayUIAnimation(ShowAction, AnimationStatus.Show);
        }
        else
        {
            ShowAction();
        }

        onPanelDisplay.Invoke();
    }

    /// <summary>
    /// 面板隐藏时执行
    /// </summary>
    public virtual void OnShut()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelShut();
        }
    }

    public void Shut()
    {
        if (isPlayAnimation || panelStatus == PanelStatus.Close)
            return;
        if (animationPlayer.GetCount() > 0)
        {
            isPlayAnimation = true;
            animationPlayer.PlayUIAnimation(CloseAction, AnimationStatus.Shut);
        }
        else
        {
            CloseAction();
        }

        // OnShut and onPanelShut fire as soon as the shut animation starts, not when CloseAction
        // completes it.
        OnShut();

        onPanelShut.Invoke();
    }

    public virtual void Escape()
    {
        Shut();
    }
}
