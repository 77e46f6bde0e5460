// The host side of the engine stand-in, which is not engine API: it loads a scene from a layout file,
// runs frames and presses keys. The start and the tests drive the game through these alone.
//
// The layout format: one GameObject a line, two spaces of indent for each level below its parent,
// '#' starts a comment line. "Name: Type Type Type.member=value" lists the object's components by their
// simple type name and sets a component's field or property to a one-word value. Every GameObject's
// transform is a RectTransform.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The scene's top objects.</summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>
        /// Replaces the scene with Scenes/name.layout beside the program: the old scene's behaviours are
        /// disabled and destroyed, time runs at its normal scale again, and the new scene's active
        /// behaviours wake.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject old in roots.ToArray())
                old.SetActive(false);
            foreach (MonoBehaviour old in Behaviours(roots.ToArray()))
                old.Destroy();
            roots.Clear();
            pressed.Clear();
            Time.timeScale = 1f;
            List<GameObject> loaded = Read(Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".layout"));
            Live(Behaviours(loaded.ToArray()), () => roots.AddRange(loaded));
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>Runs one frame: Start where it has not run yet, then Update, on every live behaviour.</summary>
        public static void RunFrame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Input.down = pressed;
            pressed = new HashSet<KeyCode>();
            MonoBehaviour[] behaviours = Behaviours(roots.ToArray());
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isLive && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isLive)
                    behaviour.Send("Update");
            }
            Input.down.Clear();
        }

        internal static MonoBehaviour[] Behaviours(params GameObject[] objects)
        {
            return objects.SelectMany(o => o.transform.GetComponentsInChildren<MonoBehaviour>(true)).ToArray();
        }

        /// <summary>
        /// Makes a change that may wake, enable or disable behaviours, then sends them Awake, OnEnable
        /// or OnDisable as the change asks.
        /// </summary>
        internal static void Live(MonoBehaviour[] behaviours, Action change)
        {
            bool[] wasLive = Array.ConvertAll(behaviours, b => b.isLive);
            change();
            for (int i = 0; i < behaviours.Length; i++)
                behaviours[i].Refresh(wasLive[i]);
        }

        /// <summary>Builds the objects of a layout file, outside the scene; returns its top objects.</summary>
        internal static List<GameObject> Read(string path)
        {
            List<GameObject> top = new List<GameObject>();
            List<GameObject> levels = new List<GameObject>();
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                    continue;
                int level = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = text.Split(':', 2);
                GameObject go = new GameObject(parts[0].Trim(), false);
                levels.RemoveRange(level, levels.Count - level);
                if (level == 0)
                    top.Add(go);
                else
                    go.transform.Attach(levels[level - 1].transform);
                levels.Add(go);

                foreach (string word in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] setting = word.Split('=', 2);
                    if (setting.Length == 1)
                    {
                        go.AddComponent(TypeNamed(word));
                        continue;
                    }
                    string[] member = setting[0].Split('.');
                    Component component = go.GetComponent(TypeNamed(member[0]));
                    PropertyInfo property = component.GetType().GetProperty(member[1]);
                    if (property != null)
                        property.SetValue(component, Parse(setting[1], property.PropertyType));
                    else
                    {
                        FieldInfo field = component.GetType().GetField(member[1]);
                        field.SetValue(component, Parse(setting[1], field.FieldType));
                    }
                }
            }
            return top;
        }

        private static object Parse(string value, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // Component types by simple name, from the engine and the game's assemblies beside the program.
        private static Type TypeNamed(string name)
        {
            if (types.TryGetValue(name, out Type known))
                return known;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly != typeof(Engine).Assembly && !assembly.GetReferencedAssemblies().Any(a => a.Name == "UnityEngine"))
                        continue;
                    Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                    if (type != null)
                        return types[name] = type;
                }
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        Assembly.LoadFrom(file);
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
            }
            throw new InvalidDataException("no component type " + name);
        }
    }
}
