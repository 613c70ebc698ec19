// Stand-in for Unity's UnityEngine asset loading and JSON API (not served by any registry): Resources.Load makes ScriptableObjects from Resources/<path>.json beside the program; JsonUtility serializes fields as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public static class Resources
{
    internal static readonly Dictionary<(string, Type), Object> cache = new();
    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    // The same path gives the same asset, as in Unity (until World.Unload); null when there is none.
    public static Object Load(string path, Type type)
    {
        if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
        Object asset = null;
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        // Only ScriptableObject types are read from files here; Unity's Resources.Load also loads
        // prefabs, textures and other asset kinds, which this stub returns as null.
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && File.Exists(file))
        {
            asset = (Object)Activator.CreateInstance(type, true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
        }
        else if (type == typeof(Sprite) || type == typeof(AudioClip)) asset = (Object)Activator.CreateInstance(type); // blank placeholder art / sound
        // A Sprite or AudioClip is made for any path, even one with no file, whereas Unity returns
        // null when nothing is at that path.
        if (asset is null) return null;
        asset.name = path.Split('/').Last();
        return cache[(path, type)] = asset;
    }
}

public static class JsonUtility
{
    static readonly JsonSerializerSettings settings = new()
    {
        ContractResolver = new UnityFields(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
    };
    public static void FromJsonOverwrite(string json, object objectToOverwrite) { if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings); }

    // Unity's rules: public and [SerializeField] fields (not static, readonly or [NonSerialized]) of serializable types; no properties.
    sealed class UnityFields : DefaultContractResolver
    {
        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsArray
            && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        static bool Serializable(Type t) => t.IsArray ? t.GetArrayRank() == 1 && Plain(t.GetElementType())
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Plain(t.GetGenericArguments()[0]) : Plain(t);
        static List<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && Serializable(f.FieldType) && list.All(m => m.Name != f.Name)) list.Add(f);
            return list;
        }
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Fields(objectType).Cast<MemberInfo>().ToList();
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
        {
            var props = base.CreateProperties(type, ms);
            foreach (var f in Fields(type))
            {
                var p = props.First(x => x.UnderlyingName == f.Name);
                p.Readable = p.Writable = true;
            }
            return props;
        }
        protected override string ResolvePropertyName(string propertyName) => propertyName;
    }
}
