using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameHost
{
    // Unity's part in loading assets: the game's ScriptableObjects are read from the plain JSON files of src/Data/Assets
    // (one array of {"type", "name", fields...} per file), references between assets by name, text files as TextAssets,
    // and art (sprites, clips, materials...) as blank placeholders.
    public class GameData
    {
        public static readonly Assembly GameAssembly = typeof(ScGameManager).Assembly;
        public readonly string root;
        public readonly Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();
        readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        public readonly JsonSerializer serializer;
        public Func<string, GameObject> prefabMaker;
        // prefabs laid out in an asset's data ({"$make": [...], "set": {...}}): made now, given their components once the scenes' wiring exists
        public readonly List<(GameObject prefab, JObject spec)> pendingPrefabs = new List<(GameObject, JObject)>();
        // parts that the scenes' wiring built for a record's field, referred to by "$made:N" while the record's values are read
        readonly List<GameObject> made = new List<GameObject>();
        public string Made(GameObject part)
        {
            made.Add(part);
            return "$made:" + (made.Count - 1);
        }
        GameObject prefabHolder;

        public GameData(string root)
        {
            this.root = root;
            serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new UnityFieldResolver(),
                Converters = { new AssetReferenceConverter(this) },
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            });
        }

        public static string FindDataFolder()
        {
            string env = Environment.GetEnvironmentVariable("GAME_CONTENT_DIR");
            if (!string.IsNullOrEmpty(env)) return env;
            string beside = Path.Combine(AppContext.BaseDirectory, "Data");
            return Directory.Exists(beside) ? beside : Path.Combine(Directory.GetCurrentDirectory(), "src", "Data");
        }

        public void LoadAll()
        {
            // the game's input actions asset, as its generated class PlayerInputActions carries it
            UnityEngine.InputSystem.InputActionAsset inputActions = new PlayerInputActions().asset;
            inputActions.name = "PlayerInputActions";
            assets.Add(inputActions.name, inputActions);
            var pending = new List<(ScriptableObject asset, JObject fields)>();
            foreach (string file in Directory.GetFiles(Path.Combine(root, "Assets"), "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (JObject entry in JArray.Parse(File.ReadAllText(file)))
                {
                    string typeName = (string)entry["type"];
                    Type type = GameAssembly.GetType(typeName) ?? typeof(Object).Assembly.GetType(typeName, true);
                    ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
                    asset.name = (string)entry["name"];
                    assets.Add(asset.name, asset);
                    entry.Remove("type");
                    entry.Remove("name");
                    pending.Add((asset, entry));
                }
            }
            foreach (var (asset, fields) in pending)
            {
                Populate(asset, fields);
                UnityFieldResolver.FillEmpty(asset);
            }
            // Unity calls Awake and OnEnable on an asset once it is loaded with its fields.
            foreach (var (asset, _) in pending)
            {
                Invoke(asset, "Awake");
                Invoke(asset, "OnEnable");
            }
        }

        static void Invoke(object target, string message)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(target, null);
        }

        public void Populate(object target, JObject fields)
        {
            using (JsonReader reader = fields.CreateReader())
            {
                serializer.Populate(reader, target);
            }
        }

        public IEnumerable<T> All<T>() where T : ScriptableObject => assets.Values.OfType<T>();

        public IEnumerable<ScriptableObject> All(Type type) => assets.Values.Where(type.IsInstanceOfType);

        public Object Resolve(string name, Type type)
        {
            // "$object:name": an object of the loaded scenes (a path that a scene's data names inside a list...)
            if (name.StartsWith("$object:"))
            {
                GameObject found = Object.FindObjectsOfType(typeof(GameObject), true).Cast<GameObject>().FirstOrDefault(g => g.name == name.Substring(8));
                return type == typeof(GameObject) ? found : found?.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) || type == typeof(ScriptableObject))
            {
                if (assets.TryGetValue(name, out ScriptableObject asset) && type.IsInstanceOfType(asset)) return asset;
                if (!typeof(UnityEngine.InputSystem.InputActionReference).IsAssignableFrom(type)) throw new InvalidDataException("No asset " + name + " of type " + type.Name);
            }
            if (type == typeof(GameObject) && name.StartsWith("prefab:"))
            {
                // an asset's prefab is given its components once the scenes' wiring exists
                if (prefabMaker == null) return PrefabFromSpec(new JObject { ["$make"] = new JArray(name.Substring(7).Split('+')), ["name"] = name.Substring(7).Split('+')[0] });
                return prefabMaker(name.Substring(7));
            }
            if (name.StartsWith("$made:"))
            {
                GameObject part = made[int.Parse(name.Substring(6))];
                return type == typeof(GameObject) ? part : typeof(Transform).IsAssignableFrom(type) ? part.transform : part.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                var text = new TextAsset(File.ReadAllText(Path.Combine(root, name)));
                text.name = Path.GetFileNameWithoutExtension(name);
                return text;
            }
            return Placeholder(name, type);
        }

        public GameObject PrefabFromSpec(JObject spec)
        {
            if (prefabHolder == null)
            {
                prefabHolder = new GameObject("Prefabs (data)");
                Object.DontDestroyOnLoad(prefabHolder);
                prefabHolder.SetActive(false);
            }
            var prefab = new GameObject((string)spec["name"] ?? "Prefab");
            prefab.transform.SetParent(prefabHolder.transform, false);
            pendingPrefabs.Add((prefab, spec));
            return prefab;
        }

        // Art, sound and other engine assets: an empty object of the asked type, named as the asset.
        public Object Placeholder(string name, Type type)
        {
            string key = type.FullName + "/" + name;
            if (!placeholders.TryGetValue(key, out Object obj))
            {
                ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
                obj = (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                obj.name = name;
                // an input action's reference ("Player/PrimaryAction") holds that action of the input actions asset
                if (obj is UnityEngine.InputSystem.InputActionReference reference && assets.TryGetValue("PlayerInputActions", out ScriptableObject actions)
                    && ((UnityEngine.InputSystem.InputActionAsset)actions).FindAction(name, false) is UnityEngine.InputSystem.InputAction action) reference.Set(action);
                placeholders[key] = obj;
            }
            return obj;
        }
    }

    // Unity serializes public fields and [SerializeField] private ones, of the class and its bases.
    public class UnityFieldResolver : DefaultContractResolver
    {
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || field.Name.Contains("<")) continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) yield return field;
                }
            }
        }

        // What Unity's serializer leaves in a field that the scene or asset does not set: empty arrays, lists and strings, and new plain records.
        public static object Empty(Type type)
        {
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsValueType) return null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            // (a serializable record with no parameterless constructor, such as a range of numbers, is made without one, as Unity does)
            if (type.IsSerializable && type.IsClass && type.Assembly == GameData.GameAssembly) return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            return null;
        }

        // Unity leaves no serialized field null: what the data does not give is empty.
        public static void FillEmpty(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) == null && Empty(field.FieldType) is object value) field.SetValue(target, value);
            }
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            if (objectType.Assembly == typeof(object).Assembly || objectType.Namespace == "System.Collections.Generic") return base.GetSerializableMembers(objectType);
            // the engine's plain values (vectors, colors): their public fields
            if (objectType.IsValueType && objectType.Assembly == typeof(Object).Assembly) return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
            return SerializedFields(objectType).Cast<MemberInfo>().ToList();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }

    // A reference to a UnityEngine.Object in the data is the asset's name.
    public class AssetReferenceConverter : JsonConverter
    {
        readonly GameData data;
        public AssetReferenceConverter(GameData data) { this.data = data; }
        public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            if (reader.TokenType == JsonToken.String) return data.Resolve((string)reader.Value, objectType);
            // an inline object: a placeholder of that type with its fields, or a prefab laid out as a scene part
            JObject fields = JObject.Load(reader);
            if (objectType == typeof(GameObject) && fields["$make"] != null) return data.PrefabFromSpec(fields);
            Object obj = data.Placeholder((string)fields["name"] ?? objectType.Name, objectType);
            fields.Remove("name");
            data.Populate(obj, fields);
            return obj;
        }
    }
}
