using UnityEngine;


public interface ADObjBase
{
    bool NeedInitial { get; set; }
    bool debug { get; set; }
    string Key { get; set; }
    void Init();
    void Deinit();
    /// <summary>
    /// 开启或关闭对象 displaytype:1-显示格子，2-显示占领斜线
    /// </summary>
    /// <param name="bValue">True or False</param>
    void Enable(bool bValue,int displaytype);
    float GetDensity();
}
