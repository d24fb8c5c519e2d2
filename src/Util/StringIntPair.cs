namespace Miraren.Util
{
    /// <summary>
    /// A template id with a count, e.g. a decor and how many of it a house needs.
    /// </summary>
    public class StringIntPair
    {
        public string key;
        public int value;

        public static StringIntPair Create(string key, int value)
        {
            return new StringIntPair { key = key, value = value };
        }
    }
}
