/*
 * Loads the localized text rows for one language and looks them up by id. On first access,
 * Instance picks a language code from the system language, but a code saved under "lang" in
 * DataManager overrides it, and a code picked fresh is saved there. Loading reads the table named
 * "Text_" plus the code, then asks every registered UIText to refresh. SetLangText switches the
 * language and reloads without saving the choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表格数据管理器
/// </summary>
public class ChartManager{

    private static ChartManager instance;
    public static ChartManager Instance
    {
        get 
        {  
            if (instance==null)
            {
                instance = new ChartManager();
                Debug.LogError("long-----  " + Application.systemLanguage.ToString());
                // Matches by substring of the enum name, so variants such as ChineseSimplified and
                // ChineseTraditional both map to zh_CN. The first matching branch wins, and any
                // language not listed falls back to en_US.
                if (Application.systemLanguage.ToString().Contains("Chinese"))
                {
                    lang=lang_zh_CN;
                }
                else if (Application.systemLanguage.ToString().Contains("German")) { lang = lang_de; }
                else if (Application.systemLanguage.ToString().Contains("French")) { lang = lang_fr; }
                else if (Application.systemLanguage.ToString().Contains("Korean")) { lang = lang_ko; }
                else if (Application.systemLanguage.ToString().Contains("Indonesian")) { lang = lang_id; }
                else if (Application.systemLanguage.ToString().Contains("Spanish")) { lang = lang_es; }
                else if (Application.systemLanguage.ToString().Contains("Russian")) { lang = lang_ru; }
                else if (Application.systemLanguage.ToString().Contains("Turkish")) { lang = lang_tr; }
                else if (Application.systemLanguage.ToString().Contains("Portuguese")) { lang = lang_pt; }
                else if (Application.systemLanguage.ToString().Contains("Japanese")) { lang = lang_ja; }
                else if (Application.systemLanguage.ToString().Contains("Italian")) { lang = lang_it; }
                else if (Application.systemLanguage.ToString().Contains("Ukrainian")) { lang = lang_uk; }
                else
                {
                    lang = lang_en_US;
                }

                // An empty stored value counts as unset, so the detected code is persisted;
                // otherwise the stored code replaces the detected one.
                if (DataManager.Insatance.GetMateValue("lang")==string.Empty)
                {
                    DataManager.Insatance.SaveMateVale("lang", lang);
                }
                else
                {
                    lang = DataManager.Insatance.GetMateValue("lang");
                }
                // Runs after instance is assigned, so anything that reads Instance during loading
                // receives this object instead of building a second one.
                instance.InitTables();
            }

            return instance;
        }
    }
 
    private static string lang_zh_CN="zh_CN";
    private static string lang_en_US = "en_US";
    private static string lang_de = "de";
    private static string lang_es = "es";
    private static string lang_fr = "fr";
    private static string lang_hi = "hi";
    private static string lang_id = "id";
    private static string lang_it = "it";
    private static string lang_ja = "ja";
    private static string lang_ko = "ko";
    private static string lang_pt = "pt";
    private static string lang_ru = "ru";
    private static string lang_uk = "uk";
    private static string lang_tr = "tr";

    private static string lang=string.Empty;

    List<TextInfo> textInfos = new List<TextInfo>();

    /// <summary>
    /// Static, so UIText objects can register before the manager exists; all of them are refreshed
    /// on every table load.
    /// </summary>
    public static List<UIText> uITexts = new List<UIText>();
    public  void InitTables()
    {
        // Replaces the whole row list with the table for the current code.
        textInfos=TableFileReader.Instance.LoadToBean<TextInfo>("Text_" + lang);
        LoadLangText();
    }

    void LoadLangText()
    {
        for (int i = 0; i < uITexts.Count; i++)
        {
            uITexts[i].UpdateContent();
        }
    }

    public void SetLangText(string la)
    {
        // Not written to DataManager, so the next launch goes back to the saved or detected code.
        lang= la;
        InitTables();
    }

    /// <summary>
    /// Linear search in which the first row with a matching id wins; an unknown id returns an empty
    /// string.
    /// </summary>
    public string GetTextByID(string id)
    {
        string result=string.Empty;
        var finded=textInfos.Find((v1) => {
            return v1.id == id;
        });
        if (finded!=null)
        {
            result = finded.content;
        }
        return result;
    }
  
}

/// <summary>
/// 文本数据
/// </summary>
public class TextInfo
{
    public string id;
    public string content; 
}
