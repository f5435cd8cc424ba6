/// <summary>
/// 窗口创建时的显示方式
/// </summary>
public enum WindowType
{
    DefaultDisplay,
    DefaultBlank,
    DisplayTop
}

/// <summary>
/// 窗口入栈 出栈方式
/// </summary>
public enum DisplayMode
{
    Local,
    Default,
    DefaultTop,
    Single,
    SingleTop,
    SingleBack,
    Base
}

/// <summary>
/// 窗口状态 None为尚未显示过
/// </summary>
public enum WindowStatus
{
    None,
    Display,
    Close
}

/// <summary>
/// 按钮触发方式 0:按下状态滑入时触发
/// </summary>
public enum TriggerType
{
    SlideIn,
    Click
}
