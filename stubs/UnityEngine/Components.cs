// A stand-in for the Unity engine: the components, assets and services the scripts call. There is
// no renderer, sound device or physics engine behind them; they hold what the scripts set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = PlayerLoop.scene.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy);
                return go?.GetComponent<Camera>();
            }
        }

        // One screen pixel is one world unit; there is no projection.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        private float playedAt = -1f;

        public void Play()
        {
            playedAt = Time.time;
        }

        public bool isPlaying
        {
            get { return playedAt >= 0f && clip != null && (loop || Time.time < playedAt + clip.length); }
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture2D : Object
    {
        public FilterMode filterMode;
        private Color[] pixels;
        private int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public void Apply()
        {
            // There is no GPU to upload the pixels to.
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Rect, pivot and pixelsPerUnit are ignored here; Unity uses them to cut and scale the
            // sprite.
            return new Sprite { texture = texture };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader in this stub, unlike Unity, which returns null for a
            // shader it cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private Dictionary<string, int> ints = new Dictionary<string, int>();

        public Material(Shader shader)
        {
            name = shader?.name;
        }

        public void SetInt(string name, int value)
        {
            ints[name] = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
        public int sortingOrder;
        public Material material;
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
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

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3()); }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponent<Rigidbody2D>(); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0f)); }
        }
    }

    // Values are kept in a file beside the program, so they outlive it.
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, float> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out float value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        // A GameObject is loaded from Resources/<path>.prefab beside the build; it is not part of
        // the scene.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (typeof(T) != typeof(GameObject) || !File.Exists(file))
            {
                return null;
            }
            // The file only has to exist: the prefab is an empty object named after the path,
            // whereas Unity returns the saved prefab with its components and children.
            GameObject prefab = new GameObject(Path.GetFileName(path));
            PlayerLoop.scene.Remove(prefab);
            return prefab as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }
}
