/*
 * A platform becomes the manager's current platform whenever any collider enters its trigger, and
 * it snaps the dog to its centre. It then either stops the dog and allows a jump or, while
 * auto-move credits remain, sends it straight on. Start routes into OnCreate and Init into OnInit,
 * and the virtual hooks let subtypes change each step.
 */
using UnityEngine;

/// <summary>
/// 平台类型
/// </summary>
public enum PlatformType
{
    Normal,
    Delay,
    Click,
    Boom,
}

/// <summary>
/// 普通平台，其他平台的基类
/// </summary>
public class Platform : MonoBehaviour
{
    public PlatformType platformType;

    protected virtual void Start()
    {
        OnCreate();
    }

    protected virtual void Update()
    {
    }

    public virtual void OnCreate()
    {
    }

    /// <summary>
    /// 重置平台
    /// </summary>
    public void Init()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Set before OnPlayerEnter so overrides, and GetDirection, already see this platform as
        // current.
        PlatformManager.Instance.currentPlatform = this;
        OnPlayerEnter();
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        OnPlayerExit();
    }

    /// <summary>
    /// 狗进入此平台：停下，可以跳；自动移动时继续前进
    /// </summary>
    protected virtual void OnPlayerEnter()
    {
        PlayerController player = GameController.Instance.playerController;
        player.transform.position = transform.position;
        if (player.autoMoveCount > 0)
        {
            // Trace with autoMoveCount 2: this platform sends the dog on and lowers the count to
            // 1. The next lowers it to 0 and restores white, and the third stops the dog and sets
            // isJump.
            AutoMove();
            if (player.autoMoveCount == 0)
            {
                player.ChangeColor(false);
            }
            return;
        }
        // A zero vector normalizes to zero, so this halts the dog.
        player.MoveTo(0, Vector3.zero);
        GameController.Instance.isJump = true;
    }

    /// <summary>
    /// 狗离开此平台
    /// </summary>
    protected virtual void OnPlayerExit()
    {
    }

    /// <summary>
    /// 自动移动到下一个平台
    /// </summary>
    public virtual void AutoMove()
    {
        PlayerController player = GameController.Instance.playerController;
        Vector3 direction = GetDirection();
        player.AlignDirection(direction);
        player.MoveTo(12, direction);
        player.autoMoveCount--;
    }

    public virtual void PutValues(object value)
    {
    }

    /// <summary>
    /// 默认朝向：-1 左上，1 右上，0 正上
    /// </summary>
    public virtual void SetDefaultPointDirection(int direction)
    {
        // y stays 1, so -1 and 1 tilt 45 degrees left or right, and 0 points straight up.
        SetPointDirection(new Vector3(direction, 1, 0));
    }

    public void SetPointDirection(Vector3 direction)
    {
        transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
    }

    /// <summary>
    /// 获取下一个方向
    /// </summary>
    public virtual Vector3 GetDirection()
    {
        // Needs a next platform; on the last platform GetNextPlatform returns null.
        return PlatformManager.Instance.GetNextPlatform(this).transform.position - transform.position;
    }
}
