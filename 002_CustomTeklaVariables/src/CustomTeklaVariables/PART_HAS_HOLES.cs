/*
 * Publishes CUSTOM.PART_HAS_HOLES as a whole number: for a Beam it runs
 * BeamClassifier.ClassifyBeamIfNoBolts and returns the classifier's HasLibraryProfile value, and
 * any other object gives 0. The double and string forms just wrap the integer form.
 */
using static pelnovel.CustomProperties;
using System.ComponentModel.Composition;
using Tekla.Structures;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;

namespace CustomTeklaVariables
{
    #region PART HAS HOLES
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.PART_HAS_HOLES")]
    public class PART_HAS_HOLES : ICustomPropertyPlugin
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
                    // The classification call fills the classifier's fields and must come before
                    // HasLibraryProfile is read; a new classifier per call keeps results from
                    // mixing between beams.
                    classifier.ClassifyBeamIfNoBolts(part as Beam);
                    result = classifier.HasLibraryProfile;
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
