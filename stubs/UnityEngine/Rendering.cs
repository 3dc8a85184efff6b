// Stand-in for the Unity engine, written from what src/ calls: sprites, renderers, the camera and audio
// (playing a sound prints it).
using System.Globalization;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Live<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1, _pitch = 1;
        public AudioClip clip;
        public float time;
        public bool loop;

        // As in the engine, a destroyed source throws when its volume or pitch is used.
        public float volume { get => Live(_volume); set => _volume = Live(value); }
        public float pitch { get => Live(_pitch); set => _pitch = Live(value); }
        float Live(float value) => this ? value : throw new MissingReferenceException("The AudioSource has been destroyed");

        public void Play() => Engine.Print(clip != null
            ? "sound: " + clip.name + " (volume " + volume.ToString("0.##", CultureInfo.InvariantCulture) + ")"
            : "sound: <none>");
    }
}
