/*
 * Runs one UI window: its canvas visibility, open and close animations, child panels and
 * observers. Awake caches the Canvas and UIAnimations, registers the window with HWindowManager
 * under its name, and applies windowType. Display and Finish change visibility, play an animation
 * when one applies, and report to the optional event listener. While an animation plays,
 * isAnimPlay makes further Display, Finish and Shut calls return. Panels are registered by name,
 * then ordered by PushPanel and PopPanel on panelStack. Panels hidden by a SingleBack push wait on
 * panelDisStack until that panel is popped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 窗口基类
/// </summary>
public class HWindowBase : MonoBehaviour, IUISubject {
    /// <summary>
    /// p窗口类型
    /// </summary>
    public WindowType windowType = WindowType.DefaultDisplay;
    /// <summary>
    /// 窗口显示类型
    /// </summary>
    public DisplayMode displayType = DisplayMode.Local;
    /// <summary>
    /// window状态
    /// </summary>
    public WindowStatus windowStatus;
    /// <summary>
    /// 窗口画布
    /// </summary>
    Canvas canvas;
    /// <summary>
    /// 窗口动画
    /// </summary>
    UIAnimation[] uiAnimation;
    /// <summary>
    /// 窗口动画是否播放中
    /// </summary>
    bool isAnimPlay = false;

    /// <summary>
    /// 窗口事件监听器
    /// </summary>
    OnWindowEventListener windowEventListener;
    /// <summary>
    /// 存储传递数据值
    /// </summary>
    public object data = null;
    /// <summary>
    /// 观察者管理集合
    /// </summary>
    Dictionary<string, IUIObserver> observers = new Dictionary<string, IUIObserver>();
    /// <summary>
    /// Receives the UIAnimation components in Awake; Display and Finish play through it, passing
    /// Show or Close as the completion callback.
    /// </summary>
    UIAnimationPlayer animationPlayer = new UIAnimationPlayer();

    /// <summary>
    /// 保持  子panel控件的字典
    /// </summary>
    Dictionary<string, UIPanel> childPanel = new Dictionary<string, UIPanel>();
    /// <summary>
    /// 当前栈中  panel的对象记录
    /// </summary>
    Stack<UIPanel> panelStack = new Stack<UIPanel>();
    /// <summary>
    /// 当前栈中 已经隐藏 panel对象 记录
    /// </summary>
    Stack<UIPanel> panelDisStack = new Stack<UIPanel>();

  

    /// <summary>
    /// 添加 panel 到 管理列表中
    /// </summary>
    public void AddPanel(string panelName, UIPanel panel)
    {
        // Duplicate names are logged and ignored, so the first panel registered under a name
        // stays.
        if (childPanel.ContainsKey(panelName))
        {
            Debug.LogError("这个Panel已经存在！");
            return;
        }
        childPanel.Add(panelName, panel);
    }
    /// <summary>
    /// 压入一个panel到栈中
    /// </summary>
    public void PushPanel(UIPanel panel)
    {
        // Base panels never enter panelStack, so the stack holds only Default, SingleBack and
        // SingleTop panels.
        if (panel.panelType == PanelType.Base)
            return;
        switch (panel.panelType)
        {
            case PanelType.Base:

                break;
            case PanelType.Default:
                break;
            case PanelType.SingleBack:
                // Every panel below a SingleBack push is popped; non-Base ones are shut and kept
                // on panelDisStack for PopPanel to restore. E.g. stack A,B (B on top): B goes onto
                // the hidden stack first, then A, leaving A on top of it.
                while (panelStack.Count > 0)
                {
                    UIPanel topPanel = panelStack.Pop();
                    if (topPanel.panelType != PanelType.Base)
                    {
                        topPanel.Shut();
                        panelDisStack.Push(topPanel);
                    }

                }
                break;
            case PanelType.SingleTop:
                // SinglePushMode has already pushed the panel, so the Contains check below keeps
                // it from being pushed twice.
                SinglePushMode(panel);
                break;
            default:
                break;
        }
        //如果当前栈里面没有这个panel 则压入
        if (!panelStack.Contains(panel))
            panelStack.Push(panel);
        //设置 绘制次序
        panel.SetDepth(panelStack.Count);
    }
    /// <summary>
    /// 从栈中弹出一个panel
    /// </summary>
    public void PopPanel(UIPanel panel)
    {
        Stack<UIPanel> tempStack = new Stack<UIPanel>();
        // Panels not on the stack, Base panels and closed panels are ignored, and PopPanel never
        // shuts the popped panel itself.
        if (!panelStack.Contains(panel) || panel.panelType == PanelType.Base)
            return;
        //如果panel的状态为close 则不倒退方法  保持栈稳定
        if (panel.panelStatus == PanelStatus.Close)
            return;
        switch (panel.panelType)
        {
            case PanelType.Base:

                break;
            case PanelType.Default:
                //place 反转出栈 到 专用栈 移出要关闭的panel 放入 反转回来 并设置次序
                while (panelStack.Peek() != panel)
                {
                    // Panels above the target go onto tempStack and come back in their original
                    // order after the target is removed, each taking the new count as depth. E.g.
                    // stack A,B,C with C on top, popping B: C returns with depth 2.
                    tempStack.Push(panelStack.Pop());
                }
                //出栈  关闭
                panelStack.Pop();
                while (tempStack.Count > 0)
                {
                    panelStack.Push(tempStack.Pop());
                    panelStack.Peek().SetDepth(panelStack.Count);
                }
                tempStack.Clear();

                break;
            case PanelType.SingleBack:
                //关闭当前panel 退出栈
                while (panelStack.Peek() != panel)
                    tempStack.Push(panelStack.Pop());
                // The same lift-out removes a SingleBack panel, but the panels above it keep their
                // old depths.
                panelStack.Pop();
                while (tempStack.Count > 0)
                    panelStack.Push(tempStack.Pop());
                tempStack.Clear();

                //从dis栈中 弹出 直到 后面一个 PanelSingleBack 的panel
                while (panelDisStack.Count > 0)
                {
                    // Hidden panels are redisplayed from the top down to and including the first
                    // SingleBack one met, so only the layer that panel's push hid comes back; if
                    // none is SingleBack, every hidden panel is redisplayed.
                    UIPanel topPanel = panelDisStack.Pop();
                    if (topPanel.panelType == PanelType.SingleBack)
                    {
                        topPanel.Display();
                        return;

                    }
                    else
                    {
                        topPanel.Display();
                    }


                }
                panelDisStack.Clear();
                break;
            case PanelType.SingleTop:
                //关闭当前panel 退出栈
                while (panelStack.Peek() != panel)
                {
                    // Each panel above a SingleTop target is logged, popped and shut before the
                    // target is removed.
                    Debug.LogError(panelStack.Peek());
                    panelStack.Pop().Shut();
                }
                panelStack.Pop();

                break;
            default:
                break;
        }

    }


    public UIPanel PeekPanel()
    {
        UIPanel topPanel = null;
        if (panelStack.Count > 0)
            topPanel = panelStack.Peek();
        return topPanel;
    }



    /// <summary>
    /// 获取当前窗口 当前激活 表情窗口的数量
    /// </summary>
    public int GetActiveChildCount()
    {
        // Only panels on panelStack count; panels hidden on panelDisStack are added in
        // GetExistChildCount.
        return panelStack.Count;
    }
    /// <summary>
    /// 获取当前窗口 已经存在 表情窗口的数量
    /// </summary>
    public int GetExistChildCount()
    {
        return panelStack.Count + panelDisStack.Count;
    }
    /// <summary>
    /// 隐藏 当前子容器
    /// </summary>
    void SinglePushMode(UIPanel panel)
    {
        // Non-Base panels on top are popped and shut until the stack empties, then the new panel
        // goes on.
        while (panelStack.Count > 0)
        {
            UIPanel topPanel = panelStack.Peek();
            //如果是底部单体panel 则跳出 否则 顶部panel出栈 执行当前 panel 的关闭 使其隐藏
            if (topPanel.panelType != PanelType.Base)
            {
                panelStack.Pop().Shut();
            }

        }
        panelStack.Push(panel);
    }
    /// <summary>
    /// 开启子panel
    /// </summary>
    public void OpenChildPanel(string name)
    {
        OpenPanel(name);
    }


    public UIPanel OpenPanel(string name)
    {
        // The name must be registered with AddPanel, since the dictionary indexer throws
        // KeyNotFoundException on an unknown key.
        childPanel[name].Display();
        return childPanel[name];
    }
    public void OpenPanel(string name, object data)
    {
        childPanel[name].Display(data);
    }
    public void ClosePanel(string name)
    {
        childPanel[name].Shut();

    }
    /// <summary>
    /// 获得一个子窗口
    /// </summary>
    public UIPanel GetChildPanel(string name)
    {

        return childPanel[name];
    }
    /// <summary>
    /// 获得 泛型panel
    /// </summary>
    public T GetChildPanel<T>()
    {
        // The lookup key is the type's simple name, so this works only for panels registered under
        // their class name; the object cast throws InvalidCastException if the stored panel is not
        // a T.
        return (T)(object)childPanel[typeof(T).Name];
    }



    #region 窗口  初始化 与 移除  打开状态判断




    protected virtual void Awake()
    {
        // Canvas may be null; every visibility step below then falls back to activating or
        // deactivating the GameObject.
        canvas = GetComponent<Canvas>();
        uiAnimation = GetComponents<UIAnimation>();
        animationPlayer.InitAnimations(uiAnimation.ToList());

        // Sorting order starts at 0; Finish later sets it to 1.
        SetDepth(0);

        // Stripping "(Clone)" registers an instantiated prefab under the prefab's own name, which
        // StartUpWindow then looks up.
        var dstName = name.Replace("(Clone)", string.Empty);
        HWindowManager.Instance.RegistWindow(dstName, this);

        WindowDisplay();

        OnCreate();
    }
    private void Update()
    {

    }
    /// <summary>
    /// 窗口显示
    /// </summary>
    void WindowDisplay()
    {
        // DefaultDisplay opens the window as it awakes, DefaultBlank closes it, and DisplayTop
        // leaves its visibility as it is.
        switch (windowType)
        {
            case WindowType.DefaultDisplay:
                Display();
                break;
            case WindowType.DefaultBlank:
                Finish();
                break;
            case WindowType.DisplayTop:
                //必须调用预制体的SetAsLastBilingSetAsLastBiling
                break;
            default:
                break;
        }
    }
    protected virtual void OnCreate()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnCreateEvent();
        }
    }
    protected virtual void OnWindowEnable()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnWindowEanbleEvent();
        }
    }
    protected virtual void OnWindowDisable()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnWindowDisableEvent();
        }
    }


    #endregion

   
    /// <summary>
    /// 窗口返回 监听 按钮
    /// </summary>
    public virtual void Escape()
    {
        //窗口返回事件
        Shut();
    }
    /// <summary>
    /// 执行窗口 刷新
    /// </summary>
    public void DoRefresh()
    {
        // Only child panels whose status is Show are refreshed here; DoRefreshForce refreshes
        // every registered panel.
        OnRefresh();
        foreach (string key in childPanel.Keys)
        {
            if (childPanel[key].panelStatus == PanelStatus.Show)
                childPanel[key].OnRefersh();
        }
    }
    /// <summary>
    /// 窗口  强制刷新
    /// </summary>
    public void DoRefreshForce()
    {
        OnRefresh();
        //刷新子窗口
        foreach (string key in childPanel.Keys)
        {

            childPanel[key].OnRefersh();
        }
    }
    /// <summary>
    /// 窗口刷新 虚方法 继 承类实现
    /// </summary>
    public virtual void OnRefresh()
    {
        if (windowEventListener != null)
        {
            //刷新事件
            windowEventListener.OnRefershEvent();
        }
    }

    #region 窗口结束动画事件
    /// <summary>
    /// 释放动画结束事件
    /// </summary>
    protected virtual void OnWindowShowActionEnd()
    {

    }
    /// <summary>
    /// 关闭动画结束事件
    /// </summary>
    protected virtual void OnWindowCloseActionEnd()
    {

    }
    #endregion

    /// <summary>
    /// 窗口现实方法
    /// </summary>
    void Show()
    {

        if (GetComponent<Canvas>() != null)
        {
            // Show is either called directly or passed as the completion callback of the show
            // animation, so the visibility steps here also run after an animation.
            GetComponent<Canvas>().enabled = true;
        }
        else
        {
            gameObject.SetActive(true);
        }
        // Clearing isAnimPlay here, when the animation completes, is what lets Display, Finish and
        // Shut run again.
        isAnimPlay = false;
        // Only panels whose displayType is DefaultDisplay open with the window; the others wait
        // for an explicit OpenPanel.
        foreach (string key in childPanel.Keys)
        {
            //如果当前panel的 dislpaymode 不为 Local 则跳出 不执行默认显示
            if (childPanel[key].displayType != PanelDisplayType.DefaultDisplay)
                continue;
            else
                childPanel[key].Display();
        }
        OnWindowShowActionEnd();
    }
    void Close()
    {
        if (GetComponent<Canvas>() != null)
        {
            GetComponent<Canvas>().enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }

        isAnimPlay = false;
        //当窗口关闭的时候 关闭所有窗口
        foreach (string key in childPanel.Keys)
        {
            // All registered panels are shut on close, whatever their displayType.
            childPanel[key].Shut();
        }
        OnWindowCloseActionEnd();
    }

    public void HideWindow()
    {
        // Only the canvas is disabled; windowStatus, the manager's stack and the child panels are
        // left as they are.
        if (GetComponent<Canvas>() != null)
            GetComponent<Canvas>().enabled = false;
    }

    /// <summary>
    /// 显示 窗口控件
    /// </summary>
    public void Display()
    {


        // A repeat call while already displayed or mid-animation does nothing, including the
        // manager push.
        if (isAnimPlay || windowStatus == WindowStatus.Display)
            return;

        HWindowManager.Instance.PushWindow(this);
        // The show animation runs only when the window is currently hidden; it is first made
        // visible so the animation can be seen, and Show runs when it completes.
        if ((uiAnimation != null) && (uiAnimation.Length > 0) && !(canvas != null ? canvas.enabled : gameObject.activeSelf))
        {
            isAnimPlay = true;
            if (canvas != null)
                canvas.enabled = true;
            else
                gameObject.SetActive(true);
            animationPlayer.PlayUIAnimation(Show, AnimationStatus.Show);
        }
        else
        {
            Show();
        }
        // The enable event and the Display status are set at once, before any show animation has
        // finished.
        OnWindowEnable();

        windowStatus = WindowStatus.Display;
    }

    /// <summary>
    /// 显示带参方法
    /// </summary> 
    public virtual void Display(object data)
    {
        // data is stored before Display's guard, so it is replaced even when the window is already
        // displayed.
        this.data = data;
        Display();
    }

    /// <summary>
    /// 结束 窗口控件
    /// </summary>
    public void Finish()
    {
        if (isAnimPlay || windowStatus == WindowStatus.Close)
            return;
        // The close animation runs only while the window is still visible; Close then hides it
        // when the animation completes.
        if ((uiAnimation != null) && (uiAnimation.Length > 0) && (canvas != null ? canvas.enabled : gameObject.activeSelf))
        {
            isAnimPlay = true;
            animationPlayer.PlayUIAnimation(Close, AnimationStatus.Shut);
        }
        else
        {
            Close();
        }

        // The status turns Close at once, before any close animation has finished.
        windowStatus = WindowStatus.Close;

        OnWindowDisable();
        //设置 窗口绘制次序  减少控件
        SetDepth(1);
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void Shut()
    {
        // The same guard as Finish keeps PopWindow from running when Finish would return without
        // closing.
        if (isAnimPlay || windowStatus == WindowStatus.Close)
            return;
        Finish();
        HWindowManager.Instance.PopWindow(this);
    }


    /// <summary>
    /// 设置绘制顺序
    /// </summary>
    public void SetDepth(int depth)
    {
        if (canvas != null)
        {
            // Without a Canvas on this object the depth is silently ignored.
            canvas.sortingOrder = depth;
        }
    }



    /// <summary>
    /// 打开 一个窗口
    /// </summary> 
    public void StartUpWindow(string windowname)
    {
        HWindowManager.Instance.GetWindow(windowname).Display();
    }
    /// <summary>
    /// 打开一个窗口 并传送 携带对象
    /// </summary> 
    public void StartUpWindow(string windowname, object data)
    {
        HWindowManager.Instance.GetWindow(windowname).Display(data);
    }



    #region 窗口  刷新 监听者 绑定与移除
    /// <summary>
    /// 添加观察者 UGUI 类型
    /// </summary>
    /// <param name="name"></param>
    /// <param name="uiobserver"></param>
    public void RegisterUIObserver(string name, IUIObserver uiobserver)
    {

        // Dictionary.Add throws ArgumentException if the name is already registered;
        // RemoveUIObserver first checks the key and does nothing for an unknown name.
        observers.Add(name, uiobserver);

    }
    /// <summary>
    /// 移除观察者
    /// </summary>
    /// <param name="name"></param>
    public void RemoveUIObserver(string name)
    {

        if (observers.ContainsKey(name))
        {

            observers.Remove(name);
        }

    }

    /// <summary>
    /// 进行UI更新
    /// </summary> 
    public void NotifayUIObserver()
    {


        // Observers must not be added or removed from inside Refresh, since the dictionary is
        // being enumerated while each Refresh runs.
        foreach (string key in observers.Keys)
        {

            observers[key].Refresh();
        }
        //回调Observer各自更新自己的信息 

    }
    #endregion

    #region 窗口状态监听事件  接口实现

    /// <summary>
    ///  传入 窗口状态监听事件
    /// </summary>
    public void SetOnWindowEventListener(OnWindowEventListener listener)
    {
        windowEventListener = listener;
    }
    #endregion




    private void OnDestroy()
    {
    }
}
