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
        readonly JObject layout;
        public readonly JArray animationEvents;

        public Scenes(GameData data)
        {
            // Scenes.json, and the files of Scenes/ merged into it (scenes, values per class, animation events)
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
        // and child doors ([name, class], for ScDoorController).
        void Build(JObject spec)
        {
            var roots = new List<(GameObject, JObject)>();
            foreach (var obj in spec.Properties())
            {
                var types = new List<Type>();
                Transform parent = null;
                JArray doors = null;
                string tag = null;
                JObject set = null;
                foreach (JToken part in (JArray)obj.Value)
                {
                    if (part is JObject options)
                    {
                        doors = (JArray)options["doors"];
                        tag = (string)options["tag"];
                        set = (JObject)options["set"];
                    }
                    else types.Add(GameData.GameAssembly.GetType((string)part) ?? typeof(Object).Assembly.GetType((string)part, true));
                }
                GameObject go = wiring.Make(obj.Name, parent, types.ToArray());
                if (tag != null) go.tag = tag;
                if (doors != null)
                {
                    foreach (JArray door in doors)
                    {
                        wiring.Make((string)door[0], go.transform, GameData.GameAssembly.GetType((string)door[1], true));
                    }
                }
                roots.Add((go, set));
            }
            foreach (var (go, set) in roots)
            {
                wiring.Wire(go, 0, set);
            }
        }
    }
}
