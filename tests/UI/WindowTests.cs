/*
 * Checks the window manager, window display modes, panels and UI animations, and holds the shared
 * builders that the control tests also use. Windows are built the way prefab instances would be
 * and are then found through HWindowManager.Instance. The tests open and shut windows and read the
 * manager's stack and each window's windowStatus afterwards. Log implements the four listener
 * interfaces in use and turns each callback into a short line, so a test can compare event order
 * with one array. The animation tests advance frames and sample position, scale, alpha and status
 * both midway and after the animations end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Mode = UIAnimation.AnimatonMode;
using Play = UIAnimation.PlayMode;

namespace Tests.UI;

// Writes each listener call down as a line.
class Log : OnWindowEventListener, IUIObserver, IUIPanelListener, OnScrollChangeListener
{
    public List<string> lines = new();
    public void OnCreateEvent() => lines.Add("create");
    public void OnWindowEanbleEvent() => lines.Add("enable");
    public void OnWindowDisableEvent() => lines.Add("disable");
    public void OnRefershEvent() => lines.Add("refresh");
    public void Refresh() => lines.Add("observer");
    public void OnPanelDisplay() => lines.Add("display");
    /// <summary>
    /// The data overload writes the value after the word, so "display d" shows the data an
    /// OpenPanel call carried.
    /// </summary>
    public void OnPanelDisplay(object data) => lines.Add("display " + data);
    public void OnPanelRefersh() => lines.Add("refresh");
    public void OnPanelShut() => lines.Add("shut");
    /// <summary>
    /// Only the change event writes a number, and only the first coordinate; the drag events write
    /// just their name.
    /// </summary>
    public void OnScrollChange(float x, float y) => lines.Add("change " + x);
    public void OnScrollDragBegin(float x, float y) => lines.Add("begin");
    public void OnScrollDrag(float x, float y) => lines.Add("drag");
    public void OnScrollDragEnd(float x, float y) => lines.Add("end");
}

// Listens from Awake on, so that its create event is heard too.
class LogWindow : HWindowBase
{
    public Log log = new();
    protected override void Awake() { SetOnWindowEventListener(log); base.Awake(); }
    /// <summary>
    /// Writes the data after the base enable work, so in the log it follows "enable" with the value
    /// the window was opened with.
    /// </summary>
    protected override void OnWindowEnable() { base.OnWindowEnable(); log.lines.Add("data " + data); }
}

class PanelA : UIPanel { }

static class UI
{
    // As a prefab's instance: fields set before Awake.
    public static LogWindow Window(string name, DisplayMode mode, WindowType type = WindowType.DefaultDisplay)
    {
        // The (Clone) suffix matches an instantiated prefab's name; the manager still finds the
        // window by the bare name, as the first window test checks.
        var go = new GameObject(name + "(Clone)");
        // Components added to an inactive object get no Awake until it is activated, which lets
        // displayType and windowType be set first.
        go.SetActive(false);
        go.AddComponent<Canvas>();
        var w = go.AddComponent<LogWindow>();
        w.displayType = mode;
        w.windowType = type;
        go.SetActive(true);
        return w;
    }

    /// <summary>
    /// Adds a RectTransform at once, so every object built here is a UI rect.
    /// </summary>
    public static GameObject Rect(string name) => new GameObject(name).AddComponent<RectTransform>().gameObject;

    public static T Child<T>(Component parent, string name) where T : Component
    {
        var go = Rect(name);
        go.transform.SetParent(parent.transform);
        // For RectTransform, the one Rect already added is returned instead of a second being
        // added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static UIPanel Panel(HWindowBase w, string name, PanelType type, PanelDisplayType display = PanelDisplayType.DefaultDisplay)
    {
        var p = Child<UIPanel>(w, name);
        p.panelType = type;
        p.displayType = display;
        return p;
    }

    /// <summary>
    /// Adds a further UIAnimation on each call, so one object can carry several; targetRect is the
    /// target's own RectTransform.
    /// </summary>
    public static UIAnimation Anim(Component target, Mode mode, Play play, float time)
    {
        var a = target.gameObject.AddComponent<UIAnimation>();
        a.targetRect = target.GetComponent<RectTransform>();
        a.animationMode = mode;
        a.playMode = play;
        a.time = time;
        return a;
    }

    /// <summary>
    /// Reads the object's own active flag, ignoring its parents.
    /// </summary>
    public static bool On(Component c) => c.gameObject.activeSelf;
}

public class WindowTests
{
    static HWindowManager M => HWindowManager.Instance;

    [Fact]
    public void WindowRegistersShowsShutsAndNotifies()
    {
        TestScene.Begin("ui-window");
        var a = UI.Window("WinA", DisplayMode.Default);
        var b = UI.Window("WinB", DisplayMode.Default, WindowType.DefaultBlank);
        // A DefaultBlank window is registered but starts with its canvas off.
        var canvas = b.GetComponent<Canvas>();
        Assert.Same(a, M.GetWindow("WinA"));
        Assert.False(canvas.enabled);

        // Opening B through A enables B's canvas, hands it the data 7 and gives it sorting order
        // 2.
        a.StartUpWindow("WinB", 7);
        Assert.True(canvas.enabled);
        Assert.Equal(7, b.data);
        Assert.Equal(2, canvas.sortingOrder);
        var observer = new Log();
        b.RegisterUIObserver("o", observer);
        // The observer hears only the notify sent while it was registered under "o".
        b.NotifayUIObserver();
        b.RemoveUIObserver("o");
        b.NotifayUIObserver();
        Assert.Equal(new[] { "observer" }, observer.lines);

        M.RefirshActiveWindow();
        // The snapshot is taken while B is open; shutting pops B so A is on top, and restoring the
        // snapshot puts B back on top.
        HWindowData saved = M.CloneData();
        b.Shut();
        Assert.False(canvas.enabled);
        Assert.Same(a, M.PeekWindow());
        M.InitWindowData(saved);
        Assert.Same(b, M.PeekWindow());
        // B, built as DefaultBlank, logs "disable" before "create", then enable and its data when
        // opened, the refresh from RefirshActiveWindow, and disable on Shut; restoring the
        // snapshot adds no line.
        Assert.Equal(new[] { "disable", "create", "enable", "data 7", "refresh", "disable" }, b.log.lines);
    
        M.ClearAllWindow();
        // Unity's == treats a destroyed object as null, so this checks that clearing destroyed A.
        Assert.True(a == null);
        Assert.False(M.HasWindow("WinA"));
    }

    // Window C, a window of the mode over it, window B over that; then the window of the mode shuts.
    [Theory]
    [InlineData(DisplayMode.Default, false, false)]
    [InlineData(DisplayMode.DefaultTop, false, true)]
    [InlineData(DisplayMode.Single, true, false)]
    [InlineData(DisplayMode.SingleTop, true, true)]
    public void EachDisplayModeKeepsItsStackRule(DisplayMode mode, bool closesBelow, bool closesAbove)
    {
        TestScene.Begin("ui-mode-" + mode);
        var c = UI.Window("C", DisplayMode.Default);
        var a = UI.Window("A", mode);
        // Per the data, the Single modes close the window beneath when they open, and the Top
        // modes close the window opened above when they shut.
        Assert.Equal(closesBelow ? WindowStatus.Close : WindowStatus.Display, c.windowStatus);
        var b = UI.Window("B", DisplayMode.Default);
        M.PopWindow(UI.Window("Stray", mode, WindowType.DefaultBlank)); // not on the stack: nothing changes
        a.Shut();
        Assert.Equal(closesAbove ? WindowStatus.Close : WindowStatus.Display, b.windowStatus);
        // A is shut, so the count is C and B minus what the mode closed: 2 for Default, 1 for
        // DefaultTop and Single, 0 for SingleTop.
        Assert.Equal((closesBelow ? 0 : 1) + (closesAbove ? 0 : 1), M.GetActiveWindowCount());
    }

    [Fact]
    public void SingleBackPopShowsAgainWhatItHid()
    {
        TestScene.Begin("ui-mode-singleback");
        var a = UI.Window("A", DisplayMode.Default);
        var b = UI.Window("B", DisplayMode.Default);
        var back1 = UI.Window("Back1", DisplayMode.SingleBack);
        // A SingleBack window hides the displayed windows beneath it, yet all four windows still
        // exist.
        Assert.Equal(WindowStatus.Close, a.windowStatus);
        var back2 = UI.Window("Back2", DisplayMode.SingleBack);
        Assert.Equal(4, M.GetExistWindowCount());

        back2.Shut();
        // Each SingleBack shut restores only what that window hid: Back2 brings back Back1 alone,
        // and Back1 then brings back A and B, with B on top again.
        Assert.Equal(WindowStatus.Display, back1.windowStatus);
        Assert.Equal(WindowStatus.Close, a.windowStatus);
        back1.Shut();
        Assert.Equal(WindowStatus.Display, a.windowStatus);
        Assert.Equal(WindowStatus.Display, b.windowStatus);
        Assert.Same(b, M.PeekWindow());
    }

    [Fact]
    public void PanelRegistersShowsWithDataAndFollowsItsWindow()
    {
        TestScene.Begin("ui-panel");
        var w = UI.Window("W", DisplayMode.Local);
        // DefaultShut makes this panel inactive after the first frame.
        var shut = UI.Panel(w, "Shut", PanelType.Default, PanelDisplayType.DefaultShut);
        var a = UI.Child<PanelA>(w, "PanelA"); // left as it is: managed, displayed
        var aLog = new Log();
        a.SetPanelListener(aLog);
        TestScene.Frames(1);
        // Panels can be fetched by component type as well as by name.
        Assert.Same(a, w.GetChildPanel<PanelA>());
        Assert.False(UI.On(shut));

        var log = new Log();
        shut.SetPanelListener(log);
        object seen = null;
        shut.onPanelDisplay.AddListener(() => seen = shut.data);
        // OpenPanel stores the data on the panel before onPanelDisplay fires, so the listener
        // already sees "d".
        w.OpenPanel("Shut", "d");
        Assert.Equal("d", shut.data);
        Assert.Equal("d", seen);
        // Once opened, the panel moves after PanelA in sibling order, and later siblings draw on
        // top.
        Assert.Equal(1, shut.transform.GetSiblingIndex());
        w.DoRefresh();
        // Finishing the window shuts its panels; displaying the window again shows PanelA but
        // leaves Shut hidden.
        w.Finish();
        Assert.False(UI.On(a));
        w.Display();
        Assert.True(UI.On(a));
        Assert.False(UI.On(shut));
        // Shut logs both display overloads on opening, then refresh and shut; PanelA logs its
        // first display, the same refresh and shut, and then display again.
        Assert.Equal(new[] { "display", "display d", "refresh", "shut" }, log.lines);
        Assert.Equal(new[] { "display", "refresh", "shut", "display" }, aLog.lines);
    }

    [Fact]
    public void PanelTypesRuleThePanelStack()
    {
        TestScene.Begin("ui-panel-types");
        var w = UI.Window("W", DisplayMode.Local);
        var bas = UI.Panel(w, "Base", PanelType.Base);
        var d1 = UI.Panel(w, "D1", PanelType.Default);
        var d2 = UI.Panel(w, "D2", PanelType.Default);
        var back = UI.Panel(w, "Back", PanelType.SingleBack, PanelDisplayType.DefaultShut);
        var top = UI.Panel(w, "Top", PanelType.SingleTop, PanelDisplayType.DefaultShut);
        TestScene.Frames(1);
        // The Base panel is not found by name, and the active count of 2 is D1 and D2 alone, since
        // the two DefaultShut panels start hidden.
        Assert.Throws<KeyNotFoundException>(() => w.GetChildPanel("Base"));
        Assert.Equal(2, w.GetActiveChildCount());
        // Shutting D1 leaves D2 shown and at the top of the panel stack.
        d1.Shut();
        Assert.True(UI.On(d2));
        Assert.Same(d2, w.PeekPanel());
        d1.Display();

        // A SingleBack panel hides the Default panels but not Base, and shutting it shows both
        // Default panels again.
        back.Display();
        Assert.False(UI.On(d1) || UI.On(d2));
        Assert.True(UI.On(bas));
        Assert.Equal(3, w.GetExistChildCount());
        back.Shut();
        Assert.True(UI.On(d1) && UI.On(d2));

        // A SingleTop panel also hides them, but its shut does not bring them back, which leaves
        // no active child.
        top.Display();
        Assert.False(UI.On(d1) || UI.On(d2));
        top.Shut();
        Assert.False(UI.On(d1) || UI.On(d2));
        Assert.Equal(0, w.GetActiveChildCount());
    }

    [Fact]
    public void WindowHidesAndShowsThroughItsAnimations()
    {
        TestScene.Begin("ui-anim-window");
        var go = UI.Rect("AnimWin");
        go.SetActive(false);
        var canvas = go.AddComponent<Canvas>();
        var w = go.AddComponent<HWindowBase>();
        w.displayType = DisplayMode.Default;
        UI.Anim(w, Mode.Alpha, Play.PingPong, 0.1f);
        go.SetActive(true);
        TestScene.Frames(1);

        // Shutting keeps the canvas on while the 0.1 second alpha fade plays; it disables the
        // canvas and sets Close only once the fade ends.
        w.Shut();
        TestScene.Frames(2);
        // The CanvasGroup is fetched after the fade has begun, when it is present on the object.
        var group = go.GetComponent<CanvasGroup>();
        Assert.True(canvas.enabled && group.alpha < 1);
        TestScene.Frames(5);
        Assert.False(canvas.enabled);
        Assert.Equal(WindowStatus.Close, w.windowStatus);

        // Display turns the canvas on at once, then fades alpha back up to 1 before the status
        // becomes Display.
        w.Display();
        Assert.True(canvas.enabled);
        TestScene.Frames(2);
        Assert.InRange(group.alpha, 0.1f, 0.9f);
        TestScene.Frames(5);
        Assert.Equal(1f, group.alpha);
        Assert.Equal(WindowStatus.Display, w.windowStatus);
    }

    [Fact]
    public void PanelHidesAndShowsThroughItsAnimations()
    {
        TestScene.Begin("ui-anim-panel");
        var p = UI.Panel(UI.Window("W", DisplayMode.Local), "P", PanelType.Default);
        var rect = p.GetComponent<RectTransform>();
        var group = p.GetComponent<CanvasGroup>();
        UI.Anim(p, Mode.Move, Play.Once, 0.1f).endPos = new Vector3(100, 0, 0); // Once: moves on showing only
        var scale = UI.Anim(p, Mode.Scale, Play.PingPong, 0.05f);
        scale.startSize = Vector2.one;
        scale.delayTime = 0.15f;
        UI.Anim(p, Mode.Alpha, Play.PingPong, 0.3f); // the longest: the panel closes at its end
        TestScene.Frames(1);

        // Eight frames into the shut, the Once move has not run, the scale is still held by its
        // 0.15 delay, the 0.3 alpha fade is midway and the panel is still active.
        p.Shut();
        TestScene.Frames(8);
        Assert.Equal(0f, rect.anchoredPosition.x);
        Assert.Equal(1f, rect.localScale.x); // held by the delay
        Assert.InRange(group.alpha, 0.1f, 0.9f);
        Assert.True(UI.On(p));
        TestScene.Frames(10);
        // By now the alpha fade has ended, the panel is inactive and Close, and the scale
        // animation has left it at zero.
        Assert.False(UI.On(p));
        Assert.Equal(PanelStatus.Close, p.panelStatus);
        Assert.Equal(Vector3.zero, rect.localScale);

        // Showing reactivates the panel at once and jumps the move to its 100 end position, from
        // which it travels back to 0; after 18 frames all three animations rest at their shown
        // values.
        p.Display();
        Assert.True(UI.On(p));
        Assert.Equal(100f, rect.anchoredPosition.x);
        TestScene.Frames(18);
        Assert.Equal(PanelStatus.Show, p.panelStatus);
        Assert.Equal(0f, rect.anchoredPosition.x);
        Assert.Equal(1f, rect.localScale.x);
        Assert.Equal(1f, group.alpha);
    }

    [Fact]
    public void PanelWithEndPlayOrStartPlayAnimationsStillShowsAndCloses()
    {
        TestScene.Begin("ui-anim-play-modes");
        var w = UI.Window("W", DisplayMode.Local);
        var end = UI.Panel(w, "End", PanelType.Default); // plays on closing only
        UI.Anim(end, Mode.Scale, Play.EndPlay, 0.05f).startSize = Vector2.one;
        UI.Anim(end, Mode.Alpha, Play.EndPlay, 0.1f);
        var move = UI.Panel(w, "Move", PanelType.Default); // plays on showing only
        UI.Anim(move, Mode.Move, Play.StartPlay, 0.1f);
        var scale = UI.Panel(w, "Scale", PanelType.Default);
        UI.Anim(scale, Mode.Scale, Play.StartPlay, 0.1f);
        TestScene.Frames(1);

        // Panels whose animations play only on closing, or only on showing, still close after a
        // shut.
        foreach (var p in new[] { end, move, scale })
            p.Shut();
        TestScene.Frames(10);
        foreach (var p in new[] { end, move, scale })
        {
            Assert.False(UI.On(p));
            Assert.Equal(PanelStatus.Close, p.panelStatus);
        }

        // EndPlay animations do not run on showing, so the panel is Show immediately, with scale
        // and alpha back at 1.
        end.Display();
        Assert.Equal(PanelStatus.Show, end.panelStatus);
        Assert.Equal(1f, end.transform.localScale.x);
        Assert.Equal(1f, end.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void StopEndsARunningAnimationAtItsStart()
    {
        TestScene.Begin("ui-anim-stop");
        var rect = UI.Rect("Moving").GetComponent<RectTransform>();
        var button = UI.Child<UnityEngine.UI.Button>(rect, "Button");
        var anim = UI.Anim(rect, Mode.Move, Play.PingPong, 0.1f);
        anim.endPos = new Vector3(100, 0, 0);
        bool ended = false;
        // While the move plays, the Button under the target is disabled.
        anim.Play(() => ended = true, 1);
        TestScene.Frames(2);
        Assert.False(button.enabled);
        // Stop returns the rect to its start, skips the end callback and enables the button again,
        // and later frames do not resume the move.
        anim.Stop();
        TestScene.Frames(10);
        Assert.False(ended);
        Assert.Equal(0f, rect.anchoredPosition.x);
        Assert.True(button.enabled);
    }
}
