using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace GameHost
{
    // The game's scenes, built from its own classes and registered under their names with the stand-in's SceneManager.
    public class Scenes
    {
        readonly SceneWiring wiring;
        readonly GameData data;
        readonly JObject layout;
        public readonly JArray animationEvents;

        public Scenes(GameData data)
        {
            // Scenes.json, and the files of Scenes/ merged into it (scenes, values per class, animation events)
            this.data = data;
            JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(data.root, "Scenes.json")));
            string more = Path.Combine(data.root, "Scenes");
            foreach (string file in Directory.Exists(more) ? Directory.GetFiles(more, "*.json").OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0])
            {
                settings.Merge(JObject.Parse(File.ReadAllText(file)), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Concat });
            }
            wiring = new SceneWiring(data, (JObject)settings["components"]);
            layout = (JObject)settings["scenes"];
            animationEvents = (JArray)settings["animationEvents"];
        }

        public void RegisterAll()
        {
            foreach (var scene in layout.Properties())
            {
                JObject spec = (JObject)scene.Value;
                SceneManager.RegisterScene(scene.Name, _ => Build(spec));
            }
        }

        // A scene: root objects, each with components (by class name), a tag, values for this object's components ("set"),
        // and child doors ([name, class] or [name, class, {values}], for ScDoorController; several lists add up).
        void Build(JObject spec)
        {
            var roots = new List<(GameObject, JObject)>();
            var doorValues = new List<(Component, JObject)>();
            foreach (var obj in spec.Properties())
            {
                var types = new List<Type>();
                Transform parent = null;
                var doors = new List<JArray>();
                string tag = null;
                JObject set = null;
                foreach (JToken part in (JArray)obj.Value)
                {
                    if (part is JObject options)
                    {
                        if (options["doors"] is JArray more) doors.AddRange(more.Cast<JArray>());
                        tag = (string)options["tag"] ?? tag;
                        set = (JObject)options["set"] ?? set;
                    }
                    else types.Add(GameData.GameAssembly.GetType((string)part) ?? typeof(Object).Assembly.GetType((string)part, true));
                }
                GameObject go = wiring.Make(obj.Name, parent, types.ToArray());
                if (tag != null) go.tag = tag;
                foreach (JArray door in doors)
                {
                    // [name, class] or [name, class, {values for this door}]
                    GameObject doorObj = wiring.Make((string)door[0], go.transform, GameData.GameAssembly.GetType((string)door[1], true));
                    if (door.Count > 2) doorValues.Add((doorObj.GetComponent(GameData.GameAssembly.GetType((string)door[1], true)), (JObject)door[2]));
                }
                roots.Add((go, set));
            }
            foreach (var (go, set) in roots)
            {
                wiring.Wire(go, 0, set);
            }
            foreach (var (door, values) in doorValues) data.Populate(door, values);
        }
    }
}
