// Stand-in for the game engine's camera, sprites, particles and sound (UnityEngine): they keep the
// values the game sets; nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.LiveObjects(false).Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// Camera rotation is ignored, and position.z comes back as the world z, unlike Unity,
        /// where z is the distance from the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float aspect = Screen.width / (float)Screen.height;
            return new Vector3(p.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// A blank sprite covers one unit square.
        /// </summary>
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                Vector3 size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(size.x * System.Math.Abs(s.x), size.y * System.Math.Abs(s.y), 0));
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        public MinMaxGradient startColor;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            private ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float startLifetimeMultiplier { get { return system.startLifetime; } set { system.startLifetime = value; } }

            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        /// <summary>
        /// Play, Stop and PlayOneShot do nothing in this stub, unlike Unity, which plays or stops
        /// the clip.
        /// </summary>
        public void Play() { }

        public void Stop() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public enum FontStyle { Normal, Bold }
}
