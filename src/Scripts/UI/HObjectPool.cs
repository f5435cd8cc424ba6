/*
 * Generic last-in-first-out pool of recycled objects, with optional callbacks on take and on
 * return; BerryObjectPool gives each caller a fresh pool.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 对象池 保存回收的对象
/// </summary>
public class HObjectPool<T>
{
    Stack<T> objects = new Stack<T>();
    Action<T> onGet;
    Action<T> onRecycle;

    public void SetOnGetEvent(Action<T> onGet)
    {
        this.onGet = onGet;
    }

    public void SetOnRecycleEvent(Action<T> onRecycle)
    {
        this.onRecycle = onRecycle;
    }

    public bool HasNext()
    {
        return objects.Count > 0;
    }

    public T GetObject()
    {
        // Stack.Pop throws on an empty pool, so check HasNext first.
        T obj = objects.Pop();
        if (onGet != null)
            onGet(obj);
        return obj;
    }

    public void RecycleObject(T obj)
    {
        // Runs before the push, so the callback sees the object while it is still outside the
        // pool.
        if (onRecycle != null)
            onRecycle(obj);
        objects.Push(obj);
    }

    public void ClearPool()
    {
        objects.Clear();
    }
}

/// <summary>
/// 创建对象池，每个调用者持有自己的池
/// </summary>
public class BerryObjectPool
{
    public static HObjectPool<T> CreateObjectPool<T>(string name)
    {
        // The name is not stored; every call returns a new, empty pool.
        return new HObjectPool<T>();
    }
}
