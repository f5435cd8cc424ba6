/*
 * A Text that, on Start, registers in ChartManager.uITexts and loads its string from ChartManager
 * by textID; an empty textID keeps the authored text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : Text
{
    public string textID;

    protected override void Start()
    {
        base.Start();
        ChartManager.uITexts.Add(this);
        UpdateContent();
    }

    public void UpdateContent()
    {
        if (!string.IsNullOrEmpty(textID))
        {
            text = ChartManager.Instance.GetTextByID(textID);
        }        
    }
}
