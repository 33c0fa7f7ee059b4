// Stand-in for the NGUI 2.x plug-in: widgets keep their state (text, spriteName, color,
// fillAmount, sliderValue, clipRange); UIButtonMessage sends its functionName to its target on its
// trigger; tweens run over their duration and send callWhenFinished to eventReceiver; UIGrid lays
// its children out; NGUITools helpers. Nothing is drawn: a blank sprite is 64 x 64.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color m_Color = Color.white;

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public Transform cachedTransform { get { return transform; } }

    /// <summary>
    /// This does nothing in the stub, unlike NGUI's widget, which adjusts its transform to whole
    /// pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public static readonly Vector2 BlankSize = new Vector2(64, 64);

    [SerializeField] string m_SpriteName = string.Empty;

    public UIAtlas atlas { get; set; }

    public string spriteName
    {
        get { return m_SpriteName; }
        set { m_SpriteName = value; }
    }

    /// <summary>Scales the widget to its sprite's size, which is the blank size for missing art.</summary>
    public override void MakePixelPerfect()
    {
        // Every sprite gets 64 x 64 here, whatever its atlas or spriteName, where NGUI takes the
        // size of the sprite from its atlas.
        transform.localScale = new Vector3(BlankSize.x, BlankSize.y, 1);
    }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
    [SerializeField] float m_FillAmount = 1;

    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = Mathf.Clamp01(value); }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string m_Text = string.Empty;

    public string text
    {
        get { return m_Text; }
        set { m_Text = value ?? string.Empty; }
    }
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

/// <summary>Sends functionName to eventReceiver when the value changes.</summary>
public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    [SerializeField] float m_Value = 1;

    public float sliderValue
    {
        get { return m_Value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == m_Value) return;
            m_Value = v;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, v);
        }
    }
}

/// <summary>Places its active children in a column of cellHeight (or a row of cellWidth).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
    public float cellHeight = 200;
    public bool horizontal;
    public bool repositionNow;

    void Update()
    {
        // Children move only after repositionNow is set, while NGUI's grid also lays them out when
        // it starts.
        if (!repositionNow) return;
        repositionNow = false;
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = horizontal ? new Vector3(cellWidth * i, 0, 0) : new Vector3(0, -cellHeight * i, 0);
            i++;
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject);
    }
}

/// <summary>Runs from 0 to 1 (or back) over duration seconds once enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// Only a single pass exists in this stub: NGUI's tweener also has Loop and PingPong styles and
    /// easing methods, which this stub lacks.
    /// </summary>
    public float duration = 1;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float m_Factor;
    int m_Direction = 1;

    public void Reset()
    {
        m_Factor = m_Direction < 0 ? 1 : 0;
        OnUpdate(m_Factor);
    }

    public void Play(bool forward)
    {
        m_Direction = forward ? 1 : -1;
        enabled = true;
    }

    void Update()
    {
        m_Factor += m_Direction * (duration > 0 ? Time.deltaTime / duration : 1);
        bool finished = m_Factor >= 1 || m_Factor <= 0;
        m_Factor = Mathf.Clamp01(m_Factor);
        OnUpdate(m_Factor);
        if (!finished) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, factor);
    }
}

public static class NGUITools
{
    /// <summary>An instance of prefab under parent, at its local origin and on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
        if (parent != null)
        {
            Vector3 scale = go.transform.localScale;
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = scale;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }

    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
