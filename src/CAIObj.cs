public interface CAIObj
{
    //get move status of current object
    bool Moving { get; }

    /// <summary>
    /// Lowercase name matches the MonoBehaviour property, so a component can implement it directly.
    /// </summary>
    UnityEngine.Transform transform { get; }

    //set next move target
    void MoveThere(float x, float y);
}
