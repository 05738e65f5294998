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
    // "boolean" with its "value", receiver ("Method" on the owner, or "Type.Method"), delay.
    public class AnimationEvents
    {
        class Rule { public string owner, animator, trigger, receiver, boolean; public bool enabled, value; public float delay; }
        readonly List<Rule> rules = new List<Rule>();
        readonly List<(float at, Rule rule, Object owner)> due = new List<(float, Rule, Object)>();
        readonly HashSet<(Rule, Object)> running = new HashSet<(Rule, Object)>();
        readonly Dictionary<(Rule, Object), bool> lastBool = new Dictionary<(Rule, Object), bool>();
        float clock;

        public void Load(JArray list)
        {
            foreach (JObject rule in list) rules.Add(rule.ToObject<Rule>());
        }

        public void Check(float step, Game game)
        {
            clock += step;
            foreach (Rule rule in rules)
            {
                Type ownerType = GameData.GameAssembly.GetType(rule.owner, true);
                foreach (Component found in Object.FindObjectsOfType(ownerType, true).Cast<Component>())
                {
                    object holder = rule.animator == "$self" ? found.GetComponent<Animator>() : rule.animator == null ? null : Game.Member(found, rule.animator);
                    if (rule.trigger != null && holder is Animator animator && animator != null && animator.IsTriggerSet(rule.trigger))
                    {
                        animator.ResetTrigger(rule.trigger);
                        due.Add((clock + rule.delay, rule, found));
                    }
                    // a bool parameter set to the rule's value starts the clip
                    if (rule.boolean != null)
                    {
                        bool now = holder is Animator withBool && withBool != null && withBool.GetBool(rule.boolean);
                        if (lastBool.TryGetValue((rule, found), out bool before) && before != now && now == rule.value) due.Add((clock + rule.delay, rule, found));
                        lastBool[(rule, found)] = now;
                        continue;
                    }
                    bool playing = rule.enabled ? found.gameObject.activeInHierarchy && (rule.animator == null || holder is Animator shown && shown != null)
                        : holder is PlayableDirector timeline && timeline != null && timeline.state == PlayState.Playing;
                    if (rule.trigger == null && playing && running.Add((rule, found))) due.Add((clock + rule.delay, rule, found));
                    if (!playing) running.Remove((rule, found));
                }
            }
            foreach (var item in due.Where(d => d.at <= clock).ToList())
            {
                due.Remove(item);
                if (item.owner == null || item.rule.enabled && !((Component)item.owner).gameObject.activeInHierarchy) continue;
                if (item.rule.receiver.Contains('.')) game.Call(item.rule.receiver);
                else item.owner.GetType().GetMethod(item.rule.receiver, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(item.owner, null);
            }
        }
    }
}
