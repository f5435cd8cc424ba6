using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 传入脚本后，脚本会自动对象池
/// </summary>
public class UIListView : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public GameObject listItem;

    public enum ArrayDirection
    {
        Vertical,
        Horizontal
    }

    public ArrayDirection direction;

    public enum ChildOrder
    {
        BottomToUp,
        UpToBottom
    }

    public ChildOrder childOrder;

    public int ArrayCount = 1;

    private OnItemClickListener onItemClickListener;
    private OnScrollChangeListener onScrollChangeListener;

    public ScrollRect scrollRect;
    public RectTransform contentRect;

    private float currentPosition;

    private List<GameObject> items = new List<GameObject>();

    private Vector2 defaultSize;
    private Vector2 defaultPos;

    public int Childcount;

    private bool isAutoAlign = true;

    private HObjectPool<GameObject> objectPool;

    // Ceshi
    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.K))
        {
            AddItem();
        }
#endif
    }

    private void Awake()
    {
        objectPool = BerryObjectPool.CreateObjectPool<GameObject>(gameObject.name);
        objectPool.SetOnRecycleEvent(OnObjectPoolRecycle);
        objectPool.SetOnGetEvent(OnOjectPoolGet);
    }

    private void Start()
    {
        scrollRect.onValueChanged.AddListener((Vector2 v) =>
        {
            if (onScrollChangeListener != null)
            {
                onScrollChangeListener.OnScrollChange(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
            }
        });
    }

    void OnObjectPoolRecycle(GameObject obj)
    {
        obj.SetActive(false);
    }

    void OnOjectPoolGet(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void Init()
    {
        defaultSize = contentRect.sizeDelta;
        defaultPos = contentRect.anchoredPosition3D;
    }

    public void SetAutoAlign(bool isAuto)
    {
        isAutoAlign = isAuto;
    }

    public void MoveTop()
    {
        if (direction == ArrayDirection.Vertical)
            scrollRect.verticalNormalizedPosition = 0;
        else
            scrollRect.horizontalNormalizedPosition = 0;
    }

    public void MoveEnd()
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = 1;
        }
    }

    public void MoveTo(int index)
    {
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = (float)index / items.Count;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = (float)index / items.Count;
        }
    }

    public void InitContent()
    {
        contentRect.anchoredPosition3D = defaultPos;
        contentRect.sizeDelta = defaultSize;
        if (direction == ArrayDirection.Vertical)
        {
            scrollRect.verticalNormalizedPosition = 0;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }

    /// <summary>
    /// 添加一个子项
    /// </summary>
    /// <param name="sort">对齐方向</param>
    public GameObject AddItem(int sort = -1, bool isAlign = false)
    {
        GameObject itemObj = null;
        if (objectPool.HasNext())
        {
            itemObj = objectPool.GetObject();
        }
        else
        {
            itemObj = Instantiate(listItem);
        }

        if (itemObj.layer != LayerMask.NameToLayer("UI"))
        {
            Destroy(itemObj);
            return null;
        }

        items.Add(itemObj);

        if (childOrder == ChildOrder.BottomToUp)
        {
            itemObj.transform.SetSiblingIndex(items.Count);
        }
        else
        {
            StartCoroutine(HTimer.FrameNext(() =>
            {   
                itemObj.transform.SetSiblingIndex(0);
            }));
        }

        RectTransform itemRect = itemObj.GetComponent<RectTransform>();
        InitItem(itemRect);

        if (isAlign)
        {
            return itemObj;
        }

        if (direction == ArrayDirection.Vertical)
        {
            if (isAutoAlign)
                VerticalArray(sort, itemRect);
        }
        else
        {
            HorizontalArray(sort);
        }

        return itemObj;
    }

    void VerticalArray(int sort, RectTransform itemRect)
    {
        var gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        if (gridLayout != null)
        {
            var cellSize = gridLayout.cellSize;
            var row = 1 + (items.Count - 1) / ArrayCount;

            if (contentRect.sizeDelta.y < row * (cellSize.y + gridLayout.spacing.y))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, row * (cellSize.y + gridLayout.spacing.y));

                contentRect.anchoredPosition += sort * new Vector2(0, cellSize.y);
            }
        }
        else
        {
            var verticalLayout = contentRect.GetComponent<VerticalLayoutGroup>();
            var cellSize = itemRect.sizeDelta;
            var row = 1 + (items.Count - 1) / ArrayCount;

            if (contentRect.sizeDelta.y < row * (cellSize.y + verticalLayout.spacing))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, row * (cellSize.y + verticalLayout.spacing));

                contentRect.anchoredPosition += sort * new Vector2(0, cellSize.y);
            }
        }
    }

    float contentHeight = 0f;

    /// <summary>
    /// 对齐
    /// </summary>
    public void AlignVertical(float height, int sort = -1)
    {
        var verticalLayout = contentRect.GetComponent<VerticalLayoutGroup>();
        if (verticalLayout != null)
        {
            contentHeight += height + verticalLayout.spacing;
            if (contentRect.sizeDelta.y < contentHeight)
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);

                contentRect.anchoredPosition += sort * new Vector2(0, height + verticalLayout.spacing);
            }
        }
    }

    public void AlignVertical(int sort = -1)
    {
        contentRect.sizeDelta = defaultSize;
        contentRect.anchoredPosition3D = defaultPos;
        contentHeight = 0;
        var verticalLayout = contentRect.GetComponent<VerticalLayoutGroup>();
        if (verticalLayout != null)
        {
            float height;
            for (var i = 0; i < items.Count; i++)
            {
                height = items[i].GetComponent<RectTransform>().sizeDelta.y + verticalLayout.spacing;
                contentHeight += height;
                if (contentRect.sizeDelta.y < contentHeight)
                {
                    contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);

                    contentRect.anchoredPosition += sort * new Vector2(0, height);
                }
            }
        }
    }


    /// <summary>
    /// 对齐
    /// </summary>
    public void AlignContent()
    {
    }

    public void AlignHorizontal(float width, int sort = -1)
    {
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x + width, contentRect.sizeDelta.y);

        contentRect.anchoredPosition += sort * new Vector2(width, 0);
    }


    void HorizontalArray(int sort)
    {
        var gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        if (gridLayout != null)
        {
            var cellSize = gridLayout.cellSize;
            var row = 1 + (items.Count - 1) / ArrayCount;

            if (contentRect.sizeDelta.x < row * (cellSize.x + gridLayout.spacing.x))
            {
                contentRect.sizeDelta = new Vector2(row * (cellSize.x + gridLayout.spacing.x), contentRect.sizeDelta.y);

                contentRect.anchoredPosition += sort * new Vector2(cellSize.x, 0);
            }
        }
        else
        {
            var horizontalLayout = contentRect.GetComponent<HorizontalLayoutGroup>();
            var cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            var row = 1 + (items.Count - 1) / ArrayCount;

            if (contentRect.sizeDelta.x < row * (cellSize.x + horizontalLayout.spacing))
            {
                contentRect.sizeDelta = new Vector2(row * (cellSize.x + horizontalLayout.spacing), contentRect.sizeDelta.y);

                contentRect.anchoredPosition += sort * new Vector2(cellSize.x, 0);
            }
        }
    }


    /// <summary>
	/// 从列表移除某个index脚本对应那一项
	/// </summary>
    public void RemoveItemAt(int index)
    {
        RemoveItem(items[index]);
    }

    /// <summary>
    /// 从列表移除某个子物体
    /// </summary>
    public void RemoveItem(GameObject item)
    {
        items.Remove(item);
        objectPool.RecycleObject(item);

        var gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        if (gridLayout != null)
        {
            var cellSize = gridLayout.cellSize;
            var row = 1 + (items.Count - 1) / ArrayCount;

            if (contentRect.sizeDelta.y > defaultSize.y && contentRect.sizeDelta.y > row * (cellSize.y + gridLayout.spacing.y))
            {
                contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, row * (cellSize.y + gridLayout.spacing.y));

                contentRect.anchoredPosition += new Vector2(0, cellSize.y);
            }
        }
        else
        {
            var verticalLayout = contentRect.GetComponent<VerticalLayoutGroup>();
            var cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            var row = items.Count;
            Debug.Log(row + "--" + contentRect.sizeDelta.y + "???" + defaultSize.y + "----" + row * (cellSize.y + verticalLayout.spacing));

            if (contentRect.sizeDelta.y > defaultSize.y)
            {
                if (contentRect.sizeDelta.y > row * (cellSize.y + verticalLayout.spacing))
                {
                    contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, row * (cellSize.y + verticalLayout.spacing));

                    contentRect.anchoredPosition -= new Vector2(0, cellSize.y + verticalLayout.spacing);
                }
            }
        }
    }

    /// <summary>
    /// 清空所有子项脚本
    /// </summary>
    public void ClearItems()
    {
        contentHeight = 0;
        for (int i = 0; i < items.Count; i++)
        {
            objectPool.RecycleObject(items[i]);
        }
        InitContent();
        items.Clear();
    }

    /// <summary>
    /// 删除所有的子项
    /// </summary>
    public void DestroyAllItems()
    {
        contentHeight = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
                Destroy(items[i]);
        }
        InitContent();
        items.Clear();
    }

    /// <summary>
    /// 转换为子项脚本列表
    /// </summary>
    public List<GameObject> Tolist()
    {
        return items;
    }

    public int indexOfItem(GameObject item)
    {
        return items.IndexOf(item);
    }

    public GameObject GetItem(int index)
    {
        return items[index];
    }

    void InitItem(RectTransform itemRect)
    {
        itemRect.transform.SetParent(contentRect.transform);
        itemRect.transform.localScale = Vector3.one;
        itemRect.transform.localPosition = new Vector3(itemRect.transform.localPosition.x, itemRect.transform.localPosition.y, 0);
    }

    public void SetOnScrollChangeListener(OnScrollChangeListener listener)
    {
        onScrollChangeListener = listener;
    }

    void UpdateScrollValue()
    {
        if (currentPosition != scrollRect.verticalNormalizedPosition)
        {
            currentPosition = scrollRect.verticalNormalizedPosition;
            if (onScrollChangeListener != null)
            {
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDrag(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDragEnd(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onScrollChangeListener != null)
        {
            onScrollChangeListener.OnScrollDragBegin(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition);
        }
    }
}
