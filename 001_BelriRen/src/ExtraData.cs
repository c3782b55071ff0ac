using System.Collections.Generic;

/// <summary>
/// XML attributes of a saved record that the record does not know; they are kept to be written
/// back unchanged.
/// </summary>
internal class ExtraData
{
    private readonly List<ExtraField> fields = new List<ExtraField>();

    public IEnumerable<ExtraField> Fields
    {
        get { return this.fields; }
    }

    public void Add(ExtraField field)
    {
        this.fields.Add(field);
    }

    public class ExtraField
    {
        public ExtraField(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
