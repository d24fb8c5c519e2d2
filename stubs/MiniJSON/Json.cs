// Stand-in for MiniJSON: parses JSON text into dictionaries, lists, strings, longs, doubles and bools, via Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        /// <summary>Returns null for null or malformed text.</summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                return ToPlain(JsonConvert.DeserializeObject<JToken>(json, settings));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token) => token switch
        {
            JObject obj => obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value)),
            JArray array => array.Select(ToPlain).ToList(),
            JValue value => value.Value,
            _ => null
        };
    }
}
