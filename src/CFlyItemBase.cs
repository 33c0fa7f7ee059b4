/*
 * Contract for a flying item: showing, per-frame update, gizmos, destruction.
 */
using UnityEngine;

public interface CFlyItemBase
{
    void Show(bool bShow);
    void OnDrawGizmos();
    void Update();
    Transform transform { get; }
    void Destroy();
    bool NeedDestroy { get; }
}
