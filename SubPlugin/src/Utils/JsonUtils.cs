/*
 * Serializes an object to JSON with Json.NET, skipping self-referencing loops instead of throwing,
 * and writes compact output unless another Formatting is passed.
 */
using Newtonsoft.Json;

namespace SubPlugin.Utils
{
    public static class JsonUtils
    {
        public static string SerializeObject(object obj, Formatting formatting = Formatting.None)
        {
            var settings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Formatting = formatting
            };
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
