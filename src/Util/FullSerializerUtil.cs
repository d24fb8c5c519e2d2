using FullSerializer;

namespace Miraren.Util
{
    /// <summary>
    /// JSON text of an object and back, through FullSerializer.
    /// </summary>
    public static class FullSerializerUtil
    {
        public static string Serialize(object value)
        {
            return fsSerializer.Serialize(value);
        }

        public static T Deserialize<T>(string json)
        {
            return fsSerializer.Deserialize<T>(json);
        }
    }
}
