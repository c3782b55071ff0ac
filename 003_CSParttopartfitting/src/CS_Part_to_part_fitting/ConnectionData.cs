/*
 * Builds one run's snapshot of the plug-in inputs. The constructor opens a Model connection and
 * copies each value of StructuresData. Any value the plug-in reports as default, meaning unset, is
 * replaced by a fixed fallback through the two Value overloads. PrimaryBeam and SecondaryBeam are
 * not assigned here, so they stay null until the caller sets them. ModelConnected asks the model
 * afresh on every read.
 */
using Tekla.Structures.Model;

namespace CS_Part_to_part_fitting
{
    /// <summary>
    /// What one run of the plug-in works with: the model, the two beams and the dialog values
    /// copied from StructuresData. A value the host left unset takes the default that
    /// StructuresData's comments give.
    /// </summary>
    public class ConnectionData
    {
        public Model Model;
        public Beam PrimaryBeam, SecondaryBeam;

        public int ConnectionType, ExtraFittingOption, EdgeGapSet, FittingWhichEdge;
        public int PrimaryPartFit, SecondaryPartFit, FittingType;
        public double Gap, EdgeGap;

        public double WeldingSizeAbove, WeldingSizeBelow, WeldingAngleAbove, WeldingAngleBelow;
        public double WeldingLengthAbove, WeldingLengthBelow, WeldingPitchAbove, WeldingPitchBelow;
        public double WeldingRFT, WeldingEfThroat, WeldingRootOpening;
        public int WeldingTypeAbove, WeldingTypeBelow, WeldingContourAbove, WeldingContourBelow;
        public int WeldingFinishAbove, WeldingFinishBelow, WeldingEdge, WeldingShop, WeldingStitch, WeldingConnect;
        public string WeldingText;

        public ConnectionData(CS_Part_to_part_fitting_Net_j003Plugin plugin, StructuresData data)
        {
            Model = new Model();

            // Most inputs fall back to 0 when unset. The only other fallbacks are
            // WeldingAngleAbove and WeldingAngleBelow (60), WeldingShop (1), WeldingRFT (3) and
            // WeldingEfThroat (5).
            ConnectionType = Value(plugin, data.ConnectionType, 0);
            ExtraFittingOption = Value(plugin, data.ExtraFittingOption, 0);
            Gap = Value(plugin, data.Gap, 0);
            EdgeGap = Value(plugin, data.EdgeGap, 0);
            EdgeGapSet = Value(plugin, data.EdgeGapSet, 0);
            FittingWhichEdge = Value(plugin, data.FittingWhichEdge, 0);
            PrimaryPartFit = Value(plugin, data.PrimaryPartFit, 0);
            SecondaryPartFit = Value(plugin, data.SecondaryPartFit, 0);
            FittingType = Value(plugin, data.FittingType, 0);

            WeldingSizeAbove = Value(plugin, data.WeldingSizeAbove, 0);
            WeldingSizeBelow = Value(plugin, data.WeldingSizeBelow, 0);
            WeldingTypeAbove = Value(plugin, data.WeldingTypeAbove, 0);
            WeldingTypeBelow = Value(plugin, data.WeldingTypeBelow, 0);
            // Example: an unset WeldingAngleAbove becomes 60, while a value of 45 taken from the
            // dialog passes through unchanged as 45.
            WeldingAngleAbove = Value(plugin, data.WeldingAngleAbove, 60);
            WeldingAngleBelow = Value(plugin, data.WeldingAngleBelow, 60);
            WeldingContourAbove = Value(plugin, data.WeldingContourAbove, 0);
            WeldingContourBelow = Value(plugin, data.WeldingContourBelow, 0);
            WeldingFinishAbove = Value(plugin, data.WeldingFinishAbove, 0);
            WeldingFinishBelow = Value(plugin, data.WeldingFinishBelow, 0);
            WeldingLengthAbove = Value(plugin, data.WeldingLengthAbove, 0);
            WeldingLengthBelow = Value(plugin, data.WeldingLengthBelow, 0);
            WeldingPitchAbove = Value(plugin, data.WeldingPitchAbove, 0);
            WeldingPitchBelow = Value(plugin, data.WeldingPitchBelow, 0);
            WeldingEdge = Value(plugin, data.WeldingEdge, 0);
            WeldingShop = Value(plugin, data.WeldingShop, 1);
            WeldingRFT = Value(plugin, data.WeldingRFT, 3);
            WeldingStitch = Value(plugin, data.WeldingStitch, 0);
            // Strings have no Value overload, so the default test is written inline here, and an
            // unset weld text becomes the empty string.
            WeldingText = plugin.IsDefaultValue(data.WeldingText) ? string.Empty : data.WeldingText;
            WeldingEfThroat = Value(plugin, data.WeldingEfThroat, 5);
            WeldingRootOpening = Value(plugin, data.WeldingRootOpening, 0);
            WeldingConnect = Value(plugin, data.WeldingConnect, 0);
        }

        /// <summary>
        /// Cuts are made only while the model is reachable.
        /// </summary>
        public bool ModelConnected
        {
            // The status is not cached, so a connection lost after construction shows up on the
            // next read.
            get { return Model.GetConnectionStatus(); }
        }

        /// <summary>
        /// Returns defaultValue when the plug-in marks value as unset, and value itself otherwise.
        /// The int and double overloads work alike, and each field's type picks which one runs.
        /// </summary>
        static int Value(CS_Part_to_part_fitting_Net_j003Plugin plugin, int value, int defaultValue)
        {
            return plugin.IsDefaultValue(value) ? defaultValue : value;
        }

        static double Value(CS_Part_to_part_fitting_Net_j003Plugin plugin, double value, double defaultValue)
        {
            return plugin.IsDefaultValue(value) ? defaultValue : value;
        }
    }
}
