using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace GameHost
{
    // Unity's part: loads the game's data, registers its scenes, starts the first scene (MenuSplash), runs frames and
    // passes on the player's input, typed as lines:
    //   wait SECONDS | press MAP/ACTION [VALUE] | release MAP/ACTION | mouse X,Y|OBJECT | type [FIELD] TEXT | key <Device>/control | call TYPE[[OBJECT]].METHOD [ARGS: number, enum, asset or object name, x,y(,z), null...] | show TYPE[[OBJECT]][.MEMBER...] | show UnityEngine.TYPE.STATIC | find TYPE | scenes | quit
    public class Game
    {
        public const float Step = 1f / 30f;
        public readonly GameData data;
        readonly AnimationEvents animationEvents = new AnimationEvents();

        public Game(string dataFolder = null)
        {
            data = new GameData(dataFolder ?? GameData.FindDataFolder());
        }

        public void Boot()
        {
            EngineLoop.Reset();
            data.LoadAll();
            var scenes = new Scenes(data);
            scenes.RegisterAll();
            animationEvents.Load(scenes.animationEvents);
            SceneManager.LoadScene("MenuSplash");
        }

        public void Wait(float seconds)
        {
            for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += Step)
            {
                EngineLoop.Frame(Step);
                animationEvents.Check(Step, this);
            }
        }

        // Runs frames until the condition holds (or the time runs out); true if it held.
        public bool WaitUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            for (float t = 0; t < maxSeconds && !EngineLoop.QuitRequested; t += Step)
            {
                if (condition()) return true;
                Wait(Step);
            }
            return condition();
        }

        // the main menu is open and no scene is loading: the player can choose
        public bool MainMenuReady() =>
            ScUIManager.Instance != null && ScUIManager.Instance.GetWindowBhvr(Window.mainMenu).gameObject.activeInHierarchy
            && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);

        public static object Find(Type type)
        {
            PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            object found = instance?.GetValue(null);
            if (found is Object obj && obj != null) return found;
            // the one that is showing, if any
            var all = Object.FindObjectsOfType(type, true);
            return all.FirstOrDefault(o => o is Component c && c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
        }

        // "Type", "Type[objectName]" or "Type[N]": the object of that type, the one on the object so named (one slot, one trigger...), or the N-th showing
        public static object FindNamed(string spec, out Type type)
        {
            int open = spec.IndexOf('[');
            type = GameData.GameAssembly.GetType(open < 0 ? spec : spec.Substring(0, open), true);
            if (open < 0) return Find(type);
            string objectName = spec.Substring(open + 1, spec.Length - open - 2);
            // "Type[N]": the N-th of those showing (the boxes of a list, in the order they were made)
            if (int.TryParse(objectName, out int nth)) return Object.FindObjectsOfType(type, true).Where(o => o is Component c && c.gameObject.activeInHierarchy).ElementAtOrDefault(nth);
            var named = Object.FindObjectsOfType(type, true).Where(o => o.name == objectName).ToList();
            // one in the active scene first (a clone left in another scene has the same name), then one showing
            return named.FirstOrDefault(o => o is Component c && c.gameObject.activeInHierarchy && c.gameObject.scene == SceneManager.GetActiveScene())
                ?? named.FirstOrDefault(o => o is Component c && c.gameObject.activeInHierarchy) ?? named.FirstOrDefault();
        }

        public object Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            object named = FindNamed(target.Substring(0, dot), out Type type);
            string name = target.Substring(dot + 1);
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException(type.Name, name);
            object self = method.IsStatic ? null : named ?? throw new InvalidOperationException("No " + type.Name + " in the loaded scenes");
            object[] values = method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
            object result = method.Invoke(self, values);
            if (result is IEnumerator routine && self is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
            return result;
        }

        object Parse(string text, Type type)
        {
            if (type == typeof(string)) return text;
            // "null": no object (the pointer event data that a UI hover passes...)
            if (text == "null" && !type.IsValueType) return null;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return data.Resolve(text, type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                // the one in the scene before a prefab's of the same name
                var named = Object.FindObjectsOfType(type, true).Where(o => o.name == text).ToList();
                return named.FirstOrDefault(o => o is Component c ? c.gameObject.activeInHierarchy : o is GameObject g && g.activeInHierarchy) ?? named.FirstOrDefault();
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                return type == typeof(Vector2) ? (object)new Vector2(xyz[0], xyz[1]) : new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static object Member(object value, string path)
        {
            foreach (string part in path.Split('.', StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = value.GetType();
                FieldInfo field = null;
                for (Type b = t; b != null && field == null; b = b.BaseType)
                    field = b.GetField(part, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) { value = field.GetValue(value); continue; }
                PropertyInfo prop = t.GetProperty(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (prop != null) { value = prop.GetValue(value); continue; }
                if (value is IDictionary dict) { value = dict[dict.Keys.Cast<object>().First(k => k.ToString() == part)]; continue; }
                if (value is IList list) { value = list[int.Parse(part)]; continue; }
                MethodInfo method = t.GetMethod(part, Type.EmptyTypes) ?? throw new MissingMemberException(t.Name, part);
                value = method.Invoke(value, null);
            }
            return value;
        }

        public string Show(string what)
        {
            // a static value of the engine: UnityEngine.Time.timeScale, UnityEngine.AudioListener.pause
            int last = what.LastIndexOf('.');
            Type engine = what.StartsWith("UnityEngine.") ? typeof(Object).Assembly.GetType(what.Substring(0, last)) : null;
            if (engine != null) return Describe(engine.GetProperty(what.Substring(last + 1), BindingFlags.Static | BindingFlags.Public)?.GetValue(null));
            int dot = what.IndexOf('.');
            object value = FindNamed(dot < 0 ? what : what.Substring(0, dot), out Type type);
            if (value == null) return type.Name + ": none loaded";
            if (dot >= 0) value = Member(value, what.Substring(dot + 1));
            return Describe(value);
        }

        static string Path(Transform t) => t.parent == null ? t.gameObject.scene.name + ":" + t.name : Path(t.parent) + "/" + t.name;

        public static string Describe(object value)
        {
            if (value == null) return "null";
            if (value is Object obj && !(value is ScriptableObject) && !(value is MonoBehaviour)) return obj.ToString();
            // the game's own save resolver shows every field of the game's plain objects
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new ScSaveJsonResolver(),
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                MaxDepth = 6,
                Converters = { new NameOnlyConverter(value) },
                Error = (s, e) => e.ErrorContext.Handled = true,
            };
            return JsonConvert.SerializeObject(value, Formatting.Indented, settings);
        }

        public string Press(string action, string value, bool release)
        {
            var actions = ScInputManager.Instance.GetPlayerInputActions();
            var inputAction = actions.asset.FindAction(action, true);
            if (release) UnityEngine.InputSystem.InputSystem.Release(inputAction);
            else UnityEngine.InputSystem.InputSystem.Press(inputAction, ParseValue(value));
            return null;
        }

        // The player moves the mouse to a screen point "x,y", or over the named object (where the camera shows it).
        public string Mouse(string where)
        {
            Vector3 point = where.Contains(',') ? (Vector3)(Vector2)ParseValue(where)
                : Camera.main.WorldToScreenPoint(Object.FindObjectsOfType<Transform>().First(t => t.name == where).position);
            UnityEngine.InputSystem.Mouse.current.WarpCursorPosition(point);
            return null;
        }

        // The player types into the input field that has focus (else the one of the window in front, or the one showing), or
        // into the named one, as a keyboard would: the field takes focus, what it held is selected and replaced key by key,
        // each raising its value events.
        public string TypeText(string rest)
        {
            var fields = Object.FindObjectsOfType<TMPro.TMP_InputField>();
            int space = rest.IndexOf(' ');
            TMPro.TMP_InputField field = space > 0 ? fields.FirstOrDefault(f => f.name == rest.Substring(0, space)) : null;
            Transform front = ScUIManager.Instance != null && ScUIManager.Instance.currentWnd != null ? ScUIManager.Instance.currentWnd.transform : null;
            var inFront = fields.Where(f => front != null && f.transform.IsChildOf(front)).ToArray();
            if (field != null) rest = rest.Substring(space + 1).Trim();
            else field = fields.FirstOrDefault(f => f.isFocused) ?? (inFront.Length == 1 ? inFront[0] : fields.Length == 1 ? fields[0] : null);
            if (field == null) return "no input field has focus; showing: " + string.Join(", ", fields.Select(f => f.name));
            string text = rest.Length >= 2 && rest.StartsWith("\"") && rest.EndsWith("\"") ? rest.Substring(1, rest.Length - 2) : rest;
            if (!field.isFocused) field.ActivateInputField();
            if (field.text.Length > 0) field.text = "";
            foreach (char key in text) field.text += key;
            return null;
        }

        static object ParseValue(string value)
        {
            if (value == null) return null;
            string[] parts = value.Split(',');
            if (parts.Length == 2) return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        public string Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return null;
            string[] rest = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "wait": Wait(float.Parse(rest[0], CultureInfo.InvariantCulture)); return null;
                case "press": return Press(rest[0], rest.Length > 1 ? rest[1] : null, false);
                case "release": return Press(rest[0], null, true);
                case "call":
                    object result = Call(rest[0], rest.Skip(1).ToArray());
                    Wait(Step);
                    return result == null || result is IEnumerator ? null : Describe(result);
                case "show": return Show(rest[0]);
                case "find":
                    return string.Join("\n", Object.FindObjectsOfType(GameData.GameAssembly.GetType(rest[0]) ?? typeof(Object).Assembly.GetTypes().First(t => t.Name == rest[0]), true)
                        .Cast<Component>().Select(c => Path(c.transform) + (c.gameObject.activeInHierarchy ? "" : " (inactive)")));
                case "mouse": return Mouse(rest[0]);
                case "type": return TypeText(line.Trim().Substring(4).Trim());
                // the player presses a device's control, e.g. "<Keyboard>/n", while a rebinding waits for one
                case "key": return UnityEngine.InputSystem.InputSystem.CompletePendingRebind(rest[0]) ? null : "no rebinding took " + rest[0];
                case "scenes":
                    return string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name))
                        + " (active " + SceneManager.GetActiveScene().name + ")";
                case "quit": Application.Quit(); return null;
                default: return "unknown command: " + words[0];
            }
        }

        public static void Main(string[] args)
        {
            var game = new Game();
            game.Boot();
            // With no input, it plays from the splash to the main menu.
            game.WaitUntil(game.MainMenuReady, 30f);
            Console.WriteLine("> ready at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s: " + game.Execute("scenes"));
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    string output = game.Execute(line);
                    if (output != null) Console.WriteLine(output);
                }
                catch (Exception e)
                {
                    Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                    Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message + "\n" + string.Join("\n", (inner.StackTrace ?? "").Split('\n').Take(3)));
                }
            }
        }
    }

    // Writes a reference to another engine object as its name, so that a shown object does not pull in the whole scene.
    class NameOnlyConverter : JsonConverter
    {
        readonly object root;
        public NameOnlyConverter(object root) { this.root = root; }
        // an engine object by its name, an event by the names of its listeners' methods
        public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType) || typeof(Delegate).IsAssignableFrom(objectType);
        public override bool CanRead => false;
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => throw new NotSupportedException();
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is Delegate listeners) writer.WriteValue(string.Join(", ", listeners.GetInvocationList().Select(d => d.Method.Name)));
            else if (ReferenceEquals(value, root))
            {
                writer.WriteStartObject();
                foreach (FieldInfo field in UnityFieldResolver.SerializedFields(value.GetType()).Concat(value.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => !f.IsDefined(typeof(SerializeField)))).Distinct())
                {
                    writer.WritePropertyName(field.Name);
                    object v = field.GetValue(value);
                    if (v is Object o) writer.WriteValue(o == null ? null : o.name);
                    else serializer.Serialize(writer, v);
                }
                writer.WriteEndObject();
            }
            else writer.WriteValue(((Object)value) == null ? null : ((Object)value).name);
        }
    }
}
