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

        public bool IsString { get { return inner.IsString; } }

        public ICollection<string> Keys
        {
            get { return inner.Keys; }
        }

        public bool ContainsKey(string key)
        {
            return inner.IsObject && inner.ContainsKey(key);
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

        public static explicit operator int(JsonData d) { return d.inner.IsLong ? (int)(long)d.inner : (int)d.inner; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(LitJson.JsonMapper.ToObject(json));
        }

        public static string Serialize(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
