// A plain stand-in for the Unity engine, written for this project: objects, components, the ray
// test, input, the GUI and the frame loop, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> gDestroyed = new List<Object>();
        internal bool mGone;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.mGone;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // The object is gone at the end of the frame; a GameObject takes its components with it.
        public static void Destroy(Object o) => gDestroyed.Add(o);

        internal static void RemoveDestroyed()
        {
            foreach (var o in gDestroyed)
            {
                o.mGone = true;
                if (o is GameObject go)
                {
                    go.mComponents.ForEach(c => c.mGone = true);
                    GameObject.gScene.Remove(go);
                }
                else if (o is Component c)
                    c.gameObject.mComponents.Remove(c);
            }
            gDestroyed.Clear();
        }

        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.gScene.Where(go => go.active).SelectMany(go => go.mComponents)
                .Where(c => type.IsInstanceOfType(c)).ToArray();
    }

    public class GameObject : Object
    {
        // Every GameObject that has not been destroyed, in the order it was made.
        public static readonly List<GameObject> gScene = new List<GameObject>();
        internal readonly List<Component> mComponents = new List<Component>();

        public bool active = true;
        public int layer;
        public readonly Transform transform;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            gScene.Add(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            mComponents.Add(c);
            return c;
        }

        public Component AddComponent(string name) => AddComponent(Type.GetType("UnityEngine." + name, true));

        public Component GetComponent(Type type) =>
            type == typeof(Transform) ? transform : mComponents.FirstOrDefault(type.IsInstanceOfType);

        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component
    {
        internal bool mStarted;
    }

    // World position and rotation are kept as they are; parent is only a reference.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            var q = Quaternion.AngleAxis(degrees, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class Mesh : Object { }
    public class Material : Object { }
    public class PhysicMaterial : Object { }
    public class Font : Object { }
    public class Texture : Object { }
    public class MeshFilter : Component { public Mesh sharedMesh; }
    public class Renderer : Component { public Material material; }
    public class MeshRenderer : Renderer { }
    public class Light : Component { public float range = 10; }
    public class TextMesh : Component { public string text = ""; }
    public class Collider : Component { public PhysicMaterial material; }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        /// <summary>
        /// The mode is ignored and the amount is added to velocity or angularVelocity at once;
        /// unlike Unity, no step in this stub ever moves or turns the body by them.
        /// </summary>
        public void AddForce(Vector3 v, ForceMode mode) => velocity += v;
        public void AddTorque(Vector3 v, ForceMode mode) => angularVelocity += v;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // Nearest BoxCollider of an active object on a layer in the mask, leaving out boxes that
        // hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit,
            float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            // Unlike Unity, which casts against colliders of every shape, only BoxColliders are
            // tested here.
            foreach (var go in GameObject.gScene.Where(g => g.active && (layerMask >> g.layer & 1) != 0))
                foreach (var box in go.mComponents.OfType<BoxCollider>())
                {
                    var inverse = Quaternion.Inverse(go.transform.rotation);
                    var o = Axes(inverse * (origin - go.transform.position) - box.center);
                    var d = Axes(inverse * direction);
                    var half = Axes(box.size * 0.5f);
                    float near = 0, far = maxDistance;
                    bool inside = true;
                    for (int i = 0; i < 3; i++)
                    {
                        inside &= Math.Abs(o[i]) <= half[i];
                        if (d[i] == 0)
                        {
                            if (Math.Abs(o[i]) > half[i]) far = -1;
                            continue;
                        }
                        float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (!inside && near <= far && near < hit.distance)
                        hit = new RaycastHit { collider = box, point = origin + direction * near, distance = near };
                }
            return hit.collider != null;
        }

        static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1600 by 900 and settable, where Unity reports the size of the current window or
        /// screen.
        /// </summary>
        public static int width = 1600, height = 900;
        public static bool lockCursor;
    }

    // The host sets the input for each frame.
    public static class Input
    {
        public static int buttonDown = -1;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetMouseButtonDown(int button) => button == buttonDown;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
    }

    public enum ScaleMode { ScaleAndCrop }

    public class GUIStyle
    {
        public Font font;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { font = other.font; }
    }

    public class GUISkin
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
    }

    // Each pass records the text of what it draws, buttons in brackets; a button is true in the
    // pass in which the host pressed the button with its label.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color, contentColor, backgroundColor;
        public static string pressed;
        public static readonly List<string> drawn = new List<string>();

        public static void Box(Rect r, string text) => drawn.Add(text);
        public static void Label(Rect r, string text, GUIStyle style = null) => drawn.Add(text);
        /// <summary>
        /// Draws and records nothing, unlike Unity, so a texture never appears in the drawn list.
        /// </summary>
        public static void DrawTexture(Rect r, Texture t, ScaleMode mode, bool alphaBlend = true, float aspect = 0) { }

        public static bool Button(Rect r, string text)
        {
            drawn.Add("[" + text + "]");
            return text == pressed;
        }
    }

    // The engine's part: one call runs one frame for every MonoBehaviour on an active GameObject.
    public static class Engine
    {
        public static void Frame()
        {
            var behaviours = GameObject.gScene.Where(go => go.active)
                .SelectMany(go => go.mComponents).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.mStarted).ToList())
            {
                b.mStarted = true;
                Send(b, "Start");
            }
            // OnGUI runs twice, as an event pass that sees the pressed button and a repaint pass.
            foreach (var message in new[] { "FixedUpdate", "Update", "OnGUI", "OnGUI" })
            {
                if (message == "OnGUI") GUI.drawn.Clear();
                foreach (var b in behaviours)
                    if (b.gameObject.active) Send(b, message);
                if (message == "OnGUI") GUI.pressed = null;
            }
            Object.RemoveDestroyed();
            Input.buttonDown = -1;
        }

        /// <summary>
        /// Type.GetMethod without binding flags finds only public methods, so a private Start,
        /// Update or OnGUI is never called here, unlike Unity, which calls such messages whatever
        /// their access.
        /// </summary>
        static void Send(MonoBehaviour b, string message) =>
            b.GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(b, null);
    }
}
