/*
 * Platform that starts a three-second countdown when the player lands on it. The countdown fills a
 * radial progress sprite through the material's _Angle value and calls GameController.GameOver
 * when time runs out. Leaving the platform first cancels the countdown and empties the ring.
 * Landing while autoMoveCount is above zero skips the countdown.
 */
using UnityEngine;

/// <summary>
/// 连击平台
/// </summary>
public class BoomPlatform : Platform
{
    /// <summary>
    /// 倒计时3s
    /// </summary>
    public SpriteRenderer progress360;

    public int second = 3;

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Stops any countdown still running, so a reinitialised platform cannot end the game from
        // an earlier landing.
        StopAllCoroutines();
        SpriteRenderer[] rens = GetComponents<SpriteRenderer>();
        foreach (SpriteRenderer item in rens)
        {
            item.color = Color.white;
        }
    }
    protected override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        if (GameController.Instance.playerController.autoMoveCount > 0)
        {
            return;
        }
        FlashCountDown();
    }

    protected override void OnPlayerExit()
    {
        base.OnPlayerExit();
        StopAllCoroutines();
        progress360.material.SetInt("_Angle", 0);
    }

    private void FlashCountDown()
    {
        float counter = 0f;
        StartCoroutine(HTimer.InTiming(3f, () =>
         {
             //数值变化
             counter += Time.deltaTime;
             // The angle grows linearly over the fixed 3 s; for example, 1.5 s in gives counter/3
             // = 0.5 and an angle of 180.
             progress360.material.SetInt("_Angle", (int)(360 * (counter / 3f)));
         }, () =>
         {
             Init();
             progress360.material.SetInt("_Angle", 0);
             GameController.Instance.GameOver();
         }));
    }

    private void OnDestroy()
    {
        if (GameController.Instance.playerController != null)
        {
            // Detaches the player's transform, so destroying this platform's hierarchy does not
            // take the player with it.
            GameController.Instance.playerController.transform.SetParent(null);
        }
    }
}
