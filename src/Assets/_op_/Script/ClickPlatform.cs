/*
 * Platform that, when the player lands, snaps the player to its centre, hides its content, and
 * launches the player toward the platform after the one set through PutValues. It sets
 * autoMoveCount to 3 so that the following landings continue automatically, turns jumping off and
 * switches the player's colour. Update, OnCreate and OnPlayerExit are overridden with empty
 * bodies, so the base behaviour for those does not run.
 */
using UnityEngine;

/// <summary>
/// 点击选择平台
/// </summary>
public class ClickPlatform : Platform {

    public int clickCount = 0;
    public GameObject content;

    int currentClickCount = 0;
    //选择后的平台
    Platform nextPlatform;

    protected override void Update()
    {
        
    }

    public override void OnCreate()
    {
        
    }
    protected override void OnPlayerEnter()
    {
        GameController.Instance.playerController.transform.position = transform.position;
        content.SetActive(false);
        // AutoMove reads nextPlatform, so PutValues must have supplied it before the player
        // arrives.
        AutoMove();
        GameController.Instance.playerController.autoMoveCount = 3;
        GameController.Instance.isJump = false;
        GameController.Instance.playerController.ChangeColor(true);
    }
    protected override void OnPlayerExit()
    {

    }

    public override void AutoMove()
    {
        // The direction is unnormalised and runs from this platform to the platform after
        // nextPlatform.
        Vector3 direction = PlatformManager.Instance.GetNextPlatform(nextPlatform).transform.position-transform.position;
        GameController.Instance.playerController.AlignDirection(direction);
        GameController.Instance.playerController.MoveTo(12, direction);
    }
    public override void PutValues(object value)
    {
        // Any value that is not a Platform becomes null through the as cast.
        nextPlatform =value as Platform;
        Debug.Log("1.."+ nextPlatform.transform.position);
    }
}
