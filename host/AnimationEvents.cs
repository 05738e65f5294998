using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace GameHost
{
    // Animation events: Unity calls a receiver's method when a clip that a trigger started ends, and a timeline calls its
    // signals while it plays. The stand-in plays no clips, so when a listed trigger is set on the animator that a component
    // holds (or its timeline starts playing), the host calls the receiver after the clip's length, as Unity would.
    // The list is in src/Data/Scenes.json ("animationEvents").
    public class AnimationEvents
    {
        class Rule { public string owner, animator, trigger, receiver; public float delay; }
        readonly List<Rule> rules = new List<Rule>();
        readonly List<(float at, Rule rule)> due = new List<(float, Rule)>();
        readonly HashSet<PlayableDirector> playingTimelines = new HashSet<PlayableDirector>();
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
                Type owner = GameData.GameAssembly.GetType(rule.owner, true);
                foreach (Object found in Object.FindObjectsOfType(owner, false))
                {
                    object holder = Game.Member(found, rule.animator);
                    if (holder is Animator animator && animator != null && animator.IsTriggerSet(rule.trigger))
                    {
                        animator.ResetTrigger(rule.trigger);
                        due.Add((clock + rule.delay, rule));
                    }
                    // a timeline calls its signals while it plays: the rule's receiver when it has played for the delay
                    if (holder is PlayableDirector timeline && timeline != null)
                    {
                        bool playing = timeline.state == PlayState.Playing;
                        if (playing && playingTimelines.Add(timeline)) due.Add((clock + rule.delay, rule));
                        if (!playing) playingTimelines.Remove(timeline);
                    }
                }
            }
            foreach (var item in due.Where(d => d.at <= clock).ToList())
            {
                due.Remove(item);
                game.Call(item.rule.receiver);
            }
        }
    }
}
