// Stand-in for Unity's UnityEngine asset loading and JSON API (not served by any registry): Resources.Load reads ScriptableObjects from Resources/<path>.json beside the program; JsonUtility serializes fields as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Serialization;

namespace UnityEngine;

public static class Resources
{
    internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    // The same asset comes back for the same path, as in Unity (until World.Unload).
    public static Object Load(string path, Type type)
    {
        if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
        Object asset = null;
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            World.Call(so, "Awake");
            World.Call(so, "OnEnable");
            asset = so;
        }
        else if (type == typeof(Sprite) || type == typeof(AudioClip))
            asset = (Object)Activator.CreateInstance(type); // blank placeholder art / sound
        if (asset is null) return null;
        asset.name = path.Split('/').Last();
        return cache[(path, type)] = asset;
    }
}

public static class JsonUtility
{
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new UnityFields(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
    };

    public static string ToJson(object obj, bool prettyPrint = false) =>
        obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
        return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings);
    }
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    // Unity's rules: public fields and [SerializeField] fields (not static, readonly or [NonSerialized]) of serializable types; no properties.
    sealed class UnityFields : DefaultContractResolver
    {
        static bool Stop(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject) || t == typeof(ValueType);

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }
        static bool Element(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) ||
            (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericTypeDefinition && !(t.Namespace ?? "").StartsWith("System"));

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var list = new List<MemberInfo>();
            for (var t = objectType; t != null && !Stop(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && Serializable(f.FieldType) && list.All(m => m.Name != f.Name))
                        list.Add(f);
            return list;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var props = base.CreateProperties(type, memberSerialization);
            foreach (var p in props.ToList())
            {
                p.Readable = p.Writable = true;
                var f = type.GetField(p.UnderlyingName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? GetSerializableMembers(type).OfType<FieldInfo>().FirstOrDefault(x => x.Name == p.UnderlyingName);
                foreach (var old in f?.GetCustomAttributes<FormerlySerializedAsAttribute>() ?? Enumerable.Empty<FormerlySerializedAsAttribute>())
                    if (props.All(x => x.PropertyName != old.oldName))
                        props.Add(new JsonProperty
                        {
                            PropertyName = old.oldName, UnderlyingName = p.UnderlyingName, PropertyType = p.PropertyType,
                            DeclaringType = p.DeclaringType, ValueProvider = p.ValueProvider, Readable = false, Writable = true,
                        });
            }
            return props;
        }

        protected override string ResolvePropertyName(string propertyName) => propertyName;
    }
}
