// Stand-in for MiniJSON (the small JSON reader bundled with the ad SDKs): parses with Newtonsoft.Json into plain objects.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double;
        /// null or malformed text gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                var token = JsonConvert.DeserializeObject<JToken>(json, settings);
                return token == null ? null : ToPlain(token);
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    var dict = new Dictionary<string, object>();
                    foreach (var prop in obj.Properties())
                        dict[prop.Name] = ToPlain(prop.Value);
                    return dict;
                case JArray arr:
                    var list = new List<object>();
                    foreach (var item in arr)
                        list.Add(ToPlain(item));
                    return list;
                case JValue value:
                    return value.Type == JTokenType.Integer ? System.Convert.ToInt64(value.Value) : value.Value;
                default:
                    return null;
            }
        }
    }
}
