// Stand-in for the 2D Toolkit 1.x plug-in: tk2dCamera (TargetResolution 960 x 640, ScaledResolution
// from the screen), sprites with a colour, flip and bounds, and animated sprites that play clips by
// name or id, advance with the frame loop, honour Paused and g_paused and call
// animationCompleteDelegate when a clip ends. Missing art is blank: a blank animation holds any
// clip that is asked for, one blank frame of half a second, and a blank sprite is 64 x 64 with a box
// collider of that size.
using System.Collections.Generic;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera inst;

    public Vector2 TargetResolution { get { return new Vector2(960, 640); } }

    /// <summary>The screen in world units: the target height, and the width that the aspect gives.</summary>
    public Vector2 ScaledResolution
    {
        get { return new Vector2(Screen.width * TargetResolution.y / Screen.height, TargetResolution.y); }
    }

    void Awake()
    {
        inst = this;
        if (camera != null) camera.m_UnitsPerPixel = TargetResolution.y / Screen.height;
    }
}

public class tk2dSpriteDefinition
{
    public Vector3[] colliderVertices;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions;

    internal static tk2dSpriteCollectionData s_Blank;

    /// <summary>One blank sprite with a box collider: centre, then half extents.</summary>
    internal static tk2dSpriteCollectionData Blank
    {
        get
        {
            if (s_Blank == null)
            {
                s_Blank = new tk2dSpriteCollectionData();
                tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
                definition.colliderVertices = new Vector3[] { Vector3.zero, new Vector3(tk2dBaseSprite.BlankSize / 2, tk2dBaseSprite.BlankSize / 2, 0) };
                s_Blank.spriteDefinitions = new tk2dSpriteDefinition[] { definition };
            }
            return s_Blank;
        }
    }
}

public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
}

public class tk2dSpriteAnimationClip
{
    internal string name;
    public tk2dSpriteAnimationFrame[] frames;
    internal float fps = 2;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    [SerializeField] List<tk2dSpriteAnimationClip> m_Clips = new List<tk2dSpriteAnimationClip>();

    public tk2dSpriteAnimationClip[] clips
    {
        get
        {
            if (m_Clips.Count == 0) GetClipIdByName("default");
            return m_Clips.ToArray();
        }
    }

    /// <summary>A blank animation holds whatever clip is asked for.</summary>
    internal int GetClipIdByName(string name)
    {
        int id = m_Clips.FindIndex(c => c.name == name);
        if (id >= 0) return id;
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        tk2dSpriteAnimationFrame frame = new tk2dSpriteAnimationFrame();
        frame.spriteCollection = tk2dSpriteCollectionData.Blank;
        clip.frames = new tk2dSpriteAnimationFrame[] { frame };
        m_Clips.Add(clip);
        return m_Clips.Count - 1;
    }

    internal tk2dSpriteAnimationClip GetClip(int id)
    {
        return m_Clips[id];
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public const float BlankSize = 64;

    [SerializeField] Color m_Color = Color.white;
    [SerializeField] Vector3 m_Scale = Vector3.one;

    public tk2dSpriteCollectionData Collection { get; set; }
    int m_SpriteId;

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public void SetSprite(int newSpriteId)
    {
        m_SpriteId = newSpriteId;
    }

    /// <summary>Sets the sprite up; a sprite with a box collider gets a BoxCollider of its size.</summary>
    public void Build()
    {
        if (GetComponent<BoxCollider>() == null)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(BlankSize, BlankSize, 1);
        }
    }

    public void FlipX()
    {
        m_Scale.x = -m_Scale.x;
    }

    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(BlankSize * m_Scale.x, BlankSize * m_Scale.y, 0));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

    public static bool g_paused;

    public tk2dSpriteAnimation anim;
    public AnimationCompleteDelegate animationCompleteDelegate;
    public AnimationEventDelegate animationEventDelegate;

    int m_ClipId = -1;
    float m_ClipTime;
    bool m_Playing;

    public bool Paused { get; set; }

    public int GetClipIdByName(string name)
    {
        return anim.GetClipIdByName(name);
    }

    public void Play(string name)
    {
        Play(GetClipIdByName(name), 0);
    }

    public void Play(string name, float clipStartTime)
    {
        Play(GetClipIdByName(name), clipStartTime);
    }

    public void Play(int clipId, float clipStartTime)
    {
        tk2dSpriteAnimationClip clip = anim.GetClip(clipId);
        m_ClipId = clipId;
        m_ClipTime = clipStartTime;
        m_Playing = true;
        SetSprite(clip.frames[0].spriteId);
    }

    void Update()
    {
        if (!m_Playing || Paused || g_paused) return;
        tk2dSpriteAnimationClip clip = anim.GetClip(m_ClipId);
        m_ClipTime += Time.deltaTime;
        if (m_ClipTime < clip.frames.Length / clip.fps) return;
        m_Playing = false;
        if (animationCompleteDelegate != null) animationCompleteDelegate(this, m_ClipId);
    }
}

public class tk2dBatchedSprite
{
    public Color color;
}

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
    public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];

    public void Build()
    {
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
    public Color color;

    public void Commit()
    {
    }
}

namespace tk2dRuntime.TileMap
{
    /// <summary>Only the namespace is used (an unused using directive).</summary>
    internal static class Namespace
    {
    }
}
