using System.Windows.Forms;
using Tekla.Structures.Model;

/// <summary>
/// Reads and writes the sequencing user attributes of model objects. The attribute names are the
/// texts of the text boxes bound by the dialog (the lists bound beside them hold the values the user
/// picks from and name nothing); ReadValues takes them over, so the readers and writers can run off
/// the UI thread.
/// </summary>
internal class AttributeWriter
{
    private TextBox timeBox;
    private TextBox angleBox;
    private TextBox dateBox;
    private TextBox categoryBox;
    private TextBox titleBox;
    private TextBox weightBox;
    private TextBox numberBox;
    private TextBox groupBox;

    private string timeName = string.Empty;
    private string angleName = string.Empty;
    private string dateName = string.Empty;
    private string categoryName = string.Empty;
    private string titleName = string.Empty;
    private string weightName = string.Empty;
    private string numberName = string.Empty;
    private string groupName = string.Empty;

    public void BindFirstPair(TextBox name, ComboBox values)
    {
        this.timeBox = name;
    }

    public void BindSecondPair(TextBox name, ComboBox values)
    {
        this.angleBox = name;
    }

    public void BindTriple(TextBox name, ComboBox values, TextBox format)
    {
        this.dateBox = name;
    }

    public void BindThirdPair(TextBox name, ComboBox values)
    {
        this.categoryBox = name;
    }

    public void BindSingle(TextBox name)
    {
        this.titleBox = name;
    }

    public void BindSecondSingle(TextBox name)
    {
        this.weightBox = name;
    }

    public void BindFourthPair(TextBox name, ComboBox values)
    {
        this.numberBox = name;
    }

    public void BindFifthPair(TextBox name, ComboBox values)
    {
        this.groupBox = name;
    }

    /// <summary>
    /// Takes the attribute names from the bound text boxes.
    /// </summary>
    public void ReadValues()
    {
        this.timeName = this.timeBox.Text.Trim();
        this.angleName = this.angleBox.Text.Trim();
        this.dateName = this.dateBox.Text.Trim();
        this.categoryName = this.categoryBox.Text.Trim();
        this.titleName = this.titleBox.Text.Trim();
        this.weightName = this.weightBox.Text.Trim();
        this.numberName = this.numberBox.Text.Trim();
        this.groupName = this.groupBox.Text.Trim();
    }

    /// <summary>
    /// Returns null when the object has no such attribute.
    /// </summary>
    public int? GetNumber(ModelObject modelObject)
    {
        return ReadInt(modelObject, this.numberName);
    }

    public int? GetGroup(ModelObject modelObject)
    {
        return ReadInt(modelObject, this.groupName);
    }

    public string GetSequence(ModelObject modelObject)
    {
        string value = string.Empty;
        modelObject.GetUserProperty(this.angleName, ref value);
        return value;
    }

    public int GetItemCount(ModelObject modelObject)
    {
        return ReadInt(modelObject, this.categoryName).GetValueOrDefault();
    }

    /// <summary>
    /// The weight is the report property named in the weight box; null when the object has none.
    /// </summary>
    public double? GetWeight(ModelObject modelObject)
    {
        double value = 0.0;
        if (modelObject.GetReportProperty(this.weightName, ref value))
        {
            return value;
        }
        return null;
    }

    public bool azw(ModelObject modelObject, int number)
    {
        return modelObject.SetUserProperty(this.numberName, number);
    }

    public bool azv(ModelObject modelObject, int group)
    {
        return modelObject.SetUserProperty(this.groupName, group);
    }

    public bool azu(ModelObject modelObject, string angle)
    {
        return modelObject.SetUserProperty(this.angleName, angle);
    }

    public bool azz(ModelObject modelObject, int category)
    {
        return modelObject.SetUserProperty(this.categoryName, category);
    }

    public bool azx(ModelObject modelObject, int seconds)
    {
        return modelObject.SetUserProperty(this.dateName, seconds);
    }

    public bool azt(ModelObject modelObject, string time)
    {
        return modelObject.SetUserProperty(this.timeName, time);
    }

    public bool azy(ModelObject modelObject, string title)
    {
        return modelObject.SetUserProperty(this.titleName, title);
    }

    private static int? ReadInt(ModelObject modelObject, string name)
    {
        int value = 0;
        if (modelObject.GetUserProperty(name, ref value))
        {
            return value;
        }
        return null;
    }
}
