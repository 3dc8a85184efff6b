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

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;

        public void Play() => Engine.Print(clip != null
            ? "sound: " + clip.name + " (volume " + volume.ToString("0.##", CultureInfo.InvariantCulture) + ")"
            : "sound: <none>");
    }
}
