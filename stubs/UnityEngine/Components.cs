// Stand-in for Unity's engine (UnityEngine): art, sound, animation, physics and rendering. Missing art is blank:
// assets are inert placeholders; AudioSource, Animator, CanvasGroup, ParticleSystem, Rigidbody and colliders keep the
// values set on them and otherwise do nothing (Animator.Play records the state; no physics is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void SetPixel(int x, int y, Color c) { }
        public void SetPixels(Color[] colors) { }
        public Color GetPixel(int x, int y) { return Color.white; }
        public void Apply() { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width, rect.height)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; shader = source.shader; }

        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public void SetColor(string name, Color value) { color = value; }
        public Color GetColor(string name) { return color; }
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { mainTexture = value; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }
        public float time { get; set; }

        /// <summary>The clips played, in order (nothing is heard).</summary>
        [NonSerialized] public readonly List<AudioClip> Played = new List<AudioClip>();

        public void Play() { isPlaying = true; Played.Add(clip); }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { Played.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>The animator controller asset of the blank scene.</summary>
    public class AnimatorController : RuntimeAnimatorController { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The last state played, or null.</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void Play(int stateNameHash) { }
        public void CrossFade(string stateName, float duration) { CurrentState = stateName; }
        public void Rebind() { }
        public void Update(float deltaTime) { }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = CurrentState, normalizedTime = 1f }; }
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
        public float scaleFactor = 1f;

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return UnityEngine.Object.FindObjectOfType<Camera>(); } }
        public Color backgroundColor;
        public float orthographicSize = 5f;
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void Sleep() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint GetContact(int index) { return contacts[index]; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }
}
