// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): Json.Deserialize hands on to Newtonsoft.Json and
// gives MiniJSON's plain values: objects as Dictionary<string, object>, arrays as List<object>, integers as long,
// other numbers as double, strings, bools and null. Null or malformed text gives null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    return Plain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in ((JObject)token).Properties()) dict[p.Name] = Plain(p.Value);
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token) list.Add(Plain(item));
                    return list;
                case JTokenType.Integer:
                    var v = ((JValue)token).Value;
                    return v is long l ? l : (object)(double)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }
}
