// Stand-in for UnityEngine (engine core): JsonUtility with Unity's rules — public and [SerializeField] fields only (no
// properties), [Serializable] nested classes and structs, arrays and List<T> fields, no dictionaries, no top-level arrays;
// and ISerializationCallbackReceiver, told before an object is written and after it is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        // ---- which fields and types are serialized ----
        internal static bool IsSerializedType(Type t, bool allowObjects)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return allowObjects;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType(), allowObjects);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0], allowObjects);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(Nullable<>) && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable && t != typeof(decimal) && t != typeof(DateTime) && !t.IsGenericTypeDefinition
                   && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsElementType(Type e, bool allowObjects)
            => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializedType(e, allowObjects);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializedType(f.FieldType, true)) continue;
                    yield return f;
                }
        }

        static bool IsObjectType(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray
            && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        // ---- writing ----
        public static string ToJson(object obj) => ToJson(obj, false);

        /// <summary>
        /// Private in this stub, while Unity exposes ToJson(object, bool) publicly, so callers here
        /// can only reach the compact form through ToJson(object).
        /// </summary>
        static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (!IsObjectType(t)) return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, t, prettyPrint, 0);
            return sb.ToString();
        }

        static void Indent(StringBuilder sb, bool pretty, int level)
        {
            if (!pretty) return;
            sb.Append('\n').Append(' ', level * 4);
        }

        // Nested objects are written as their declared type (no polymorphism), as Unity does.
        static void WriteObject(StringBuilder sb, object obj, Type type, bool pretty, int level)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(type))
            {
                if (level >= MaxDepth && IsObjectType(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                if (!first) sb.Append(',');
                first = false;
                Indent(sb, pretty, level + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, level + 1);
            }
            if (!first) Indent(sb, pretty, level);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type type, bool pretty, int level)
        {
            if (type == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type == typeof(float)) { WriteFloat(sb, (float)v); return; }
            if (type == typeof(double)) { double d = (double)v; sb.Append(double.IsFinite(d) ? d.ToString("R", CultureInfo.InvariantCulture) : "0"); return; }
            if (type == typeof(char)) { sb.Append(((int)(char)v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = v as Object;
                sb.Append("{\"instanceID\":").Append(o ? o.GetInstanceID() : 0).Append('}');
                return;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                bool first = true;
                if (v is IList list)
                    foreach (var item in list)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        Indent(sb, pretty, level + 1);
                        WriteValue(sb, item ?? Default(et), et, pretty, level + 1);
                    }
                if (!first) Indent(sb, pretty, level);
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Default(type), type, pretty, level);
        }

        static void WriteFloat(StringBuilder sb, float f)
        {
            if (!float.IsFinite(f)) { sb.Append('0'); return; }
            sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // A null serializable class field is written (and read) as an instance with default fields, as Unity does.
        static object Default(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            // Like Unity, a class without a parameterless constructor is made without running one.
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            return Activator.CreateInstance(t, true);
        }

        // ---- reading ----
        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Private in this stub, while Unity also exposes FromJson(string, Type) publicly, so
        /// callers here must use the generic FromJson&lt;T&gt;.
        /// </summary>
        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (!IsObjectType(type)) throw new ArgumentException("JSON must represent an object type.");
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using var doc = JsonDocument.Parse(json, s_Options);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            object obj = Default(type);
            ReadObject(doc.RootElement, ref obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using var doc = JsonDocument.Parse(json, s_Options);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            object boxed = objectToOverwrite;
            ReadObject(doc.RootElement, ref boxed);
        }

        static void ReadObject(JsonElement e, ref object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;   // object references are not restored
                f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonElement v, Type type, object existing)
        {
            try
            {
                if (type == typeof(string))
                    return v.ValueKind == JsonValueKind.String ? v.GetString()
                         : v.ValueKind == JsonValueKind.Number ? v.GetRawText() : existing;
                if (type == typeof(bool))
                    return v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? false
                         : v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : existing;
                if (type.IsEnum)
                {
                    if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(type, v.GetInt64());
                    return existing;
                }
                if (type.IsPrimitive)
                {
                    if (v.ValueKind == JsonValueKind.Number)
                    {
                        if (type == typeof(float)) return (float)v.GetDouble();
                        if (type == typeof(double)) return v.GetDouble();
                        if (type == typeof(char)) return (char)v.GetInt32();
                        if (v.TryGetInt64(out long l)) return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                        return Convert.ChangeType(Math.Truncate(v.GetDouble()), type, CultureInfo.InvariantCulture);
                    }
                    if (v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                        return type == typeof(float) ? (float)d : Convert.ChangeType(type == typeof(double) ? d : Math.Truncate(d), type, CultureInfo.InvariantCulture);
                    if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                        return Convert.ChangeType(v.ValueKind == JsonValueKind.True ? 1 : 0, type, CultureInfo.InvariantCulture);
                    return existing;
                }
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (v.ValueKind != JsonValueKind.Array) return v.ValueKind == JsonValueKind.Null ? Empty(type) : existing;
                    Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var items = new List<object>();
                    foreach (var item in v.EnumerateArray()) items.Add(ReadValue(item, et, Default(et)));
                    if (type.IsArray)
                    {
                        Array arr = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                        return arr;
                    }
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(item);
                    return list;
                }
                if (v.ValueKind != JsonValueKind.Object) return existing ?? Default(type);
                object obj = existing ?? Default(type);
                ReadObject(v, ref obj);
                return obj;
            }
            catch (FormatException) { return existing; }
            catch (OverflowException) { return existing; }
            catch (InvalidCastException) { return existing; }
        }

        static object Empty(Type type) => type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
