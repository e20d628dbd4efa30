using Newtonsoft.Json;

namespace Frame.Utilities.Helper
{
    public static class JsonHelper
    {
        /// <summary>
        /// Reads an object of type T from JSON text; null for the JSON text "null".
        /// </summary>
        public static T ToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
