// Stand-in for the Unity engine (UnityEngine): sprites, animation, input, 2D hits, the camera and
// gizmos. Nothing is drawn; what the game sets is kept so that the start can print it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A blank placeholder that keeps only its name.
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public sealed class SpriteRenderer : Component
    {
        Material ownMaterial;
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public string sortingLayerName = "Default";
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
    }

    public sealed class Canvas : Component
    {
        public string sortingLayerName = "Default";
    }

    // Play runs the clip that the start registered for a state, sending its events by name.
    public sealed class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public Dictionary<string, (float time, string function)[]> clips = new Dictionary<string, (float, string)[]>();
        (float time, string function)[] playing;
        float elapsed;
        int next;

        /// <summary>
        /// SetTrigger and SetBool only record values in this stub and no transition ever reads
        /// them, unlike Unity, where Animator parameters drive the controller's transitions.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void Play(string stateName)
        {
            clips.TryGetValue(stateName, out playing);
            elapsed = 0;
            next = 0;
        }

        public void StopPlayback() { playing = null; }

        internal void Advance(float delta)
        {
            if (playing == null) return;
            elapsed += delta;
            (float time, string function)[] clip = playing;
            while (playing == clip && next < clip.Length && clip[next].time <= elapsed)
            {
                string function = clip[next++].function;
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, function);
            }
            if (playing == clip && next == clip.Length) playing = null;
        }
    }

    public enum KeyCode { Escape }

    // Holds what the start set for the current frame.
    public static class Input
    {
        internal static Vector3 position;
        internal static bool down, up;
        internal static KeyCode? keyUp;

        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Only button 0 can read as pressed here, unlike Unity, which also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    public sealed class Camera
    {
        /// <summary>
        /// This stub always returns one fixed camera, unlike Unity, which finds the enabled camera
        /// tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main { get; } = new Camera();
        // The screen maps to the world one to one.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Component { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 point)
        {
            Vector3 centre = transform.position + (Vector3)offset;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Only a point test is made: the hits are the active boxes that hold the point.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Engine.ActiveObjects().SelectMany(go => go.components.OfType<BoxCollider2D>())
                .Where(box => box.Contains(origin)).Select(box => new RaycastHit2D { collider = box }).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction).FirstOrDefault();
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// This stub prints a line instead of drawing, unlike Unity, which draws the outline in the
        /// Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { Console.WriteLine("Gizmo: wire cube at " + center + " size " + size); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// This stub drops the header text, unlike Unity, which shows it above the field in the
        /// Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
