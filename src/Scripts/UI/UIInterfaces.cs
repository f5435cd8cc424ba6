/// <summary>
/// UIPanel 事件监听
/// </summary>
public interface IUIPanelListener
{
    void OnPanelDisplay();
    /// <summary>
    /// Overload that delivers a payload with the display notification; implementers provide both
    /// forms.
    /// </summary>
    void OnPanelDisplay(object data);
    void OnPanelRefersh();
    void OnPanelShut();
}

/// <summary>
/// 列表滑动监听
/// </summary>
public interface OnScrollChangeListener
{
    /// <summary>
    /// Each scroll callback takes the two coordinates x and y.
    /// </summary>
    void OnScrollChange(float x, float y);
    void OnScrollDragBegin(float x, float y);
    void OnScrollDrag(float x, float y);
    void OnScrollDragEnd(float x, float y);
}

public interface OnItemClickListener
{
}

public interface OnPageChangeListener
{
}
