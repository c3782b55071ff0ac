/*
 * Publishes CUSTOM.PART_IS_CONVEX as a whole number: for a Beam it runs
 * BeamClassifier.ClassifyBeam with the flag pattern false, false, true and returns the
 * classifier's IsClear value, and any other object gives 0. The double and string forms wrap the
 * integer form.
 */
using static pelnovel.CustomProperties;
using System.ComponentModel.Composition;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.CustomPropertyPlugin;

namespace CustomTeklaVariables
{
    #region PART IS CONVEX SHAPE
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.PART_IS_CONVEX")]
    public class PART_IS_CONVEX : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            return GetIntegerProperty(objectId);
        }

        public int GetIntegerProperty(int objectId)
        {
            int result = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    BeamClassifier classifier = new BeamClassifier();
                    // Only the last of the three flags is set here; the profiled check passes the
                    // middle one, so the flag pattern is what separates the two properties.
                    classifier.ClassifyBeam(part as Beam, false, false, true);
                    result = classifier.IsClear;
                }
            }
            return result;
        }

        public string GetStringProperty(int objectId)
        {
            return GetIntegerProperty(objectId).ToString();
        }
    } 
    #endregion
}
