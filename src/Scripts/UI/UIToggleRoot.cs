/*
 * Groups the child HUIToggle components as check boxes, a multi-select set or a radio set, and
 * reports selection changes through one Action<int>. Init rebuilds the toggle list from the
 * children on Start and on each enable. InitToggleGroup then sets the starting selection for the
 * type and hooks the click and select events. OnToggleClickEvent keeps the count between minSelect
 * and maxSelect after a click; SelectToggle and SetToggleIndex change the selection from code, and
 * only SelectToggle notifies the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class UIToggleRoot : MonoBehaviour
{
    public ToggleType toggleType;

    public List<HUIToggle> m_Toggles;
    public int minSelect;
    public int maxSelect;
    Action<int> onToggleSelect;

    private ToggleGroup group;

    /// <summary>
    /// -1 means nothing is recorded yet; GetSelectIndex never returns -1, so the first click always
    /// passes the guard in OnToggleClickEvent.
    /// </summary>
    int lastSelectIndex = -1;

    void Start()
    {
        Init();
        InitToggleGroup();
    }

    private void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        m_Toggles = GetComponentsInChildren<HUIToggle>().ToList();
        lastSelectIndex = -1;
    }

    void InitToggleGroup()
    {
        group = GetComponent<ToggleGroup>();

        switch (toggleType)
        {
            case ToggleType.CheckBox:
                break;
            case ToggleType.Multiterm:
                // Turns on the first minSelect toggles, which requires minSelect to be no larger
                // than the number of child toggles.
                for (int i = 0; i < minSelect; i++)
                {
                    m_Toggles[i].isOn = true;
                }
                break;
            case ToggleType.Radio:
                for (int i = 0; i < m_Toggles.Count; i++)
                {
                    m_Toggles[i].group = group;
                }
                // A radio set always starts with a toggle on: the first one, unless a child was
                // already on.
                if (m_Toggles.Count > 0 && GetSelectCount() <= 0)
                    m_Toggles[0].isOn = true;
                break;
        }

        for (int i = 0; i < m_Toggles.Count; i++)
        {
            m_Toggles[i].SetClickEvent(OnToggleClickEvent);
            m_Toggles[i].SetSelectEvent(OnToggleSelectEvent);
        }
    }

    void Update()
    {

    }

    public void AddToggleItem(HUIToggle toggle)
    {
        m_Toggles.Add(toggle);
        toggle.group = group;
        // Added toggles get only the click event, not the select event. They join the group
        // whatever toggleType is, so turning the new one on switches the others in that group off.
        InitToggleRect(toggle);        
        toggle.isOn = true;
    }

    void InitToggleRect(HUIToggle toggle)
    {
        RectTransform toggleRect = toggle.GetComponent<RectTransform>();
        toggleRect.SetParent(transform);
        toggleRect.localPosition = Vector3.zero;
        toggleRect.localScale = Vector3.one;
        toggle.SetClickEvent(OnToggleClickEvent);
    }

    public int GetSelectIndex()
    {
        // Yields the highest selected index; with nothing selected it yields 0, the same as when
        // only the first toggle is on.
        int index = 0;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
                index = i;
        }

        return index;
    }

    public int GetSelectCount()
    {
        int count = 0;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
                count++;
        }
        return count;
    }

    public int[] GetSelectIndexs()
    {
        List<int> tempList = new List<int>();
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
            {
                tempList.Add(i);
            }
        }
        return tempList.ToArray();
    }

    /// <summary>
    /// 选择项
    /// </summary>
    public void SelectToggle(int index)
    {
        if (index >= 0 && index < m_Toggles.Count)
        {
            m_Toggles[index].isOn = true;
            lastSelectIndex = index;
            if (onToggleSelect != null)
            {
                onToggleSelect(index);
            }
        }
    }

    /// <summary>
    /// 设置当前选中项
    /// </summary>
    /// <param name="index"></param>
    public void SetToggleIndex(int index)
    {
        if (index >= 0 && index < m_Toggles.Count)
        {
            m_Toggles[index].isOn = true;
            lastSelectIndex = index;
        }
    }

    /// <summary>
    /// 点击子项事件，如点击已选择的，则取消
    /// </summary>
    /// <param name="toggle"></param>
    public void OnToggleClickEvent(HUIToggle toggle)
    {
        // Goes on only when the highest selected index has changed or the count is outside
        // minSelect..maxSelect. Example with minSelect 1: toggle 2 is the only one on and is
        // clicked off; GetSelectIndex now gives 0, not 2, so the callback receives 0 and the check
        // below turns toggle 2 back on.
        if (lastSelectIndex != GetSelectIndex() || GetSelectCount() < minSelect || GetSelectCount() > maxSelect)
        {
            lastSelectIndex = GetSelectIndex();
        }
        else
        {
            return;
        }

        if (onToggleSelect != null)
        {
            onToggleSelect(lastSelectIndex);
        }

        // Bounds are enforced after the callback, so the callback can see a selection that is then
        // reverted.
        if (GetSelectCount() < minSelect)
        {
            // 至少要选择1个
            toggle.isOn = true;
        }

        if (GetSelectCount() > maxSelect)
        {
            toggle.isOn = false;
        }
    }

    /// <summary>
    /// Toggle选择时的事件
    /// </summary>
    /// <param name="toggle"></param>
    public void OnToggleSelectEvent(HUIToggle toggle)
    {
    }

    /// <summary>
    /// 选择项变更的事件
    /// </summary>
    /// <param name="onSelect"></param>
    public void SetToggleSelect(Action<int> onSelect)
    {
        onToggleSelect = onSelect;
    }

    public int GetFreeToggleIndex()
    {
        int index = -1;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            // Ends with the last interactable toggle, or -1 when none is interactable.
            if (m_Toggles[i].interactable)
                index = i;
        }

        return index;
    }

    public void SelectToggles(int[] indexs)
    {
        if (toggleType == ToggleType.Multiterm)
        {
            for (int i = 0; i < indexs.Length; i++)
            {
                // Only Multiterm accepts a batch. Indexes at or past the count are skipped here
                // and negative ones by SelectToggle's range check; each accepted index fires
                // onToggleSelect.
                if (indexs[i] < m_Toggles.Count)
                    SelectToggle(indexs[i]);
            }
        }
    }
}
