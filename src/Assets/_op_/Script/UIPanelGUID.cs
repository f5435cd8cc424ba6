using UnityEngine;

/// <summary>
/// 新手引导
/// </summary>
public class UIPanelGUID : UIPanel
{
    public GameObject guid3;

    /// <summary>
    /// 显示第三步提示
    /// </summary>
    public void StartGUID3()
    {
        guid3.SetActive(true);
    }
}
