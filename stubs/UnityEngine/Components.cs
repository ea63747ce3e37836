// Stand-in for the Unity engine: sprites, the Animator (it remembers states, bools and triggers; there
// are no clips), audio, particles, canvas, camera and 2D colliders. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public float length { get { return 0f; } }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] string m_State = "";
        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        /// <summary>An Animator on an inactive object does not play.</summary>
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (gameObject.activeInHierarchy) m_State = stateName;
            else Debug.Log("Animator is not playing an AnimatorController: " + name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = m_State }; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        /// <summary>Nothing consumes a trigger: GetBool reads it as set.</summary>
        public void SetTrigger(string name) { m_Bools[name] = true; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public void Play() { m_Playing = isActiveAndEnabled; }
        public void Stop() { m_Playing = false; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public float planeDistance = 100;
    }

    /// <summary>Camera.main: a screen point is the same world point.</summary>
    public class Camera : Behaviour
    {
        internal static Camera s_Main;

        public static Camera main
        {
            get
            {
                if (s_Main == null)
                {
                    GameObject go = EngineHost.Prefab("Main Camera");
                    go.transform.position = new Vector3(0, 0, -10);
                    s_Main = go.AddComponent<Camera>();
                }
                return s_Main;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    /// <summary>A box around the object's position, sized by size times its scale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(scale, offset);
            return Math.Abs(point.x - centre.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(point.y - centre.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>Only the point query is made: the first active collider that holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D hit = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.OverlapPoint(origin));
            return new RaycastHit2D { collider = hit, point = origin };
        }
    }

    /// <summary>
    /// Stands in for the game's Android activity: every call is recorded in EngineHost.ActivityCalls,
    /// Call&lt;T&gt; answers default(T), and it never calls back by itself.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }

        void Record(string methodName, object[] args)
        {
            EngineHost.ActivityCalls.Add(args.Length == 0 ? methodName : methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
