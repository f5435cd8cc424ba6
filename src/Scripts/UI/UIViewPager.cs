/*
 * Snaps a ScrollRect to pages whose normalized positions are held in points. InitViews sizes the
 * content from its child count and builds points. Move and the end of a drag both start a
 * coroutine that lerps the scroll position to one of those points, reporting the page it passes
 * through onPageMove and the page it reaches through onPageMoveEnd. A linked UIToggleRoot moves
 * the pager when a toggle is selected and is marked when a page is reached. Vertical pages are
 * numbered from the top, so their index is mirrored against points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 滑动视图，挂载到ScrollView上，在Inspector中配置，并将标记设置为子项
/// 后续如果子项变更需要改变相应的页码点，可以使用ToggleRoot
/// </summary>
public class UIViewPager : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public enum MoveDirection
    {
        Horizontal,
        Vertical
    }

    public MoveDirection direction;

    public enum LayoutMode
    {
        /// <summary>
        /// 全页，即一个页面只显示一个子项
        /// </summary>
        FullPage,

        /// <summary>
        /// 网格式，即一个页面显示整行/列数的子项
        /// </summary>
        Grid,

        /// <summary>
        /// 切换页面，只有2个页面
        /// </summary>
        Switch,
    }

    public LayoutMode layoutMode;


    public ScrollRect scrollView;
    public RectTransform contentRect;

    /// <summary>
    /// 滑动速度，仅实验数值
    /// </summary>
    public float moveSpeed = 0.8f;

    /// <summary>
    /// 页面一页显示多少行/页
    /// </summary>
    public int singlePageCount = 1;

    /// <summary>
    /// 滑动阻尼
    /// </summary>
    [Range(-1, 1)]
    public float damping;

    /// <summary>
    /// 自动根据子项数量等分
    /// </summary>
    public bool autoSplit = true;

    /// <summary>
    /// 当前页码集合
    /// </summary>
    public List<float> points;

    /// <summary>
    /// 点击滑动后的滚动状态，false为未滚动到位
    /// </summary>
    private bool isScrollEnd = true;


    private int currentIndex;

    public Action<int> onPageMoveEnd;
    public Action<int, Position> onPageMove;

    public UIToggleRoot uiToggleRoot;
    void Start()
    {
        if (layoutMode == LayoutMode.Switch)
        {
            // Switch mode has only the two ends of the scroll range as snap points and skips
            // InitViews, so the content keeps its authored size.
            points = new float[] { 0, 1 }.ToList();
        }
        else
        {
            if (autoSplit)
                InitViews();
        }

        if (uiToggleRoot != null)
        {
            uiToggleRoot.SetToggleSelect(page =>
            {
                Move(page);
            });
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 根据子项数量初始化
    /// </summary>
    public void InitViews()
    {
        // FullPage builds points from every child, while the other modes pass two fewer children
        // to SplitNumToRange.
        points = layoutMode == LayoutMode.FullPage ? HUIUtils.SplitNumToRange(contentRect.childCount).ToList() : HUIUtils.SplitNumToRange(contentRect.childCount - 2).ToList();
        Vector2 sizeDelta = scrollView.GetComponent<RectTransform>().sizeDelta;
        if (direction == MoveDirection.Horizontal)
        {
            // Each child gets the viewport size divided by singlePageCount; for example, an
            // 800-wide viewport with singlePageCount 2 and 6 children gives content 2400 wide.
            contentRect.sizeDelta = new Vector2(sizeDelta.x / singlePageCount * contentRect.childCount, sizeDelta.y);
            scrollView.horizontalNormalizedPosition = 0;
        }
        else
        {
            contentRect.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / singlePageCount * contentRect.childCount);
            // A vertical normalized position of 1 is the top of a ScrollRect, which is page 0
            // here.
            scrollView.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// 设置视图分页监听
    /// </summary>
    public void SetOnPageChangeListener(OnPageChangeListener listener)
    {

    }

    /// <summary>
    /// 滑动结束
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        // The end of a drag is ignored while a snap coroutine is running, so a drag does not start
        // a second one.
        if (isScrollEnd)
        {
            if (direction == MoveDirection.Horizontal)
            {
                float current = points[currentIndex];
                // Damping scales the release position before snapping. With damping 0.2, a release
                // at 0.6 when the current point is 0.5 becomes 0.6 * 0.8 = 0.48; a release below
                // the current point is multiplied by 1.2 instead.
                float target = scrollView.horizontalNormalizedPosition >= current
                    ? scrollView.horizontalNormalizedPosition * (1 - damping)
                    : scrollView.horizontalNormalizedPosition * (1 + damping);

                float dis = HUIUtils.LimitDistence(target, points.ToArray());
                StartCoroutine(MoveScrollHorizontal(dis));
            }
            else
            {
                // Because vertical 1 is the top, page p uses points[Count - p - 1]; with 3 points,
                // page 0 reads points[2].
                float current = points[points.Count - currentIndex - 1];
                float target = scrollView.verticalNormalizedPosition > current
                    ? scrollView.verticalNormalizedPosition * (1 - damping)
                    : scrollView.verticalNormalizedPosition * (1 + damping);

                float dis = HUIUtils.LimitDistence(target, points.ToArray());
                StartCoroutine(MoveScrollVertical(dis));
            }
        }
    }

    /// <summary>
    /// 设置滑动上限
    /// </summary>
    public void MoveTop()
    {
        scrollView.horizontalNormalizedPosition = 1;
        scrollView.verticalNormalizedPosition = 1;
    }

    public void Move(int index)
    {
        if (direction == MoveDirection.Horizontal)
        {
            // The index must be inside points, and unlike OnEndDrag this starts a coroutine
            // without checking isScrollEnd.
            StartCoroutine(MoveScrollHorizontal(points[index]));
        }
        else
        {
            StartCoroutine(MoveScrollVertical(points[points.Count - index - 1]));
        }
    }

    IEnumerator MoveScrollHorizontal(float target)
    {
        isScrollEnd = false;
        float current = scrollView.horizontalNormalizedPosition;
        float currentTime = Time.time;
        while (scrollView.horizontalNormalizedPosition != target)
        {
            // t is elapsed seconds times moveSpeed, so at the default 0.8 the lerp reaches the
            // target within 1.25 seconds; the 0.003 snap below usually ends it a little earlier.
            scrollView.horizontalNormalizedPosition = Mathf.Lerp(current, target, (Time.time - currentTime) * moveSpeed);

            float dis = HUIUtils.LimitDistence(scrollView.horizontalNormalizedPosition, points.ToArray());
            // IndexOf gives -1 when the value returned by LimitDistence is not an exact member of
            // points.
            int index = points.IndexOf(dis);
            if (onPageMove != null)
            {
                // The horizontal coroutine calls the onPageMove delegate directly, while the
                // vertical one goes through the overridable OnPageMove.
                onPageMove(index, new Position(scrollView.horizontalNormalizedPosition, scrollView.verticalNormalizedPosition));
            }

            if (Math.Abs(scrollView.horizontalNormalizedPosition - target) < 0.003f)
            {
                scrollView.horizontalNormalizedPosition = target;
                isScrollEnd = true;
                // OnPageMoveEnd is reached only through this snap branch; if the position already
                // equals the target, the loop body never runs and no end event fires.
                OnPageMoveEnd(index);
                break;
            }

            yield return new WaitForSeconds(0);
        }

        isScrollEnd = true;
    }

    IEnumerator MoveScrollVertical(float target)
    {
        isScrollEnd = false;
        float current = scrollView.verticalNormalizedPosition;
        float currentTime = Time.time;
        while (scrollView.verticalNormalizedPosition != target)
        {
            scrollView.verticalNormalizedPosition = Mathf.Lerp(current, target, (Time.time - currentTime) * moveSpeed);

            float dis = HUIUtils.LimitDistence(scrollView.verticalNormalizedPosition, points.ToArray());
            // Mirrors the point index into a top-down page number; with 4 points, the point at
            // index 3 is page 0.
            int index = points.Count - points.IndexOf(dis) - 1;
            OnPageMove(index, new Position(scrollView.horizontalNormalizedPosition, scrollView.verticalNormalizedPosition));

            if (Math.Abs(scrollView.verticalNormalizedPosition - target) < 0.003f)
            {
                scrollView.verticalNormalizedPosition = target;
                isScrollEnd = true;
                OnPageMoveEnd(index);
                break;
            }

            yield return new WaitForSeconds(0);
        }

        isScrollEnd = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Reports the page under the current position while dragging but leaves currentIndex
        // alone; only OnPageMoveEnd updates it.
        int index = 0;
        if (direction == MoveDirection.Horizontal)
        {
            float dis = HUIUtils.LimitDistence(scrollView.horizontalNormalizedPosition, points.ToArray());
            index = points.IndexOf(dis);
        }
        else
        {
            float dis = HUIUtils.LimitDistence(scrollView.verticalNormalizedPosition, points.ToArray());
            index = points.Count - points.IndexOf(dis) - 1;
        }

        if (onPageMove != null)
        {
            onPageMove(index, new Position(scrollView.horizontalNormalizedPosition, scrollView.verticalNormalizedPosition));
        }
    }

    public void SetViewPagerEvent(Action<int, Position> onPageMove, Action<int> onPageMoveEnd)
    {
        this.onPageMove = onPageMove;
        this.onPageMoveEnd = onPageMoveEnd;
    }

    protected virtual void OnPageMove(int page, Position position)
    {
        if (onPageMove != null)
        {
            onPageMove(page, position);
        }
    }

    protected virtual void OnPageMoveEnd(int page)
    {
        // OnEndDrag reads this page's point to choose which damping factor applies.
        currentIndex = page;

        if (uiToggleRoot != null)
            uiToggleRoot.SetToggleIndex(page);

        if (onPageMoveEnd != null)
        {
            onPageMoveEnd(page);
        }
    }

    /// <summary>
    /// 根据滑动位置获取相邻的两个页面值 {a,b}集合，a代表焦点页，b为另一个页
    /// </summary>
    public int[] GetAdjoinPage(float value)
    {
        int[] data = new int[2];
        float dis = HUIUtils.LimitDistence(value, points.ToArray());
        int index = points.IndexOf(dis);
        data[0] = index;
        // The second entry is the neighbor on the side of value; if LimitDistence returned 0.5
        // from points {0, 0.5, 1} for a value of 0.6, the result is {1, 2}. At the ends data[1]
        // can be -1 or points.Count.
        if (value > dis)
        {
            data[1] = index + 1;
        }
        else
        {
            data[1] = index - 1;
        }

        return data;
    }

    /// <summary>
    /// 根据滑动位置获取最近的一个临界值
    /// </summary>
    /// <param name="value">滑动当前位置</param>
    /// <returns></returns>
    public int GetLimitPage(float value)
    {
        float dis = HUIUtils.LimitDistence(value, points.ToArray());
        int index = points.IndexOf(dis);
        return index;
    }
}

/// <summary>
/// A plain pair of horizontal and vertical normalized scroll positions, passed to onPageMove.
/// </summary>
public class Position
{
    public float x;
    public float y;

    public Position(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}
