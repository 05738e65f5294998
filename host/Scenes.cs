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
            // the build that is played: GAME_BUILD=Dev, Beta, Production or Demo (ScDebugManager.buildType), else the one in the data
            string build = Environment.GetEnvironmentVariable("GAME_BUILD");
            if (!string.IsNullOrEmpty(build)) settings["components"]["ScDebugManager"]["buildType"] = build;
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

        // A scene: root objects, each with components (by class name), a tag, a "position" [x, y(, z)], a physics "layer", the shape of
        // its colliders ("collider", SceneWiring.Place), values for this object's components ("set"), and child doors ([name, class] or
        // [name, class, {values}], for ScDoorController; several lists add up; "ScDoorStandard+BoxCollider2D": a door with the collider
        // that the player clicks, its "position" and "collider" among the values); "under": the name of an object of the loaded scenes that this one is
        // a child of (a button inside a window, a register's detector), made when the roots before it are wired.
        void Build(JObject spec)
        {
            var roots = new List<(GameObject, JObject, Func<GameObject>)>();
            var doorValues = new List<(Component, JObject)>();
            var placed = new List<(Func<GameObject>, JObject, JArray)>();
            foreach (var obj in spec.Properties())
            {
                var types = new List<Type>();
                Transform parent = null;
                var doors = new List<JArray>();
                string tag = null;
                JObject set = null;
                JArray position = null;
                string under = null;
                var place = new JObject();
                foreach (JToken part in (JArray)obj.Value)
                {
                    if (part is JObject options)
                    {
                        if (options["layer"] != null) place["layer"] = options["layer"];
                        if (options["collider"] != null) place["collider"] = options["collider"];
                        position = (JArray)options["position"] ?? position;
                        if (options["doors"] is JArray more) doors.AddRange(more.Cast<JArray>());
                        tag = (string)options["tag"] ?? tag;
                        // several "set"s (Scenes.json and the files of Scenes/) add up, the later ones winning
                        if (options["set"] is JObject moreSet) { if (set == null) set = new JObject(); set.Merge(moreSet); }
                        under = (string)options["under"] ?? under;
                    }
                    else types.Add(GameData.GameAssembly.GetType((string)part) ?? typeof(Object).Assembly.GetType((string)part, true));
                }
                if (under != null)
                {
                    string name = obj.Name;
                    GameObject made = null;
                    roots.Add((null, set, () => made = wiring.Make(name, ((GameObject)Object.FindObjectsOfType(typeof(GameObject), true).First(g => g.name == under)).transform, types.ToArray())));
                    placed.Add((() => made, place, position));
                    continue;
                }
                GameObject go = wiring.Make(obj.Name, parent, types.ToArray());
                if (tag != null) go.tag = tag;
                if (position != null) go.transform.position = SceneWiring.At(position);
                foreach (JArray door in doors)
                {
                    // [name, class] or [name, class, {values for this door}]; "Class+Collider": the door's components
                    Type[] doorTypes = ((string)door[1]).Split('+').Select(SceneWiring.TypeNamed).ToArray();
                    GameObject doorObj = wiring.Make((string)door[0], go.transform, doorTypes);
                    if (door.Count > 2 && door[2]["position"] is JArray doorAt) doorObj.transform.position = SceneWiring.At(doorAt);
                    if (door.Count > 2) doorValues.Add((doorObj.GetComponent(doorTypes[0]), (JObject)door[2]));
                    placed.Add((() => doorObj, door.Count > 2 ? (JObject)door[2] : null, null));
                }
                roots.Add((go, set, null));
                placed.Add((() => go, place, null));
            }
            foreach (var (go, set, later) in roots)
            {
                wiring.Wire(go ?? later(), 0, set);
            }
            foreach (var (door, values) in doorValues) data.Populate(door, values);
            // "layer": the physics layer of the object and all its parts (the player's colliders are on one that its own ray skips); "collider": their
            // shape; a part made under another object is put at its "position" in the world
            foreach (var (go, place, at) in placed)
            {
                if (at != null) go().transform.position = SceneWiring.At(at);
                SceneWiring.Place(go(), place);
            }
            wiring.LayOutPendingPrefabs();
        }
    }
}
