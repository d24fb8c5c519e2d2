namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A named value, e.g. a perk's custom variable.
    /// </summary>
    public class KeyValueGeneric
    {
        public string key;
        public object value;

        public static KeyValueGeneric Create(string key, object value)
        {
            return new KeyValueGeneric { key = key, value = value };
        }
    }
}
