namespace PelbeRen.Data
{
    /// <summary>
    /// Key and value pair that XmlSerializer can store (settings lists of warehouses). A struct,
    /// so FirstOrDefault() on an empty list gives Key 0 rather than null.
    /// </summary>
    public struct CustomKeyValuePair<TKey, TValue>
    {
        public CustomKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
