// Stand-in for Unity's UnityEngine value types, attributes, IMGUI labels and the scene components
// that this project uses (Camera, Canvas, CanvasGroup, AudioSource). Not Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public override string ToString()
        {
            return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static Color red
        {
            get { return new Color { r = 1, a = 1 }; }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUILayout
    {
        /// <summary>
        /// Draws by adding the text to StandIn.Labels for this frame.
        /// </summary>
        public static void Label(string text, GUIStyle style)
        {
            // The style argument is ignored and nothing is drawn, unlike Unity, which lays the
            // label out with the style's font size and colour.
            StandIn.Labels.Add(text);
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first camera on an active object.
        /// </summary>
        public static Camera main
        {
            // No tag is checked here, unlike Unity, which gives the first enabled camera tagged
            // MainCamera.
            get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
        }
    }

    public class Canvas : Component
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool loop;
        public AudioClip clip;
        /// <summary>
        /// The stand-in's own, not Unity's: the clip that PlayOneShot played last, for the host to show.
        /// </summary>
        public AudioClip lastOneShot;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only a later Play without a clip turns isPlaying false again, unlike Unity, where it
            // clears when a non-looping clip ends.
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            // Only records the clip, unlike Unity, which plays it on top of the current one.
            lastOneShot = oneShot;
        }
    }
}
