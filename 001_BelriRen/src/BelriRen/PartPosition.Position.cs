namespace BelriRen
{
    using Tekla.Structures.Geometry3d;
    using Tekla.Structures.Model;

    public partial class PartPosition
    {
        /// <summary>
        /// The position compared by the X, Y and Z orders is the centre of the object's bounding
        /// box.
        /// </summary>
        private void CalculatePosition(ModelObject modelObject)
        {
            AABB box = MainDialog.GetBoundingBox(modelObject);
            this.position = new Point((box.MinPoint.X + box.MaxPoint.X) / 2.0, (box.MinPoint.Y + box.MaxPoint.Y) / 2.0, (box.MinPoint.Z + box.MaxPoint.Z) / 2.0);
        }
    }
}
