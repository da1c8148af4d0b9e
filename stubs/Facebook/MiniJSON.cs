// Stand-in for the Facebook SDK's MiniJSON: Json.Deserialize parses for real, handing on to Newtonsoft.Json,
// and gives what MiniJSON gives: Dictionary<string, object> for objects, List<object> for arrays, long for
// integers, double for other numbers, string, bool, null; null when the text is not JSON.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    /// <summary>
    /// Reads one value into a JToken (dates stay strings, fractions become double) and returns null
    /// if another token follows or a JsonException is thrown. ToPlain then rebuilds the tree
    /// recursively, and an integer too big for long becomes a double.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read())
                        return null;
                    return ToPlain(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                        dict[property.Name] = ToPlain(property.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                        list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    return number is long ? number : (object)(double)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
