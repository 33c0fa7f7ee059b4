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

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
