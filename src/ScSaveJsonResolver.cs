/*
 * Json.NET contract resolver that includes every instance property and field, public or not, and
 * forces each one readable and writable so that private state is written and restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public class ScSaveJsonResolver : DefaultContractResolver
{
    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) // this doesn't work for properties with only getters.
    {
        var props = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Select(p => base.CreateProperty(p, memberSerialization))
            .Union(type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Select(f => base.CreateProperty(f, memberSerialization)))
            .ToList();
        // Writable matters for deserialization: without it, private fields such as those in
        // ScTrackerGroupSave would not be assigned on load.
        props.ForEach(p => 
        { 
            p.Writable = true; 
            p.Readable = true;
        });
        return props;
    }
}
