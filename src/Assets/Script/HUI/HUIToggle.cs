/*
 * Extends the UI Toggle so clicks and selections go to a single callback each, and value changes
 * either play a UIAnimation or show and hide the checkmark graphic's children. Start records those
 * children and subscribes OnValueChange. The animation runs only when the new value differs from
 * the last animated one. Otherwise the child objects are switched directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class HUIToggle : Toggle {
    /// <summary>
    /// 点击触发事件
    /// </summary>
    Action<HUIToggle> onToggleClick;
    /// <summary>
    /// 选择触发 投影事件
    /// </summary>
    Action<HUIToggle> onToggleSelect;
    /// <summary>
    /// 保持存储到的 图片选中的物体
    /// </summary>
    List<GameObject> checkMarkChilds;
    UIAnimation uiAnimation;
    //0表示未选中 1表示选中
    int currentValueStatus = -1;
    protected override void Start()
    {
        base.Start();
        onValueChanged.AddListener(OnValueChange);
        uiAnimation = this.GetComponent<UIAnimation>();
        //获得 checkmark 子物体的游戏物体记录表
        checkMarkChilds = new List<GameObject>();
        // Only direct children present at Start are recorded; children added later are never shown
        // or hidden by DisplayMarkChilds or HideMarkChilds.
        for (int i = 0; i < graphic.transform.childCount; i++)
        {
            checkMarkChilds.Add(graphic.transform.GetChild(i).gameObject);
        }
        // A toggle that starts on plays Shut at once, the same animation OnValueChange plays when
        // the value turns on.
        if (isOn && uiAnimation != null)
            uiAnimation.Play(null, AnimationStatus.Shut);
    }
    #region 监听事件
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (onToggleClick != null)
        {
            onToggleClick(this);
        }
    }
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        if (onToggleSelect != null)
        {
            onToggleSelect(this);
        }
    }
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }
    #endregion

    #region 自定义Toggle 监听事件
    //设置Toggle点击时间
    public void SetClickEvent(Action<HUIToggle> onSelect)
    {
        // Assignment replaces any earlier callback, so each toggle holds at most one click handler
        // and one select handler.
        onToggleClick = onSelect;
    }
    //设置Toggle 选择监听事件
    public void SetSelectEvent(Action<HUIToggle> onSelect)
    {
        onToggleSelect = onSelect;
    }
    #endregion

    #region 通知判断
    //自定义 toggle 通知
    void OnValueChange(bool value)
    {
        int currentStatus = value ? 1 : 0;
        // currentValueStatus starts at -1, so the first change always animates; a repeated value,
        // or a toggle with no UIAnimation, falls to the else branch. E.g. true twice: the first
        // plays Shut and stores 1, the second finds 1 equal to 1 and calls DisplayMarkChilds.
        if (uiAnimation != null && currentStatus != currentValueStatus)
        {
            if (value == true)
            {
                currentValueStatus = 1;
                uiAnimation.Play(null, AnimationStatus.Shut);
            }
            else
            {
                currentValueStatus = 0;
                uiAnimation.Play(null, AnimationStatus.Show);
            }

        }
        else
        {
            if (value == true)
                //显示选中标记
                DisplayMarkChilds();
            else
                HideMarkChilds();
        }
    }
    //隐藏图片的子物体
    void HideMarkChilds()
    {
        // The list is null until Start has run.
        if (checkMarkChilds == null)
            return;
        for (int i = 0; i < checkMarkChilds.Count; i++)
        {
            // Any child sharing the graphic's own name is skipped.
            if (checkMarkChilds[i].name != graphic.name)
                //关闭 check子物体
                checkMarkChilds[i].SetActive(false);
        }
    }
    //设置图片的子物体可视化
    void DisplayMarkChilds()
    {
        if (checkMarkChilds == null)
            return;
        for (int i = 0; i < checkMarkChilds.Count; i++)
        {
            if (checkMarkChilds[i].name != graphic.name)
                //开启 check子物体
                checkMarkChilds[i].SetActive(true);
        }
    } 
    #endregion
}
