// Stand-in for the Unity engine (not the engine): the built-in components and assets that the scripts
// use. Nothing is drawn or simulated beyond what the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }
    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>A shader that exists in the build, found by Find under its name.</summary>
        public Shader(string name) { this.name = name; shaders[name] = this; }
        public static Shader Find(string name) { return shaders.TryGetValue(name, out Shader s) && s ? s : null; }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<int, float>(source.floats);
        }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool ownCopies;

        /// <summary>Reading gives this renderer its own copies of its materials, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownCopies) { m_Materials = m_Materials.Select(m => m == null ? null : new Material(m)).ToArray(); ownCopies = true; }
                return m_Materials;
            }
        }
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { m_Materials = new[] { value }.Concat(m_Materials.Skip(1)).ToArray(); ownCopies = false; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits the colliders of the object that the host's pointer is on.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            GameObject over = Input.pointerObject;
            if (!over || !over.activeInHierarchy) return new RaycastHit[0];
            return over.GetComponents<Collider>().Select(c => new RaycastHit { collider = c }).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public class Light : Behaviour { public float intensity = 1f; }

    public class ParticleSystem : Component
    {
        /// <summary>Seconds the effect lives after its object becomes active.</summary>
        public float duration = 1f;
        float startTime;
        internal override void EngineEnable() { startTime = Time.time; }
        public bool IsAlive() { return enableCalled && Time.time - startTime < duration; }
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>Torque around the body's own axes; as an acceleration it ignores mass.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>Editor drawing; with no scene view there is nothing to draw on.</summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // ---- animation

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public enum WrapMode { Once, Loop }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return clipEvents.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); clipEvents.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    /// <summary>Holds the states' clips, one per state, named as the state. A clip named like a bool
    /// parameter plays, looping, while that parameter is true: the controller's transitions, reduced.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips;
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        AnimationClip clip;
        bool looping;
        float clipTime;
        int nextEvent;

        public float playbackTime { get; set; }
        /// <summary>True while the playing clip still has events to send.</summary>
        public bool hasPendingEvents { get { return clip != null && nextEvent < clip.events.Length; } }

        /// <summary>Without a time, a state that is already playing plays on; a state that the controller
        /// lacks is not entered.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (runtimeAnimatorController?.animationClips.Any(c => c.name == stateName) != true) { Debug.LogWarning("No animator state " + stateName); return; }
            if (float.IsNegativeInfinity(normalizedTime) && stateName == state) return;
            Enter(stateName, false, Math.Max(0f, normalizedTime));
        }

        void Enter(string stateName, bool loop, float normalizedTime)
        {
            state = stateName;
            clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == stateName);
            looping = loop || clip?.wrapMode == WrapMode.Loop;
            clipTime = clip == null ? 0f : normalizedTime * clip.length;
            nextEvent = clip == null ? 0 : clip.events.Count(e => e.time < clipTime);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            bool hasClip = runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Any(c => c.name == name);
            if (value && hasClip && state != name) Enter(name, true, 0f);
            else if (!value && state == name) Enter(null, false, 0f);
        }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        // Plays the clip on and sends each event whose time is reached to this object.
        internal void Advance(float deltaTime)
        {
            if (clip == null) return;
            clipTime += deltaTime;
            AnimationEvent[] clipEvents = clip.events;
            AnimationClip playing = clip;
            while (clip == playing && nextEvent < clipEvents.Length && clipEvents[nextEvent].time <= clipTime)
                gameObject.SendMessage(clipEvents[nextEvent++].functionName, null, SendMessageOptions.RequireReceiver);
            if (clip != playing || clipTime < clip.length) return;
            if (looping && clip.length > 0) { clipTime -= clip.length; nextEvent = 0; }
            else
            {
                // A clip that has played out goes back to the state of a bool that is set, else to rest.
                string back = bools.FirstOrDefault(b => b.Value && runtimeAnimatorController.animationClips.Any(c => c.name == b.Key)).Key;
                Enter(back, back != null, 0f);
            }
        }
    }

    // ---- audio

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays its clip for the clip's length in real time (not scaled), then stops unless looping.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public bool loop;
        bool playing, paused;
        float position, delay;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; playing = false; } }
        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return position; } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delaySeconds)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = m_Clip != null;
            paused = false;
            position = 0f;
            delay = delaySeconds;
        }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }

        internal override void EngineDisable() { playing = false; }
        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            if (delay > 0f) { delay -= deltaTime; return; }
            position += deltaTime;
            if (position < m_Clip.length) return;
            if (loop && m_Clip.length > 0f) position %= m_Clip.length;
            else { playing = false; position = 0f; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (Application.isPlaying) Object.Destroy(obj); else Object.DestroyImmediate(obj);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>One machine plays both sides here, so every behaviour is on the server and local.</summary>
    public class NetworkBehaviour : MonoBehaviour { }
    public sealed class SyncVarAttribute : System.Attribute { }
    public sealed class CommandAttribute : System.Attribute { }
}
