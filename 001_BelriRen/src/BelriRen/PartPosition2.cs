namespace BelriRen
{
    using Tekla.Structures.Model;

    /// <summary>
    /// A model object with the index of its row in the part list.
    /// </summary>
    public class PartPosition2
    {
        public PartPosition2(ModelObject partObject, int rowIndex)
        {
            this.partObject = partObject;
            this.rowIndex = rowIndex;
        }

        public ModelObject partObject { get; private set; }

        public int rowIndex { get; private set; }
    }
}
