// Stand-in for Unity's built-in components and services that the game touches: Camera (an
// orthographic 2D camera, one world unit per pixel unless tk2d scales it), Collider and
// BoxCollider (Raycast against the box), Renderer, the legacy Animation, AudioSource, GUIText,
// Gizmos, QualitySettings, SystemInfo, WWW and AddComponentMenu. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        internal float m_UnitsPerPixel = 1;

        /// <summary>
        /// The screen point is scaled out from the camera's own position, so screen (0, 0) lands on
        /// the camera and the ray always points along +z; in Unity the camera sits at the centre of
        /// the view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Ray(new Vector3(origin.x + position.x * m_UnitsPerPixel, origin.y + position.y * m_UnitsPerPixel, origin.z), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / m_UnitsPerPixel, d.y / m_UnitsPerPixel, d.z);
        }
    }

    public class Collider : Behaviour
    {
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>Hits when the ray, cast along z, passes through the box within maxDistance.</summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Here hitInfo stays empty, and the ray's direction and the box's rotation are
            // ignored; Unity fills in the hit point and distance.
            hitInfo = new RaycastHit();
            if (!enabled) return false;
            Vector3 c = transform.position;
            Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            if (Math.Abs(ray.origin.x - c.x) > Math.Abs(e.x) || Math.Abs(ray.origin.y - c.y) > Math.Abs(e.y)) return false;
            float distance = c.z - Math.Abs(e.z) - ray.origin.z;
            return distance <= maxDistance;
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
        internal AnimationClip m_Clip;
    }

    /// <summary>The legacy animation: a blank clip plays for half a second.</summary>
    public class Animation : MonoBehaviour, IEnumerable
    {
        const float ClipLength = 0.5f;
        List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_Time;

        public bool playAutomatically { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.name = newName;
            state.m_Clip = clip;
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(state);
        }

        public bool Play()
        {
            return m_States.Count > 0 && Play(m_States[0].name);
        }

        public bool Play(string animation)
        {
            AnimationState state = m_States.Find(s => s.name == animation);
            if (state == null || state.m_Clip == null) return false;
            m_Playing = state;
            m_Time = 0;
            return true;
        }

        public bool isPlaying { get { return m_Playing != null; } }

        void Update()
        {
            if (m_Playing == null) return;
            m_Time += Time.deltaTime * m_Playing.speed;
            if (m_Time >= ClipLength) m_Playing = null;
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.GetEnumerator();
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
        public Vector2 pixelOffset { get; set; }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static void SetQualityLevel(int index) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // On .NET Core, string.GetHashCode is randomised per process, so this identifier
            // changes from run to run; Unity's stays the same for a device.
            get { return Environment.MachineName.GetHashCode().ToString("x8"); }
        }
    }

    /// <summary>An HTTP GET; isDone once the answer or the error has arrived.</summary>
    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        Task<string> m_Task;

        public WWW(string url)
        {
            m_Task = s_Client.GetStringAsync(url);
        }

        public bool isDone { get { return m_Task.IsCompleted; } }
        public string error { get { return m_Task.IsCompleted && !m_Task.IsCompletedSuccessfully ? m_Task.Exception.GetBaseException().Message : null; } }
        public string text { get { return m_Task.IsCompletedSuccessfully ? m_Task.Result : string.Empty; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only the namespace is used (an unused using directive).</summary>
    internal static class Namespace
    {
    }
}
