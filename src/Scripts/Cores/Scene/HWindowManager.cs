/*
 * Keeps a per-scene registry of UI windows and a stack of which ones are shown, always keyed by
 * the active scene's name at call time. Windows are registered by name into that scene's
 * HWindowData. PushWindow and PopWindow then reorder its stack according to each window's
 * displayType, calling Finish, Display and SetDepth on the windows. Windows hidden by a SingleBack
 * push are parked on a second stack and shown again when that SingleBack window is popped.
 * RegistWindow is the only method that creates a scene's entry, so in a new scene it must run
 * before any other call except ClearAllWindow(string).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class HWindowManager
{
    /// <summary>
    /// Created on the first read of Instance, with no locking.
    /// </summary>
    private static HWindowManager instance = null;

    public static HWindowManager Instance
    {
        get 
        {
            if (instance == null)
            {
                instance = new HWindowManager();
            }
            return instance; 
        }
    }
    /// <summary>
    /// Maps a scene name to that scene's windows. Entries are added by RegistWindow and never
    /// removed, only emptied by ClearAllWindow.
    /// </summary>
    private Dictionary<string, HWindowData> DataMap = new Dictionary<string, HWindowData>();

    /// <summary>
    /// Destroys the GameObject of each registered window in the active scene, skipping entries that
    /// compare equal to null, then empties all three containers. Destroy only schedules removal and
    /// does not touch the dictionary, so the key enumeration is not disturbed. Unlike the overload
    /// below, this one throws if the scene has no entry.
    /// </summary>
    public void ClearAllWindow()
    {
        foreach (string key in DataMap[SceneManager.GetActiveScene().name].windowMap.Keys)
        {
            if (DataMap[SceneManager.GetActiveScene().name].windowMap[key] != null)
            {
                GameObject.Destroy(DataMap[SceneManager.GetActiveScene().name].windowMap[key].gameObject);
            }
        }
        DataMap[SceneManager.GetActiveScene().name].windowMap.Clear();
        DataMap[SceneManager.GetActiveScene().name].windowStack.Clear();
        DataMap[SceneManager.GetActiveScene().name].windowDisStack.Clear();
    }

    /// <summary>
    /// Calls DoRefresh on every registered window of the active scene whose windowStatus is
    /// Display, whether or not it is on the stack.
    /// </summary>
    public void RefirshActiveWindow() {
        foreach (string key in DataMap[SceneManager.GetActiveScene().name].windowMap.Keys)
        {
            if (DataMap[SceneManager.GetActiveScene().name].windowMap[key].windowStatus == WindowStatus.Display)
            {
                DataMap[SceneManager.GetActiveScene().name].windowMap[key].DoRefresh();
            }
        }
    }
    /// <summary>
    /// Same as ClearAllWindow() but for a named scene, and returns quietly when that scene never
    /// registered a window.
    /// </summary>
    public void ClearAllWindow(string scene)
    {
        if (!DataMap.ContainsKey(scene))
        {
            return;
        }
        foreach (string key in DataMap[scene].windowMap.Keys)
        {
            if (DataMap[scene].windowMap[key] != null)
            {
                GameObject.Destroy(DataMap[scene].windowMap[key].gameObject);
            }
        }
        DataMap[scene].windowMap.Clear();
        DataMap[scene].windowStack.Clear();
        DataMap[scene].windowDisStack.Clear();
    }
    public void ClearNullData()
    {
        
    }

    /// <summary>
    /// Snapshots the active scene's state into new containers holding the same window references.
    /// Later pushes and pops don't change the snapshot, but changes to the windows themselves show
    /// in both.
    /// </summary>
    public HWindowData CloneData()
    {
        Dictionary<string, HWindowBase> map = new Dictionary<string, HWindowBase>();
        foreach (string key in DataMap[SceneManager.GetActiveScene().name].windowMap.Keys)
        {
            map.Add(key, DataMap[SceneManager.GetActiveScene().name].windowMap[key]);
        }
        Stack<HWindowBase> stackClone = new Stack<HWindowBase>();
        HWindowBase[] items = DataMap[SceneManager.GetActiveScene().name].windowStack.ToArray();
        // ToArray lists a stack from top to bottom, so pushing from the last element back restores
        // the order. For example, pushes A, B, C give [C, B, A], and pushing A, B, C again leaves
        // C on top.
        for (int i = items.Length - 1; i >= 0; i--)
        {
            stackClone.Push(items[i]);
        }
        Stack<HWindowBase> stackClone2 = new Stack<HWindowBase>();
        HWindowBase[] items2 = DataMap[SceneManager.GetActiveScene().name].windowDisStack.ToArray();
        for (int i = items2.Length - 1; i >= 0; i--)
        {
            stackClone2.Push(items2[i]);
        }
        HWindowData data = new HWindowData(stackClone, stackClone2, map);
        return data;
    }

    /// <summary>
    /// Restores a CloneData snapshot into the active scene. The current containers are cleared
    /// before being replaced, so passing data that shares them, such as the scene's own
    /// HWindowData, would leave them empty; a CloneData result has its own containers. The data's
    /// containers are then used directly, not copied.
    /// </summary>
    public void InitWindowData(HWindowData data)
    {
        // 重构栈列表 
        DataMap[SceneManager.GetActiveScene().name].windowMap.Clear();
        DataMap[SceneManager.GetActiveScene().name].windowStack.Clear();
        DataMap[SceneManager.GetActiveScene().name].windowDisStack.Clear();
        DataMap[SceneManager.GetActiveScene().name].windowMap = data.windowMap;
        DataMap[SceneManager.GetActiveScene().name].windowDisStack = data.windowDisStack;
        DataMap[SceneManager.GetActiveScene().name].windowStack = data.windowStack;
    }

    /// <summary>
    /// Adds the window under name, creating the active scene's entry if needed. An existing name is
    /// replaced by the new window, so the result is always true. The old window is only dropped
    /// from the map, not from either stack.
    /// </summary>
    public bool RegistWindow(string name,HWindowBase window)
    {
        if (!DataMap.ContainsKey(SceneManager.GetActiveScene().name))
        {
            DataMap.Add(SceneManager.GetActiveScene().name, new HWindowData());
        }
        bool ret = false;
        if (!DataMap[SceneManager.GetActiveScene().name].windowMap.ContainsKey(name))
        {
            DataMap[SceneManager.GetActiveScene().name].windowMap.Add(name, window);
            ret = true;
        }
        else
        {
            DataMap[SceneManager.GetActiveScene().name].windowMap.Remove(name);
            DataMap[SceneManager.GetActiveScene().name].windowMap.Add(name, window);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Removes the name from the map only; the window stays on the stacks if it was pushed. Returns
    /// false when the name isn't registered.
    /// </summary>
    public bool RemoveWindow(string name)
    {
        bool ret = false;
        if (DataMap[SceneManager.GetActiveScene().name].windowMap.ContainsKey(name))
        {
            DataMap[SceneManager.GetActiveScene().name].windowMap.Remove(name);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Returns null and logs an error when the name isn't registered; HasWindow tests without the
    /// log.
    /// </summary>
    public HWindowBase GetWindow(string name)
    {
        HWindowBase ret = null;
        if (DataMap[SceneManager.GetActiveScene().name].windowMap.ContainsKey(name))
        {
            ret = DataMap[SceneManager.GetActiveScene().name].windowMap[name];
        }
        else
        {
			Debug.LogError("don't contain the window " + name);
        }
        return ret;
    }
    /// <summary>
    /// Looks up by the type's simple class name, so it only finds windows registered under exactly
    /// that name. A missing one gives null through the cast when T is a reference type.
    /// </summary>
    public T GetWindow<T>()
    {
        return (T)(object)GetWindow(typeof(T).Name);
    }
    // 添加方法，判断是否含有这个Winodw
    public bool HasWindow(string name) 
    {
        return DataMap[SceneManager.GetActiveScene().name].windowMap.ContainsKey(name);
    }

    /// <summary>
    /// Puts a window on the active scene's stack according to its displayType, doing nothing if it
    /// is already there. Default and DefaultTop stack it on top of what is shown. Single and
    /// SingleTop go through SinglePushMode. SingleBack also empties the stack but keeps the hidden
    /// windows for PopWindow to bring back.
    /// </summary>
    public void PushWindow(HWindowBase window)
    {
        if (DataMap[SceneManager.GetActiveScene().name].windowStack.Contains(window)){
			return;
		}
        switch (window.displayType)
        {
            case DisplayMode.Default:
                if (!DataMap[SceneManager.GetActiveScene().name].windowStack.Contains(window))
                {
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Push(window);
                }
                break;
            case DisplayMode.DefaultTop:
                if (!DataMap[SceneManager.GetActiveScene().name].windowStack.Contains(window))
                {
					DataMap[SceneManager.GetActiveScene().name].windowStack.Push(window);
                }
                break;
            case DisplayMode.Single:
                SinglePushMode(window);
                break;
            case DisplayMode.SingleTop:
                SinglePushMode(window);
                break;
            case DisplayMode.SingleBack:
                while (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0)
                {
                    HWindowBase win = DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                    // Only non-Base windows that are currently displayed are finished and kept;
                    // Base windows and ones not in Display are popped and dropped. The top is
                    // popped first, so windowDisStack ends with the bottom-most kept window on its
                    // top: stack A, B, C with C on top gives windowDisStack top A.
                    if (win.displayType != DisplayMode.Base && win.windowStatus == WindowStatus.Display)
                    {
                        Debug.Log("huishou" + win.name);
                        win.Finish();
						DataMap[SceneManager.GetActiveScene().name].windowDisStack.Push(win);
                    }
                }
                DataMap[SceneManager.GetActiveScene().name].windowStack.Push(window);
                break;
            default:
                break;
        }
        //修改depth值
        window.SetDepth(DataMap[SceneManager.GetActiveScene().name].windowStack.Count);
    }

    /// <summary>
    /// Empties the stack and pushes window alone. Every popped window except Base ones gets Finish;
    /// Base windows are popped without Finish, so they leave the stack too.
    /// </summary>
    private void SinglePushMode(HWindowBase window) {
        while (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0)
        {
            HWindowBase win = DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
            if (win.displayType != DisplayMode.Base)
            {
                win.Finish();
            }
        }
		DataMap[SceneManager.GetActiveScene().name].windowStack.Push(window);
    }

    public int GetActiveWindowCount() 
    {
        // Counts only the stack, not windows hidden by a SingleBack push; GetExistWindowCount adds
        // those.
        return DataMap[SceneManager.GetActiveScene().name].windowStack.Count;
    }
    public int GetExistWindowCount()
    {
        return DataMap[SceneManager.GetActiveScene().name].windowStack.Count + DataMap[SceneManager.GetActiveScene().name].windowDisStack.Count;
    }
    /// <summary>
    /// Returns the top window, or null when the stack is empty.
    /// </summary>
    public HWindowBase PeekWindow()
    {
        HWindowBase win = null;
        Debug.Log(DataMap[SceneManager.GetActiveScene().name].windowStack.Count);
        if (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0)
        {
            win = DataMap[SceneManager.GetActiveScene().name].windowStack.Peek();
        }
        return win;
    }

    /// <summary>
    /// Takes window off the active scene's stack, doing nothing if it isn't on it. How the windows
    /// above it are handled depends on its displayType: Default and Single keep them in order,
    /// SingleTop and DefaultTop finish them, and SingleBack keeps them and then redisplays the
    /// windows its push hid. In no case does window itself get Finish here.
    /// </summary>
    public void PopWindow(HWindowBase window)
    {
        Stack<HWindowBase> tempStack = new  Stack<HWindowBase>();
        Queue < HWindowBase > tempQueue = new Queue<HWindowBase>();
        if (!DataMap[SceneManager.GetActiveScene().name].windowStack.Contains(window))
        {
            return;
        }
        switch (window.displayType)
        {
            case DisplayMode.Default:
                // The Contains check above means this loop reaches window before the stack runs
                // out.
                while (DataMap[SceneManager.GetActiveScene().name].windowStack.Peek() != window)
                {
                    tempStack.Push(DataMap[SceneManager.GetActiveScene().name].windowStack.Pop());
                }
                DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                // Windows above are pushed back in their former order, each taking the new count
                // as depth, so each moves down by one. For example, A1, B2, C3 with B popped
                // leaves A1, C2.
                while (tempStack.Count > 0)
                {
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Push(tempStack.Pop());
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Peek().SetDepth(DataMap[SceneManager.GetActiveScene().name].windowStack.Count);
                }
                tempStack.Clear();
                break;
            // Same reordering as Default, but depths are left as they were.
            case DisplayMode.Single:
                while (DataMap[SceneManager.GetActiveScene().name].windowStack.Peek() != window)
                {
                    tempStack.Push(DataMap[SceneManager.GetActiveScene().name].windowStack.Pop());
                }
                DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                while (tempStack.Count > 0)
                {
					DataMap[SceneManager.GetActiveScene().name].windowStack.Push(tempStack.Pop());
                }
                tempStack.Clear();
                break;
            // Windows above are finished top first and dropped.
            case DisplayMode.SingleTop:
			    while (DataMap[SceneManager.GetActiveScene().name].windowStack.Peek() != window)
                {
					DataMap[SceneManager.GetActiveScene().name].windowStack.Pop().Finish();
                }
                DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                break;
            // Like SingleTop, but the windows above are collected first and finished afterwards,
            // still top first because the queue keeps pop order.
            case DisplayMode.DefaultTop:
                while (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0 && DataMap[SceneManager.GetActiveScene().name].windowStack.Peek() != window)
                {
                    tempQueue.Enqueue(DataMap[SceneManager.GetActiveScene().name].windowStack.Pop());
                }
                while (tempQueue.Count > 0 ) 
                {
                    tempQueue.Dequeue().Finish();
                }
                if (DataMap[SceneManager.GetActiveScene().name].windowStack.Contains(window)){
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                }
                break;
            case DisplayMode.SingleBack:
                
                while (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0 && DataMap[SceneManager.GetActiveScene().name].windowStack.Peek() != window)
                {
                    tempStack.Push(DataMap[SceneManager.GetActiveScene().name].windowStack.Pop());
                }
                if (DataMap[SceneManager.GetActiveScene().name].windowStack.Count > 0)
                {
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Pop();
                }
                while (tempStack.Count > 0)
                {
                    DataMap[SceneManager.GetActiveScene().name].windowStack.Push(tempStack.Pop());
                }
                tempStack.Clear();
                // Hidden windows are redisplayed from the top of windowDisStack, which is the
                // bottom-most one hidden. The first SingleBack window met is displayed and ends
                // the method, leaving the rest parked for its own pop. For example, windowDisStack
                // A, S (SingleBack), B from top displays A and S and keeps B.
                while (DataMap[SceneManager.GetActiveScene().name].windowDisStack.Count > 0)
                {
                    HWindowBase win =  DataMap[SceneManager.GetActiveScene().name].windowDisStack.Pop();
                    if (win.displayType == DisplayMode.SingleBack)
                    {
                        win.Display();
                        return;
                    }
                    else 
                    {
                        win.Display();
                    }
                }  
				DataMap[SceneManager.GetActiveScene().name].windowDisStack.Clear();
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Holds one scene's window state: the shown stack, the windows a SingleBack push hid, and the name
/// lookup.
/// </summary>
public class HWindowData
{
    /// <summary>
    /// Shown windows, with the most recently pushed on top; window depths are set from its count.
    /// </summary>
    public Stack<HWindowBase> windowStack = new Stack<HWindowBase>();
    /// <summary>
    /// Windows hidden by a SingleBack push, waiting for PopWindow to redisplay them.
    /// </summary>
    public Stack<HWindowBase> windowDisStack = new Stack<HWindowBase>();
    public Dictionary<string, HWindowBase> windowMap = new Dictionary<string, HWindowBase>();

    public HWindowData() { 
    }
    /// <summary>
    /// Stores the given containers by reference, not copies.
    /// </summary>
    public HWindowData(Stack<HWindowBase> windowStack,Stack<HWindowBase> windowDisStack, Dictionary<string, HWindowBase> windowMap)
    {
        this.windowStack = windowStack;
        this.windowDisStack = windowDisStack;
        this.windowMap = windowMap;
    }
}
