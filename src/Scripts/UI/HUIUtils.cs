/*
 * Paging helpers: evenly spaced page points from 0 to 1, and snapping a value to the nearest of
 * them.
 */
using UnityEngine;

public class HUIUtils
{
    /// <summary>
    /// 把0到1 等分为count个页码点
    /// </summary>
    public static float[] SplitNumToRange(int count)
    {
        float[] points = new float[count];
        for (int i = 0; i < count; i++)
        {
            // count 5 gives 0, 0.25, 0.5, 0.75, 1; Max keeps count 1 from dividing by zero, giving
            // just 0.
            points[i] = (float)i / Mathf.Max(count - 1, 1);
        }
        return points;
    }

    /// <summary>
    /// 获取离value最近的页码点
    /// </summary>
    public static float LimitDistence(float value, float[] points)
    {
        float nearest = points[0];
        for (int i = 1; i < points.Length; i++)
        {
            // Strict less-than keeps the earlier point on a tie; points must not be empty.
            if (Mathf.Abs(points[i] - value) < Mathf.Abs(nearest - value))
                nearest = points[i];
        }
        return nearest;
    }
}
