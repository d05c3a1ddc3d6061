// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts
// call, plus Engine, the engine's own part that loads a scene and runs its scripts frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with copies of its components into the loaded scene, placed where asked.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copy.Add(component.Copy());
            }
            copy.SetActive(original.activeSelf);
            copy.transform.SetPositionAndRotation(position, rotation);
            Engine.objects.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components)
            {
                Add((Component)Activator.CreateInstance(type));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // In this stub SetActive only sets the flag and calls nothing on the object's scripts,
            // unlike Unity, which also sends OnEnable or OnDisable and affects the object's
            // children.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// The turn about z in degrees, 0 to 360; the only rotation that a 2D game uses.
        /// </summary>
        public float turn;

        public Quaternion rotation
        {
            set
            {
                turn = 0;
                // The angle about z is twice atan2(z, w), turned to degrees; unlike Unity, the
                // stub's rotation has no getter.
                Rotate(new Vector3(0, 0, (float)(Math.Atan2(value.z, value.w) * 360 / Math.PI)));
            }
        }

        public void Rotate(Vector3 eulers)
        {
            // Only the z angle is applied and x and y are ignored, unlike Unity's Rotate, which
            // turns about all three axes; the result is wrapped into 0 to 360, so -90 gives 270.
            turn = ((turn + eulers.z) % 360 + 360) % 360;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first active object with a Camera is taken, unlike Unity, which looks for an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // This only adds the camera's position with no projection, unlike Unity, which maps
            // screen pixels through the camera's view; so (5, 10) with the camera at (5, 0) gives
            // (10, 10).
            return position + transform.position;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction: hits the active sprite whose 10 x 10 square around its position
        /// holds the point, else nothing.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and no collider is needed, unlike Unity, which hits only
            // objects with a Collider2D along the ray.
            GameObject hit = Engine.objects.FirstOrDefault(o => o.activeSelf && o.GetComponent<SpriteRenderer>() != null
                && Math.Abs(origin.x - o.transform.position.x) < 5 && Math.Abs(origin.y - o.transform.position.y) < 5);
            return new RaycastHit2D { transform = hit?.transform };
        }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            // Only the text is kept and the rectangle is ignored, unlike Unity, which draws the
            // label at that position.
            Engine.labels.Add(text);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int RandomRange(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        /// <summary>
        /// This is the running program's folder, unlike Unity, where dataPath is the project's
        /// Assets folder or the built game's data folder.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }

        /// <summary>
        /// No desktop here can open it, so the address is written to the console.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>
    /// The engine's own loop: the loaded scene's objects, frames, clicks, keys and the screen as text.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Builds scene N's objects as its scene file would hold them; prefabs are not among them.
        /// </summary>
        public static Func<int, GameObject[]> scenes;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<string> labels = new List<string>();
        internal static int? pending;
        static DateTime last = DateTime.Now;

        public static void Load(int index)
        {
            pending = null;
            objects = new List<GameObject>(scenes(index));
            labels.Clear();
            last = DateTime.Now;
            StartAll();
        }

        public static void Frame()
        {
            DateTime now = DateTime.Now;
            Time.deltaTime = (float)(now - last).TotalSeconds;
            last = now;
            labels.Clear();
            StartAll();
            Call("Update");
            Call("OnGUI");
            Input.down.Clear();
            if (pending != null)
            {
                Load(pending.Value);
            }
        }

        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Transform hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).transform;
            if (hit != null)
            {
                Call("OnMouseDown", hit.gameObject);
            }
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
        }

        public static string Screen()
        {
            Vector3 camera = Camera.main.transform.position;
            StringBuilder screen = new StringBuilder($"camera {camera.x},{camera.y}\n");
            var rows = objects.Where(o => o.activeSelf && o.GetComponent<SpriteRenderer>() != null)
                .GroupBy(o => o.transform.position.y - camera.y).OrderByDescending(row => row.Key);
            foreach (var row in rows)
            {
                screen.AppendLine(string.Join(" | ", row.OrderBy(o => o.transform.position.x).Select(o =>
                    $"{o.GetComponent<SpriteRenderer>().sprite.name} {o.transform.turn} ({o.transform.position.x - camera.x},{row.Key})")));
            }
            foreach (string label in labels)
            {
                screen.AppendLine("label " + label);
            }
            return screen.ToString();
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject only)
        {
            // Counted anew each step, as a Start may add objects.
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].activeSelf && (only == null || objects[i] == only))
                {
                    foreach (MonoBehaviour behaviour in objects[i].components.OfType<MonoBehaviour>().ToArray())
                    {
                        yield return behaviour;
                    }
                }
            }
        }

        static void StartAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours(null).Where(b => !b.started))
            {
                behaviour.started = true;
                Invoke(behaviour, "Start");
            }
        }

        static void Call(string method, GameObject only = null)
        {
            foreach (MonoBehaviour behaviour in Behaviours(only))
            {
                Invoke(behaviour, method);
            }
        }

        static void Invoke(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene replaces the loaded one once the current frame ends.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }
    }
}
