using FullSerializer;

namespace Miraren.Util
{
    /// <summary>
    /// JSON text of an object and back, through FullSerializer.
    /// </summary>
    public static class FullSerializerUtil
    {
        /// <summary>
        /// A value of a subtype of T carries its type name, so Deserialize&lt;T&gt; makes the same subtype.
        /// </summary>
        public static string Serialize<T>(T value)
        {
            return fsSerializer.Serialize(value, typeof(T));
        }

        public static T Deserialize<T>(string json)
        {
            return fsSerializer.Deserialize<T>(json);
        }
    }
}
