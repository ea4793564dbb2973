// Stands in for UnityEngine.JsonUtility: JSON of the fields Unity serializes (public or [SerializeField]), nested classes, lists and arrays.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } }
        };

        private static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            // Dictionaries are not of object kind, so they keep the library's own handling and get
            // written. Unity's JsonUtility leaves Dictionary fields out.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
