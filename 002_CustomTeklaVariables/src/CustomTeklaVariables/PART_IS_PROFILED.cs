/*
 * Publishes CUSTOM.PART_IS_PROFILED as a whole number: for a Beam it runs
 * BeamClassifier.ClassifyBeam with the flag pattern false, true, false and returns the
 * classifier's HasCutPlane value, and any other object gives 0. The double and string forms wrap
 * the integer form.
 */
using static pelnovel.CustomProperties;
using System.ComponentModel.Composition;
using Tekla.Structures;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;

namespace CustomTeklaVariables
{
    #region PART IS PROFILED SHAPE
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.PART_IS_PROFILED")]
    public class PART_IS_PROFILED : ICustomPropertyPlugin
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
                    // Only the middle flag is set here, unlike the convex check, and HasCutPlane
                    // is read only after this call has filled the classifier.
                    classifier.ClassifyBeam(part as Beam, false, true, false);
                    result = classifier.HasCutPlane;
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
