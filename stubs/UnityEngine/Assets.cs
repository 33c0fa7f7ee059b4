// Stand-in for Unity's asset types: ScriptableObject (the game's data tables), TextAsset and the
// blank AudioClip and AnimationClip that replace missing art and sound.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }
}
