// Stand-in for what Unity draws and plays: Camera, renderers, materials, sprites, lights, particle
// systems, audio sources (plain data) and GUI.Label, whose texts the host shows for the frame.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                GameObject g = Engine.objects.Find(o => o.CompareTag("MainCamera") && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return g?.GetComponent<Camera>();
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// This does nothing here, since the stub keeps no particles.
        /// </summary>
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Position and style are ignored here; only the text is collected, whereas Unity draws it
        /// in that rectangle with that style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }
}
