/*
 * Moves the dog each frame along a normalized direction at speed times baseSpeed, and turns it to
 * face where it travels.
 */
using UnityEngine;

/// <summary>
/// 狗
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// 剩余自动移动的平台数
    /// </summary>
    public int autoMoveCount = 0;
    public float baseSpeed = 1f;

    float speed;
    Vector3 direction;

    void Update()
    {
        // E.g. speed 12, baseSpeed 1 and deltaTime 0.02 move it 0.24 units per frame.
        transform.position += direction * speed * baseSpeed * Time.deltaTime;
    }

    /// <summary>
    /// 以speed向direction移动
    /// </summary>
    public void MoveTo(float speed, Vector3 direction)
    {
        this.speed = speed;
        // Normalizing makes speed alone set the rate; a zero vector stays zero and stops the dog.
        this.direction = direction.normalized;
    }

    public void AlignDirection(Vector3 direction)
    {
        transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
    }

    /// <summary>
    /// 自动移动时换颜色
    /// </summary>
    public void ChangeColor(bool movingByItself)
    {
        // Needs a SpriteRenderer on the same object.
        GetComponent<SpriteRenderer>().color = movingByItself ? Color.yellow : Color.white;
    }
}
