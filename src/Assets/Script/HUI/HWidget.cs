/*
 * Sets a widget's draw order among its siblings and shows or hides its GameObject, also zeroing or
 * restoring a CanvasGroup's alpha and raycast blocking when one is assigned.
 */
using UnityEngine;

public class HUIWidget : MonoBehaviour
{

    public bool lastDisplay = false;//绘制节点是否一直保持最后一个
    protected CanvasGroup canvasGroup;//返回加载控件的对象


    public void SetDepth(int depth)
    {
        int childCount = transform.parent.childCount;
        if (lastDisplay)
        {
            this.transform.SetSiblingIndex(childCount);
        }
        else
        {
            // E.g. depth 9 with 4 children under the parent becomes 4, and depth -2 becomes 0.
            this.transform.SetSiblingIndex(Mathf.Clamp(depth, 0, childCount));//保持兄弟节点关系
        }
    }

    public virtual void Start()
    {
    }

    public void Init()
    {

    }

    public void HideWidget()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
        }
        this.gameObject.SetActive(false);

    }


    public void ShowWidget()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
        }
        this.gameObject.SetActive(true);
    }


}
