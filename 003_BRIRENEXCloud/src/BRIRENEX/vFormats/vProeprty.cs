namespace BRIRENEX.vFormats
{
    /// <summary>
    /// One entry of a serializer: a value (vTypeBase), a vTypeCollection of values or a collection of components.
    /// </summary>
    internal class vProeprty
    {
        public vProeprty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
