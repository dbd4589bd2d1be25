// Stand-in for the Unity engine: blank assets with a name, and the components that keep what
// they were given to show or play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class Light : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material;

        /// <summary>
        /// Each clone gets its own material.
        /// </summary>
        internal override Component CloneFor(GameObject owner)
        {
            MeshRenderer clone = (MeshRenderer)base.CloneFor(owner);
            clone.material = new Material { name = material.name, color = material.color };
            return clone;
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Stand-in only: every clip played, in order.
        /// </summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }

        public void Play()
        {
            played.Add(clip);
        }
    }

    public class GUIStyle
    {
        public Font font;

        public static GUIStyle none => new GUIStyle();
    }

    /// <summary>
    /// A control that a frame drew: its texture's name, or the text of a label, and a toggle's
    /// value.
    /// </summary>
    public record Control(string texture, Rect position, bool? value, string text);

    public static class GUI
    {
        /// <summary>
        /// Stand-in only: what the last OnGUI pass drew.
        /// </summary>
        public static readonly List<Control> drawn = new List<Control>();

        /// <summary>
        /// True when the mouse is clicked inside position in this frame.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            drawn.Add(new Control(image.name, position, null, null));
            return Clicked(position);
        }

        /// <summary>
        /// Returns the flipped value when the mouse is clicked inside position in this frame.
        /// </summary>
        public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style)
        {
            if (Clicked(position))
            {
                value = !value;
            }
            drawn.Add(new Control(image.name, position, value, null));
            return value;
        }

        public static void Label(Rect position, string text)
        {
            drawn.Add(new Control(null, position, null, text));
        }

        /// <summary>
        /// The first control that the click falls in uses it up.
        /// </summary>
        static bool Clicked(Rect position)
        {
            if (Input.click is Vector2 point && position.Contains(point))
            {
                Input.click = null;
                return true;
            }
            return false;
        }
    }
}
