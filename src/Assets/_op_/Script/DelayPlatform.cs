/*
 * Platform that slows the player near it and on it. Entering its border trigger drops baseSpeed to
 * 0.1 and animates the border's scale, landing sets baseSpeed to 0.3 and adds a point, and leaving
 * either the border or the platform restores baseSpeed to 1. Outside auto-move, a landing enables
 * jumping, bumps the hold counter and picks a sound from it. During auto-move, a landing snaps the
 * player to this platform and sends them on. Its pointer faces the next platform, and its border
 * is turned to face away from the previous one.
 */
using UnityEngine;

/// <summary>
/// 停留平台
/// </summary>
public class DelayPlatform : Platform
{
    public GameObject corePoint; 
    public Transform border;
    public ColliderEvent borderCollider;

    public float delayTime = 0.5f;

    protected override void Start()
    {
        base.Start();
        // Assigning the handlers replaces any earlier ones, so these are the only listeners on the
        // border trigger.
        borderCollider.onTriggerEnterEvent = OnPlayerEnterBorder;
        borderCollider.onTriggerExitEvent = OnPlayerExitBorder;
    }

    public void OnPlayerEnterBorder(GameObject go)
    {
        GameController.Instance.playerController.baseSpeed = 0.1f;
        float baseScale = 1.5f;
        float counter = 0f;
        // Each tick sets the scale to 1.5 minus 0.75 times the elapsed fraction; halfway through
        // 0.5 s that is 1.5 − 0.375 = 1.125. baseScale is put back to 1.5 afterwards, so the
        // subtraction does not build up between ticks.
        StartCoroutine(HTimer.InTiming(delayTime, () =>
        {
            counter += Time.deltaTime;
            baseScale -= 0.75f * (counter / delayTime);
            border.localScale = Vector3.one * baseScale;
            baseScale = 1.5f;
        }, () =>
        {
        }));
    }

    public void OnPlayerExitBorder(GameObject go)
    {
        GameController.Instance.playerController.baseSpeed = 1f;
    }

    protected override void Update()
    {
    }

    protected override void OnInit()
    {
    }

    public override void SetDefaultPointDirection(int direction)
    {
        base.SetDefaultPointDirection(direction);
        // Runs after the base default, so the pointer ends up aimed at the next platform.
        SetPointDirection(PlatformManager.Instance.GetNextPlatform(this).transform.position - transform.position);
        // Rotates the border by the turn that maps transform.up onto the direction from the
        // previous platform to this one.
        borderCollider.transform.rotation = Quaternion.FromToRotation(transform.up, transform.position - PlatformManager.Instance.GetFrontPlatform(this).transform.position);
    }
    /// <summary>
    /// 狗进入此平台
    /// </summary>
    protected override void OnPlayerEnter()
    {

        // The point is added on every landing, including landings during auto-move.
        DataManager.Insatance.AddScore(1);
        //改变显示状态
        corePoint.GetComponent<SpriteRenderer>().color = Color.black;
        GameController.Instance.playerController.baseSpeed = 0.3f;
        GameController.Instance.MoveCamera(transform.position.y);
        // During auto-move the player is placed here and forwarded; the colour is reset only if
        // autoMoveCount reads zero after AutoMove.
        if (GameController.Instance.playerController.autoMoveCount > 0)
        {
            GameController.Instance.playerController.transform.position = transform.position;
            AutoMove();
            if(GameController.Instance.playerController.autoMoveCount == 0)
            {
                GameController.Instance.playerController.ChangeColor(false);
            }
            return;
        }
        GameController.Instance.isJump = true;
        HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGUID>().StartGUID3();
        DataManager.Insatance.deleycount++;
        // The sound name uses the hold count clamped to 1..7, so a count of 9 plays dash_time_7.
        AudioManager.Instance.PlayAudioClip("dash_time_" + Mathf.Clamp(DataManager.Insatance.deleycount, 1, 7), 1);
        Platform p = PlatformManager.Instance.GetNearDestroyPlatform();
        if (p != null)
        {
            // The hold achievement is checked only when PlatformManager's near-destroy platform
            // exists and is also a delay platform.
            if (p.platformType == PlatformType.Delay)
            {
                Debug.Log(DataManager.Insatance.deleycount);
                SDKManager.Instance.CheckHoldAchievement(DataManager.Insatance.deleycount);
            }
        }
    }
    /// <summary>
    /// 狗离开此平台
    /// </summary>
    protected override void OnPlayerExit()
    {
        base.OnPlayerExit();
        //改变显示模式
        corePoint.GetComponent<SpriteRenderer>().color = Color.white;
        GameController.Instance.playerController.baseSpeed = 1f;
    }

    /// <summary>
    /// 获取下一个方向
    /// </summary>
    public override Vector3 GetDirection()
    {
        // Measured from the player's current position, not from this platform's centre.
        return PlatformManager.Instance.GetNextPlatform(this).transform.position - GameController.Instance.playerController.transform.position;
    }
}
