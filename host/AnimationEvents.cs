using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace GameHost
{
    // Animation events: Unity calls a receiver's method when a clip ends: a clip that a trigger started, a clip that plays
    // when its object is switched on, or a timeline that plays. The stand-in plays no clips, so the host calls the receiver
    // after the clip's length, as Unity would. The list is in src/Data/Scenes.json ("animationEvents"): owner (the class
    // that holds the animator, or the receiver itself), animator (its member, or "$self"), trigger or "enabled": true,
    // "boolean" with its "value", receiver ("Method" on the owner, or "Type.Method"), delay; "integer" with "equals" (a number or
    // Enum.member) plays the clip only for that value of the animator's integer; "args" for a "Type.Method" receiver, where
    // "$int:NAME" is the animator's integer NAME when the clip started ("parameter": NAME is args ["$int:NAME"]). Every rule that waits for a trigger sees it.
    // A timeline ("signals", the owner's PlayableDirector as animator) plays its signals in order, each at its time
    // {"at", "receiver", "args"}, its time running only while it plays (a line of text pauses it); the rule of the
    // timeline's "scene", else the one without a scene.
    // An "enabled" rule whose animator is a part (a GameObject member: a shot's impact sprite) plays its clip each time that part is
    // switched on. A rule with a "part" (instead of a receiver) switches that part, an object so named below the animator's object,
    // on or off ("active") when its time comes, as a clip that animates the part's active state (an attack's hitbox).
    // "floats": {"x": 1} plays the clip only for those values of the animator's floats (the clip of a blend tree); a "trigger" with a
    // "boolean": the clip that the trigger started ends when the boolean turns to its "value" (a held action's end).
    public class AnimationEvents
    {
        class Signal { public float at; public string receiver; public string[] args; }
        class Rule { public Type ownerType; public string owner, animator, trigger, receiver, boolean, integer, equals, parameter, scene, part; public string[] args; public bool enabled, value, active; public float delay; public List<Signal> signals; public Dictionary<string, float> floats; }
        readonly List<Rule> rules = new List<Rule>();
        // the rules whose owner each class of component is
        readonly Dictionary<Type, int[]> rulesOfType = new Dictionary<Type, int[]>();
        readonly List<(float at, Rule rule, Object owner, string receiver, string[] args)> due = new List<(float, Rule, Object, string, string[])>();
        // the next signal of each timeline
        readonly Dictionary<PlayableDirector, int> nextSignal = new Dictionary<PlayableDirector, int>();
        // (rule, owner) whose clip plays, with the times its animator had been switched on then: switched off and on again
        // within one frame, the clip starts again
        readonly Dictionary<(Rule, Object), int> running = new Dictionary<(Rule, Object), int>();
        readonly Dictionary<(Rule, Object), bool> lastBool = new Dictionary<(Rule, Object), bool>();
        readonly HashSet<(Rule, Object)> holding = new HashSet<(Rule, Object)>();
        float clock;

        public void Load(JArray list)
        {
            foreach (JObject rule in list) rules.Add(rule.ToObject<Rule>());
            foreach (Rule rule in rules) rule.ownerType = GameData.GameAssembly.GetType(rule.owner, true);
            rulesOfType.Clear();
        }

        public void Check(float step, Game game)
        {
            clock += step;
            var seen = new List<(Animator, string)>();
            // the owners of each rule (the game's classes), found in one pass over the loaded scripts
            var owners = rules.Select(r => new List<Component>()).ToArray();
            foreach (Component component in Object.FindObjectsOfType(typeof(MonoBehaviour), true))
            {
                Type type = component.GetType();
                if (!rulesOfType.TryGetValue(type, out int[] ofType))
                    rulesOfType[type] = ofType = Enumerable.Range(0, rules.Count).Where(i => rules[i].ownerType.IsAssignableFrom(type)).ToArray();
                foreach (int i in ofType) owners[i].Add(component);
            }
            for (int i = 0; i < rules.Count; i++)
            {
                Rule rule = rules[i];
                foreach (Component found in owners[i])
                {
                    if (rule.scene != null && found.gameObject.scene.name != rule.scene) continue;
                    object holder = rule.animator == "$self" ? found.GetComponent<Animator>() : rule.animator == null ? null : Game.Member(found, rule.animator);
                    if (rule.trigger != null && holder is Animator animator && animator != null && animator.IsTriggerSet(rule.trigger))
                    {
                        seen.Add((animator, rule.trigger));
                        if ((rule.integer == null || animator.GetInteger(rule.integer) == IntegerValue(rule.equals)) && (rule.floats == null || rule.floats.All(f => animator.GetFloat(f.Key) == f.Value)))
                        {
                            if (rule.boolean != null) holding.Add((rule, found));
                            else due.Add((clock + rule.delay, rule, found, rule.receiver, (rule.args ?? (rule.parameter != null ? new[] { "$int:" + rule.parameter } : null))?.Select(a => a.StartsWith("$int:") ? animator.GetInteger(a.Substring(5)).ToString() : a).ToArray()));
                        }
                    }
                    // a bool parameter set to the rule's value starts the clip (or ends the one that the rule's trigger started)
                    if (rule.boolean != null)
                    {
                        bool now = holder is Animator withBool && withBool != null && withBool.GetBool(rule.boolean);
                        if (lastBool.TryGetValue((rule, found), out bool before) && before != now && now == rule.value && (rule.trigger == null || holding.Remove((rule, found))))
                            due.Add((clock + rule.delay, rule, found, rule.receiver, rule.args));
                        lastBool[(rule, found)] = now;
                        continue;
                    }
                    if (rule.signals != null)
                    {
                        if (holder is PlayableDirector director && director != null && director.state == PlayState.Playing && PlaysHere(rule, found)) Play(director, rule, found, step);
                        continue;
                    }
                    bool playing = rule.enabled ? found.gameObject.activeInHierarchy && (rule.animator == null || holder is Animator shown && shown != null
                        || holder is GameObject part && part != null && part.activeInHierarchy)
                        : holder is PlayableDirector timeline && timeline != null && timeline.state == PlayState.Playing;
                    int starts = holder is Animator counted && counted != null ? counted.TimesEnabled : 0;
                    if (rule.trigger == null && playing && (!running.TryGetValue((rule, found), out int started) || started != starts))
                    {
                        running[(rule, found)] = starts;
                        due.Add((clock + rule.delay, rule, found, rule.receiver, rule.args));
                    }
                    if (!playing) running.Remove((rule, found));
                }
            }
            foreach (var (animator, trigger) in seen) animator.ResetTrigger(trigger);
            foreach (PlayableDirector gone in nextSignal.Keys.Where(d => d == null).ToList()) nextSignal.Remove(gone);
            foreach (var item in due.Where(d => d.at <= clock).ToList())
            {
                due.Remove(item);
                if (item.owner == null || item.rule.enabled && !((Component)item.owner).gameObject.activeInHierarchy) continue;
                if (item.rule.part != null) { SwitchPart(item.rule, (Component)item.owner); continue; }
                // as in Unity, an exception in an animation event is logged and the frame goes on
                try
                {
                    if (item.receiver.Contains('.')) game.Call(item.receiver, item.args ?? new string[0]);
                    else item.owner.GetType().GetMethod(item.receiver, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(item.owner, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        static void SwitchPart(Rule rule, Component owner)
        {
            object holder = rule.animator == "$self" ? owner.GetComponent<Animator>() : Game.Member(owner, rule.animator);
            Transform under = holder is Component animator && animator != null ? animator.transform : owner.transform;
            under.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == rule.part)?.gameObject.SetActive(rule.active);
        }

        // (a rule with a scene has met only owners in its scene)
        bool PlaysHere(Rule rule, Component owner) => rule.scene != null
            || !rules.Any(r => r.signals != null && r.owner == rule.owner && r.scene == owner.gameObject.scene.name);

        // the timeline runs on by a frame up to its next signal, which is sent when its time comes (one a frame, so that
        // a signal that pauses the timeline holds the next ones)
        void Play(PlayableDirector director, Rule rule, Component owner, float step)
        {
            int next = nextSignal.TryGetValue(director, out int n) ? n : 0;
            if (next >= rule.signals.Count) return;
            Signal signal = rule.signals[next];
            director.time = Math.Min(director.time + step, signal.at);
            if (director.time < signal.at) return;
            nextSignal[director] = next + 1;
            due.Add((clock, rule, owner, signal.receiver, signal.args));
        }

        static int IntegerValue(string value)
        {
            int dot = value.LastIndexOf('.');
            if (dot < 0) return int.Parse(value);
            return (int)Enum.Parse(GameData.GameAssembly.GetType(value.Substring(0, dot), true), value.Substring(dot + 1));
        }
    }
}
