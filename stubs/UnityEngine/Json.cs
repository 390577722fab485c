// Stands in for UnityEngine.JsonUtility, handing on to System.Text.Json with Unity's field rules (public and [SerializeField] fields, no properties).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            foreach (var f in Fields(info.Type))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
            // As Unity's serializer, a read object has no null list, array or serializable class field.
            var filled = Fields(info.Type).Where(f => f.FieldType.IsArray || f.FieldType.IsDefined(typeof(SerializableAttribute)) && f.FieldType.IsClass && f.FieldType != typeof(string)).ToArray();
            if (filled.Length > 0)
                info.OnDeserializing = obj =>
                {
                    foreach (var f in filled.Where(f => f.GetValue(obj) == null))
                        f.SetValue(obj, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true));
                };
            if (!info.Type.IsValueType && info.Type.GetConstructor(Type.EmptyTypes) == null)
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
        }

        static FieldInfo[] Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var chain = Enumerable.Empty<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                chain = t.GetFields(flags).Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))).Concat(chain);
            return chain.ToArray();
        }

        /// <summary>
        /// System.Text.Json here also reads a top-level array or primitive, which Unity's
        /// JsonUtility rejects because it accepts only an object at the top level.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// A null array or serializable class field is written as JSON null here, whereas Unity's
        /// serializer writes it as an empty array or object.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);

        /// <summary>Sets only the fields that the JSON names.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var fresh = JsonSerializer.Deserialize(json, objectToOverwrite.GetType(), options);
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var fields = Fields(objectToOverwrite.GetType());
            foreach (var p in doc.RootElement.EnumerateObject())
                foreach (var f in fields.Where(f => f.Name == p.Name))
                    f.SetValue(objectToOverwrite, f.GetValue(fresh));
        }
    }
}
