/*
 * Swaps the UI atlas and message fonts at runtime by pointing each reference asset's replacement
 * at a version loaded from a per-language Resources folder. Init builds parallel arrays, so index
 * i of FontName always pairs with index i of RefFont and ReplaceFont.
 */
using UnityEngine;

public class LanguageHandle : MonoBehaviour
{
    public       UIAtlas RefAtlas;
    public UIFont RefFont14b_msg;
    public UIFont RefFont18_msg;
    public UIFont RefFont18b_msg;
    public UIFont RefFont24b_msg;

    private      UIFont[] RefFont;
    private      GameObject ReplaceAtlas;
    private      GameObject[] ReplaceFont;
    private      string[] FontName;

    /// <summary>
    /// Points the reference atlas and fonts at those of the language, under UI/Atlas/&lt;type&gt;/.
    /// </summary>
    public void Init(LanguageInfo.LanguageType type)
    {
        // Example: a type named English gives UI/Atlas/English/, so the atlas loads from
        // UI/Atlas/English/Atlas.
        string folder = "UI/Atlas/" + type.ToString() + "/";
        // Order must match RefFont on the next line, because the loop pairs the two arrays by
        // index.
        FontName = new string[] { "Font14b_msg", "Font18_msg", "Font18b_msg", "Font24b_msg" };
        RefFont = new UIFont[] { RefFont14b_msg, RefFont18_msg, RefFont18b_msg, RefFont24b_msg };
        ReplaceFont = new GameObject[FontName.Length];
        ReplaceAtlas = Resources.Load(folder + "Atlas") as GameObject;
        // An unset reference is skipped and keeps its own assets.
        if (RefAtlas != null)
            RefAtlas.replacement = ReplaceAtlas.GetComponent<UIAtlas>();
        for (int i = 0; i < FontName.Length; i++)
        {
            ReplaceFont[i] = Resources.Load(folder + FontName[i]) as GameObject;
            if (RefFont[i] != null)
                RefFont[i].replacement = ReplaceFont[i].GetComponent<UIFont>();
        }
    }

    /// <summary>
    /// Start and Update are empty; all work happens in Init.
    /// </summary>
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
