// Replacement for the host SDK's JSON helpers (Nova.ProductPlatform.Common.Helper and Commom.Helper):
// Json.NET does the work.
using Newtonsoft.Json;

namespace Nova.ProductPlatform.Common.Helper
{
    /// <summary>
    /// Converts objects to and from JSON.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Reads a T from JSON. Callers look this method up by name, so it must stay the only FromJson.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Writes the object as JSON.
        /// </summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}

namespace Commom.Helper
{
    /// <summary>
    /// The same JSON reading under the SDK's other helper namespace.
    /// </summary>
    public static class JsonHelper
    {
        public static T FromJson<T>(string json)
        {
            return Nova.ProductPlatform.Common.Helper.JsonHelper.FromJson<T>(json);
        }
    }
}
