/*
 * Holds the jump gate and drives the dog: a tap while isJump is set launches it toward the next
 * platform, and GameOver halts it and counts a death.
 */
using UnityEngine;

/// <summary>
/// 游戏控制器
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public PlayerController playerController;
    /// <summary>
    /// 是否可以跳
    /// </summary>
    public bool isJump = false;
    public GameMode gamemode = GameMode.Endless;
    public GameObject[] backgrounds;

    void Awake()
    {
        // Set in Awake so other scripts' Start and trigger handlers can reach the controller.
        Instance = this;
    }

    void Start()
    {
        DataManager.Insatance.ResetData();
    }

    void Update()
    {
        if (isJump && Input.GetMouseButtonDown(0))
        {
            // Cleared before moving so one press gives one jump; a platform sets it again when the
            // dog lands.
            isJump = false;
            Vector3 direction = PlatformManager.Instance.currentPlatform.GetDirection();
            playerController.AlignDirection(direction);
            // Same speed, 12, as Platform.AutoMove.
            playerController.MoveTo(12, direction);
        }
    }

    public void GameOver()
    {
        isJump = false;
        playerController.MoveTo(0, Vector3.zero);
        DataManager.Insatance.AddDeadCount();
    }

    public void MoveCamera(float y)
    {
        Vector3 pos = Camera.main.transform.position;
        // Only y changes; x and the camera's z depth are kept.
        Camera.main.transform.position = new Vector3(pos.x, y, pos.z);
    }

    public void ChangeBackground(int index)
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Only the background at index is shown; an index outside the array hides them all.
            backgrounds[i].SetActive(i == index);
        }
    }
}
