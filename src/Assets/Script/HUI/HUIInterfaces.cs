/// <summary>
/// 窗口 观察者管理
/// </summary>
public interface IUISubject
{
    void RegisterUIObserver(string name, IUIObserver uiobserver);
    void RemoveUIObserver(string name);
    void NotifayUIObserver();
}

/// <summary>
/// UI 观察者
/// </summary>
public interface IUIObserver
{
    void Refresh();
}

/// <summary>
/// 窗口事件监听
/// </summary>
public interface OnWindowEventListener
{
    void OnCreateEvent();
    void OnWindowEanbleEvent();
    void OnWindowDisableEvent();
    void OnRefershEvent();
}
