// Stand-in for the RongCloud SDK's JSON library (namespace RongCloudJson: JsonData, JsonMapper), a thin layer over the LitJson package.
using System.Collections.Generic;

namespace RongCloudJson
{
    public class JsonData
    {
        internal LitJson.JsonData inner;

        public JsonData()
        {
            inner = new LitJson.JsonData();
        }

        public JsonData(object value)
        {
            inner = new LitJson.JsonData(value);
        }

        internal JsonData(LitJson.JsonData data)
        {
            inner = data;
        }

        internal static JsonData Wrap(LitJson.JsonData data)
        {
            return data == null ? null : new JsonData(data);
        }

        public JsonData this[string key]
        {
            get { return Wrap(inner[key]); }
            set { inner[key] = value == null ? null : value.inner; }
        }

        public JsonData this[int index]
        {
            get { return Wrap(inner[index]); }
            set { inner[index] = value == null ? null : value.inner; }
        }

        public int Count
        {
            get { return inner.Count; }
        }

        public bool IsArray { get { return inner.IsArray; } }
        public bool IsObject { get { return inner.IsObject; } }
        public bool IsString { get { return inner.IsString; } }
        public bool IsInt { get { return inner.IsInt; } }
        public bool IsLong { get { return inner.IsLong; } }
        public bool IsDouble { get { return inner.IsDouble; } }
        public bool IsBoolean { get { return inner.IsBoolean; } }

        public ICollection<string> Keys
        {
            get { return inner.Keys; }
        }

        public bool ContainsKey(string key)
        {
            return inner.IsObject && inner.ContainsKey(key);
        }

        public void Add(JsonData value)
        {
            inner.Add(value == null ? null : value.inner);
        }

        public string ToJson()
        {
            return inner.ToJson();
        }

        public override string ToString()
        {
            return inner.ToString();
        }

        public static implicit operator JsonData(string v) { return new JsonData(new LitJson.JsonData(v)); }
        public static implicit operator JsonData(int v) { return new JsonData(new LitJson.JsonData(v)); }
        public static implicit operator JsonData(long v) { return new JsonData(new LitJson.JsonData(v)); }
        public static implicit operator JsonData(double v) { return new JsonData(new LitJson.JsonData(v)); }
        public static implicit operator JsonData(bool v) { return new JsonData(new LitJson.JsonData(v)); }

        public static explicit operator string(JsonData d) { return (string)d.inner; }
        public static explicit operator int(JsonData d) { return d.inner.IsLong ? (int)(long)d.inner : (int)d.inner; }
        public static explicit operator long(JsonData d) { return d.inner.IsInt ? (int)d.inner : (long)d.inner; }
        public static explicit operator double(JsonData d) { return (double)d.inner; }
        public static explicit operator bool(JsonData d) { return (bool)d.inner; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(LitJson.JsonMapper.ToObject(json));
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public static string Serialize(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }

        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
