// Stand-in for the Unity engine's rendering, camera, audio and immediate-mode GUI components. No renderer or mixer
// is rebuilt: each component holds the state the scripts set and read (sprite, colour, sorting, text, clip, playing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class GUISkin : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;

        // The stand-in's own: the last clip started, for the host to check what was heard.
        public AudioClip lastPlayed { get; private set; }

        public bool isPlaying { get { return playing && !AudioListener.pause; } }

        public void Play()
        {
            playing = true;
            lastPlayed = clip;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) lastPlayed = clip;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled && go.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        /// <summary>
        /// Treats every camera as orthographic and unrotated, scaling by orthographicSize alone;
        /// Unity also applies the camera's rotation and, for a perspective camera, its projection.
        /// Example: size 5 at 1080 pixels high gives 10/1080 units per pixel.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - p.y) / UnitsPerPixel + pixelHeight / 2f, position.z - p.z);
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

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

    // Immediate-mode GUI: a label drawn in OnGUI is recorded for the frame, with its rectangle.
    public static class GUI
    {
        /// <summary>
        /// The style is ignored and nothing is drawn, unlike Unity, which draws the text in
        /// position.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (EngineHost.GuiLabels.Count > 100) EngineHost.GuiLabels.RemoveAt(0);
            EngineHost.GuiLabels.Add(text);
            if (EngineHost.GuiLabelRects.Count > 100) EngineHost.GuiLabelRects.RemoveAt(0);
            EngineHost.GuiLabelRects.Add(position);
        }
    }
}
