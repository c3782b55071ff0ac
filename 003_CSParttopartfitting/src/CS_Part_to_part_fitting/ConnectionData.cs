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
        public Model ank;
        public Beam lt, lu;

        public int kr, ks, kq, kt, ku, kv, kw;
        public double ko, kp;

        public double kx, ky, lb, lc, lh, li, lj, lk, ln, lq, lr;
        public int kz, la, ld, le, lf, lg, ll, lm, lo, ls;
        public string lp;

        public ConnectionData(CS_Part_to_part_fitting_Net_j003Plugin plugin, StructuresData data)
        {
            ank = new Model();

            kr = Value(plugin, data.ConnectionType, 0);
            ks = Value(plugin, data.ExtraFittingOption, 0);
            ko = Value(plugin, data.Gap, 0);
            kp = Value(plugin, data.EdgeGap, 0);
            kq = Value(plugin, data.EdgeGapSet, 0);
            kt = Value(plugin, data.FittingWhichEdge, 0);
            ku = Value(plugin, data.PrimaryPartFit, 0);
            kv = Value(plugin, data.SecondaryPartFit, 0);
            kw = Value(plugin, data.FittingType, 0);

            kx = Value(plugin, data.WeldingSizeAbove, 0);
            ky = Value(plugin, data.WeldingSizeBelow, 0);
            kz = Value(plugin, data.WeldingTypeAbove, 0);
            la = Value(plugin, data.WeldingTypeBelow, 0);
            lb = Value(plugin, data.WeldingAngleAbove, 60);
            lc = Value(plugin, data.WeldingAngleBelow, 60);
            ld = Value(plugin, data.WeldingContourAbove, 0);
            le = Value(plugin, data.WeldingContourBelow, 0);
            lf = Value(plugin, data.WeldingFinishAbove, 0);
            lg = Value(plugin, data.WeldingFinishBelow, 0);
            lh = Value(plugin, data.WeldingLengthAbove, 0);
            li = Value(plugin, data.WeldingLengthBelow, 0);
            lj = Value(plugin, data.WeldingPitchAbove, 0);
            lk = Value(plugin, data.WeldingPitchBelow, 0);
            ll = Value(plugin, data.WeldingEdge, 0);
            lm = Value(plugin, data.WeldingShop, 1);
            ln = Value(plugin, data.WeldingRFT, 3);
            lo = Value(plugin, data.WeldingStitch, 0);
            lp = plugin.IsDefaultValue(data.WeldingText) ? string.Empty : data.WeldingText;
            lq = Value(plugin, data.WeldingEfThroat, 5);
            lr = Value(plugin, data.WeldingRootOpening, 0);
            ls = Value(plugin, data.WeldingConnect, 0);
        }

        /// <summary>
        /// Cuts are made only while the model is reachable.
        /// </summary>
        public bool anl
        {
            get { return ank.GetConnectionStatus(); }
        }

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
