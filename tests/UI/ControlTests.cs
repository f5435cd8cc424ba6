/*
 * Drives the custom UI controls (a button, toggle roots, list views, a view pager and an input
 * length counter) through a stepped test scene and checks their visible state and callbacks. Each
 * test starts a named scene with TestScene.Begin and builds its control from bare GameObjects
 * through the helpers here and the shared UI builders. It then advances frames with
 * TestScene.Frames so the controls' start-up and per-frame work runs before the assertions.
 * Pointer and drag handlers are called directly with null event data, and callbacks write into
 * lists that the tests read back in order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Dir = UIListView.ArrayDirection;

namespace Tests.UI;

public class ControlTests
{
    /// <summary>
    /// Builds a button whose three listeners append "down", "up" and "click" to the returned log,
    /// with white as the released colour and black as the pressed one, so tests can read both event
    /// order and colour from the returned Image.
    /// </summary>
    static HUIButton Button(out Image image, out List<string> log)
    {
        var btn = UI.Rect("Btn").AddComponent<HUIButton>();
        image = btn.gameObject.AddComponent<Image>();
        btn.normalColor = Color.white;
        btn.pressColor = Color.black;
        // The local copy is needed because a lambda cannot capture an out parameter; both names
        // refer to the same list.
        var lines = log = new List<string>();
        btn.AddOnDownListener(() => lines.Add("down"));
        btn.AddOnUpListener(() => lines.Add("up"));
        btn.AddOnClickListener(() => lines.Add("click"));
        return btn;
    }

    // Three toggles, each with a hidden check mark under its graphic.
    static UIToggleRoot Root(ToggleType type, int min, int max)
    {
        var root = new GameObject("Root").AddComponent<UIToggleRoot>();
        root.toggleType = type;
        root.minSelect = min;
        root.maxSelect = max;
        for (int i = 0; i < 3; i++)
        {
            var t = UI.Child<HUIToggle>(root, "T" + i);
            t.graphic = UI.Child<Image>(t, "Check");
            UI.Child<RectTransform>(t.graphic, "Mark").gameObject.SetActive(false);
        }
        return root;
    }

    /// <summary>
    /// Reads the first child of the toggle's graphic, the Mark object that Root builds, so it only
    /// works on toggles made there.
    /// </summary>
    static bool Marked(Toggle t) => UI.On(t.graphic.transform.GetChild(0));

    /// <summary>
    /// Builds a list view whose item template is a 100 by 50 rect on the UI layer, with the given
    /// layout group on its content; arrayCount goes to ArrayCount, which the grid cases use as
    /// items per line. One frame runs before returning so the view's own start-up has happened.
    /// </summary>
    static UIListView List(string name, Dir direction, System.Type layout, int arrayCount = 1)
    {
        var list = new GameObject(name).AddComponent<UIListView>();
        list.scrollRect = list.gameObject.AddComponent<ScrollRect>();
        list.contentRect = UI.Child<RectTransform>(list, "Content");
        list.contentRect.gameObject.AddComponent(layout);
        list.listItem = UI.Rect("Item");
        list.listItem.layer = LayerMask.NameToLayer("UI");
        list.listItem.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
        list.direction = direction;
        list.ArrayCount = arrayCount;
        TestScene.Frames(1);
        return list;
    }

    [Fact]
    public void ButtonClicksWhileHeldShowsThePressAndFillsItsBackground()
    {
        TestScene.Begin("ui-button");
        var btn = Button(out Image image, out List<string> log);
        Sprite normal = new Sprite(), light = new Sprite();
        btn.isSpriteEffect = true;
        btn.normalSprite = normal;
        btn.lightSprite = light;
        var bg = btn.backgroundSprite = UI.Child<Image>(btn, "Bg");
        TestScene.Frames(1);

        // Pressing sets the pressed colour and, with isSpriteEffect on, swaps in lightSprite at
        // once, before any frame runs.
        btn.OnPointerDown(null);
        Assert.Equal(Color.black, image.color);
        Assert.Same(light, image.sprite);
        TestScene.Frames(2);
        btn.OnPointerUp(null);
        TestScene.Frames(2);
        // a click each frame while pressed, and one up when released
        Assert.Equal(new[] { "down", "click", "click", "up" }, log);
        Assert.Equal(Color.white, image.color);
        Assert.Same(normal, image.sprite);

        // The expected fill rises 0.2 a frame from 0: it is 0.4 after two frames and 1 after six,
        // where it stays rather than passing 1.
        btn.UpdateBG(0.1f);
        Assert.Equal(0f, bg.fillAmount);
        TestScene.Frames(2);
        Assert.Equal(0.4f, bg.fillAmount, 3);
        TestScene.Frames(4);
        Assert.Equal(1f, bg.fillAmount);
    }

    [Theory]
    [InlineData(TriggerType.SlideIn, true, 1)]
    [InlineData(TriggerType.SlideIn, false, 0)]
    [InlineData(TriggerType.Click, true, 0)]
    public void SlidingInClicksForTriggerTypeZeroWhilePressed(TriggerType type, bool pressed, int clicks)
    {
        TestScene.Begin("ui-button-slide");
        var btn = Button(out Image image, out List<string> log);
        btn.triggerType = type;
        TestScene.Frames(1);
        // The mouse button is held only across the enter call and released before the assertions.
        // Per the data, only SlideIn with the button down counts as a press, giving one click and
        // the black pressed colour; Click ignores the entry.
        Input.SetMouseButton(0, pressed);
        btn.OnPointerEnter(null);
        Input.SetMouseButton(0, false);
        Assert.Equal(clicks, log.Count(l => l == "click"));
        Assert.Equal(clicks > 0 ? Color.black : Color.white, image.color);
    }

    [Fact]
    public void RadioRootSelectsOneAtATimeAndShowsItsCheckMark()
    {
        TestScene.Begin("ui-radio");
        var root = Root(ToggleType.Radio, 1, 1);
        var picked = new List<int>();
        // The callback hears only clicks: the first toggle, selected at start because minSelect is
        // 1, is not reported, so picked ends as 2 then 0.
        root.SetToggleSelect(picked.Add);
        TestScene.Frames(1);
        var t = root.m_Toggles;
        Assert.True(t[0].isOn);

        // A click in a radio root clears the other toggles and shows only that toggle's mark.
        t[2].OnPointerClick(null);
        Assert.Equal(new[] { false, false, true }, t.Select(x => x.isOn));
        Assert.True(Marked(t[2]));
        t[0].OnPointerClick(null);
        Assert.Equal(new[] { 2, 0 }, picked);
        Assert.True(Marked(t[0]));
        Assert.False(Marked(t[2]));
    }

    [Fact]
    public void MultitermKeepsTheSelectionBetweenMinAndMax()
    {
        TestScene.Begin("ui-multiterm");
        var root = Root(ToggleType.Multiterm, 1, 2);
        TestScene.Frames(1);
        Assert.Equal(new[] { 0 }, root.GetSelectIndexs());
        foreach (int i in new[] { 0, 1, 2 })
            root.m_Toggles[i].OnPointerClick(null);
        // Trace: start {0}; clicking 0 would leave none, so it stays on; clicking 1 gives {0,1};
        // clicking 2 would make three with max 2, so it is undone.
        Assert.Equal(new[] { 0, 1 }, root.GetSelectIndexs());
        // unticking the last one, or ticking past the most, is undone each time
        foreach (int i in new[] { 1, 0, 2, 1 })
            root.m_Toggles[i].OnPointerClick(null);
        // Trace: clicking 1 leaves {0}; clicking 0 would leave none and is undone; clicking 2
        // gives {0,2}; clicking 1 would make three and is undone.
        Assert.Equal(new[] { 0, 2 }, root.GetSelectIndexs());
    }

    [Fact]
    public void ListAddsRemovesClearsAndReportsScrolling()
    {
        TestScene.Begin("ui-list");
        var list = List("ListJob", Dir.Vertical, typeof(VerticalLayoutGroup));
        var content = list.contentRect;
        content.GetComponent<VerticalLayoutGroup>().spacing = 10;
        content.sizeDelta = new Vector2(100, 100);
        list.Init();
        var log = new Log();
        list.SetOnScrollChangeListener(log);

        GameObject first = list.AddItem();
        list.AddItem();
        list.AddItem();
            // Each active row adds its 50 height plus the 10 spacing: three rows give 180, and two
            // rows give 120 after the removal below.
            Assert.Equal(180f, content.sizeDelta.y);
        // Removing hides the row instead of destroying it, and the next AddItem hands the same
        // object back, active again.
        list.RemoveItem(first);
        Assert.False(first.activeSelf);
        Assert.Equal(120f, content.sizeDelta.y);
        Assert.Same(first, list.AddItem());
        Assert.True(first.activeSelf);
        // Clearing empties Tolist and returns the content to the 100 by 100 it had before any rows
        // were added.
        list.ClearItems();
        Assert.Empty(list.Tolist());
        Assert.Equal(new Vector2(100, 100), content.sizeDelta);

        // Moving the vertical position reports a change; the log keeps only the first argument, 0
        // here. The drag handlers then report begin, drag and end in call order.
        list.scrollRect.verticalNormalizedPosition = 0.5f;
        list.OnBeginDrag(null);
        list.OnDrag(null);
        list.OnEndDrag(null);
        Assert.Equal(new[] { "change 0", "begin", "drag", "end" }, log.lines);
    }

    [Fact]
    public void ListViewsOfOneNameEachKeepTheirOwnRows()
    {
        TestScene.Begin("ui-list-one-name");
        var shop = List("ShopList", Dir.Vertical, typeof(VerticalLayoutGroup));
        var other = List("ShopList", Dir.Vertical, typeof(VerticalLayoutGroup));
        GameObject row = shop.AddItem();
        shop.RemoveItem(row);
        // Both views are named ShopList, yet the row that shop freed is not handed to other, and
        // shop gets it back still under its own content, so recycled rows are kept per view.
        Assert.NotSame(row, other.AddItem());
        Assert.Same(row, shop.AddItem());
        Assert.Same(shop.contentRect, row.transform.parent);
    }

    [Theory]
    [InlineData(Dir.Vertical, typeof(GridLayoutGroup), 0f, 200f)]
    [InlineData(Dir.Horizontal, typeof(GridLayoutGroup), 200f, 0f)]
    [InlineData(Dir.Horizontal, typeof(HorizontalLayoutGroup), 300f, 0f)]
    public void ListGrowsItsContentByLayout(Dir direction, System.Type layout, float width, float height)
    {
        TestScene.Begin("ui-list-layout");
        // Grids get ArrayCount 2. With the grid's default 100 by 100 cell, three items in lines of
        // two make two lines: 200 along the growing axis and 0 across it. The horizontal layout
        // puts the three 100-wide items in one row, giving 300.
        var list = List("List" + direction + layout.Name, direction, layout, layout == typeof(GridLayoutGroup) ? 2 : 1);
        for (int i = 0; i < 3; i++)
            list.AddItem();
        Assert.Equal(new Vector2(width, height), list.contentRect.sizeDelta);
    }

    // Three pages, with a dot each.
    static UIViewPager Pager(UIViewPager.MoveDirection direction, out List<int> moves, out List<int> ends)
    {
        var moved = moves = new List<int>();
        ends = new List<int>();
        var pager = new GameObject("Pager").AddComponent<UIViewPager>();
        pager.direction = direction;
        pager.scrollView = pager.gameObject.AddComponent<ScrollRect>();
        pager.contentRect = UI.Child<RectTransform>(pager, "Content");
        for (int i = 0; i < 3; i++)
            UI.Child<RectTransform>(pager.contentRect, "Page" + i);
        pager.uiToggleRoot = Root(ToggleType.Radio, 1, 1);
        pager.SetViewPagerEvent((page, position) => moved.Add(page), ends.Add);
        TestScene.Frames(1);
        return pager;
    }

    [Fact]
    public void PagerSnapsMovesAndMarksItsDot()
    {
        TestScene.Begin("ui-pager");
        var pager = Pager(UIViewPager.MoveDirection.Horizontal, out var moves, out var ends);
        var scroll = pager.scrollView;
        var dots = pager.uiToggleRoot.m_Toggles;
        // Three pages give snap points spread evenly over the normalized range: 0, 0.5 and 1.
        Assert.Equal(new[] { 0, 0.5f, 1 }, pager.points);

        // 0.4 lies nearest the 0.5 point, so the drag reports page 1 and the release settles
        // there; the 80 frames give the pager time to finish moving.
        scroll.horizontalNormalizedPosition = 0.4f;
        pager.OnDrag(null);
        Assert.Equal(1, moves.Last());
        pager.OnEndDrag(null);
        TestScene.Frames(80);
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
        Assert.True(dots[1].isOn);

        pager.moveSpeed = 50; // reaches the page in one step
        dots[2].OnPointerClick(null);
        TestScene.Frames(80);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);
        // ends holds one entry per finished move: the drag release to page 1 and the dot click to
        // page 2.
        Assert.Equal(new[] { 1, 2 }, ends);
        Assert.True(dots[2].isOn);
    }

    [Fact]
    public void VerticalPagerCountsItsPagesFromTheTop()
    {
        TestScene.Begin("ui-pager-vertical");
        var pager = Pager(UIViewPager.MoveDirection.Vertical, out var moves, out var ends);
        var scroll = pager.scrollView;
        var dots = pager.uiToggleRoot.m_Toggles;
        // Vertically, page 0 sits at the top, where the normalized position is 1, and the last
        // page sits at 0.
        Assert.Equal(1f, scroll.verticalNormalizedPosition);

        pager.Move(2);
        TestScene.Frames(80);
        Assert.Equal(0f, scroll.verticalNormalizedPosition);
        Assert.Equal(new[] { 2 }, ends);
        Assert.True(dots[2].isOn);

        scroll.verticalNormalizedPosition = 0.9f; // dragged near the top
        pager.OnDrag(null);
        // 0.9 is nearest the top point, so the drag reports page 0.
        Assert.Equal(0, moves.Last());
        pager.damping = 0.5f; // from page 2 at the bottom, the drag up is damped to the middle
        pager.OnEndDrag(null);
        TestScene.Frames(80);
        Assert.Equal(0.5f, scroll.verticalNormalizedPosition);
        Assert.Equal(new[] { 2, 1 }, ends);
        Assert.True(dots[1].isOn);
    }

    [Fact]
    public void InputFieldLimitShowsTheTypedLength()
    {
        TestScene.Begin("ui-input");
        var limit = new GameObject("Limit").AddComponent<UIInputFieldLimit>();
        limit.ifield = UI.Child<InputField>(limit, "Field");
        limit.text = UI.Child<Text>(limit, "Count");
        TestScene.Frames(1);
        limit.ifield.text = "abc";
        // The counter shows the length right after the text is set, without a frame passing.
        Assert.Equal("3", limit.text.text);
    }
}
