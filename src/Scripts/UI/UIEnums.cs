/// <summary>
/// panel 入栈方式 Base不受栈管理
/// </summary>
public enum PanelType
{
    Default,
    Base,
    SingleBack,
    SingleTop
}

/// <summary>
/// panel 初始显示方式
/// </summary>
public enum PanelDisplayType
{
    DefaultDisplay,
    DefaultShut
}

public enum PanelStatus
{
    Close,
    Show
}

public enum ToggleType
{
    CheckBox,
    Multiterm,
    Radio
}

/// <summary>
/// UIAnimation 播放模式 0:出现 1:消失
/// </summary>
public static class AnimationStatus
{
    public const int Show = 0;
    public const int Shut = 1;
}
