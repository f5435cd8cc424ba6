/*
 * Forwards this GameObject's 2D trigger enter, stay and exit callbacks to assignable delegates,
 * passing the other collider's GameObject, so another script can handle triggers on this object.
 */
using UnityEngine;
/// <summary>
/// 碰撞触发管理器
/// </summary>
public class ColliderEvent : MonoBehaviour 
{
    /// <summary>
    /// 触发进入
    /// </summary>
    public System.Action<GameObject> onTriggerEnterEvent;
    /// <summary>
    /// 触发停留
    /// </summary>
    public System.Action<GameObject> onTriggerStayEvent;
    /// <summary>
    /// 触发离开
    /// </summary>
    public System.Action<GameObject> onTriggerExitEvent;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // A null delegate means nobody is listening, and the callback is skipped.
        if(onTriggerEnterEvent!=null)
        {
            onTriggerEnterEvent(col.gameObject);
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        // Stay and exit also require a non-null collider before forwarding; enter checks only the
        // delegate.
        if (onTriggerStayEvent != null&&col!=null)
        {
            onTriggerStayEvent(col.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (onTriggerExitEvent != null&&col!=null)
        {
            onTriggerExitEvent(col.gameObject);
        }
    }
}
