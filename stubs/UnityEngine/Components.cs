// Stand-in for Unity's engine (UnityEngine): art, sound, animation, physics and rendering. Missing art is blank:
// assets are inert placeholders; AudioSource, Animator, CanvasGroup, Rigidbody and colliders keep the values set on
// them and otherwise do nothing (Animator.Play records the state; no physics is simulated).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>The animator controller asset of the blank scene.</summary>
    public class AnimatorController : RuntimeAnimatorController { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>The last state played, or null.</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class Renderer : Component { }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }
}
