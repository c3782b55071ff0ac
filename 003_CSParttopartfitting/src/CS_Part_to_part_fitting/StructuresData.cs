using System;
using Tekla.Structures.Plugins;

namespace CS_Part_to_part_fitting
{
    public class StructuresData
    {

        #region Field(s)

        /// <summary>
        /// Connection type
        /// </summary>
        [StructuresField("ConnectionType")]
        public int ConnectionType;

        /// <summary>
        /// Edge gap of the cut void(Default 0.0)
        /// </summary>
        [StructuresField("TxtEdgeGap")]
        public double EdgeGap;

        /// <summary>
        /// (s)第1工区(0:On cut/fittingToolBothside),(1:On cut/FittingToolOneside)
        /// </summary>
        [StructuresField("CbEdgeGapSet")]
        public int EdgeGapSet;

        /// <summary>
        /// (s)第1工区(0:EtraFittingOption),(1:ExtendPrimaryPartToIntersectionPoint),(2:ExtendSecondaryPartToIntersectionPoint),(3:ExtendBothPartsToIntersectionPoint),(4:ExtendBothPartsToEndLineIntersection)
        /// </summary>
        [StructuresField("ExtraFittingOption")]
        public int ExtraFittingOption;

        /// <summary>
        /// (s)第1工区(0:SingleFitting),(1:DoubleFitting)
        /// </summary>
        [StructuresField("FittingType")]
        public int FittingType;

        /// <summary>
        /// (0:Bothside),(1:primary),(2:secondary)
        /// </summary>
        [StructuresField("CBFittingWhichEdge")]
        public int FittingWhichEdge;

        /// <summary>
        /// Space between two cut parts
        /// </summary>
        [StructuresField("Gap")]
        public double Gap;

        /// <summary>
        /// Modify Connection type
        /// </summary>
        [StructuresField("name_enable")]
        public int ModifyConnType;

        /// <summary>
        /// (s)primary(0:ByLine),(1:ByPlane)
        /// </summary>
        [StructuresField("PrimaryPartFit")]
        public int PrimaryPartFit;

        /// <summary>
        /// (s)secondary(0:ByLine),(1:ByPlane)
        /// </summary>
        [StructuresField("SecondaryPartFit")]
        public int SecondaryPartFit;

        /// <summary>
        /// Angle above(Default=60.0)
        /// </summary>
        [StructuresField("WeldingAngleAbove")]
        public double WeldingAngleAbove;

        /// <summary>
        /// Angle below(Default=60.0)
        /// </summary>
        [StructuresField("WeldingAngleBelow")]
        public double WeldingAngleBelow;

        /// <summary>
        /// (r)第1工区(0:WeldingConnect),(1:AutoWeld)
        /// </summary>
        [StructuresField("WeldingConnect")]
        public int WeldingConnect;

        /// <summary>
        /// Contour above(Default=0)
        /// </summary>
        [StructuresField("WeldingContourAbove")]
        public int WeldingContourAbove;

        /// <summary>
        /// Contour below(Default=0)
        /// </summary>
        [StructuresField("WeldingContourBelow")]
        public int WeldingContourBelow;

        /// <summary>
        /// (s)(0:Bothside),(1:primary),(2:secondary)
        /// </summary>
        [StructuresField("WeldingEdge")]
        public int WeldingEdge;

        /// <summary>
        /// (r)EffectiveThroat(Default=5.0)
        /// </summary>
        [StructuresField("WeldingEfThroat")]
        public double WeldingEfThroat;

        /// <summary>
        /// (r)(0:Grind),(1:Dress),(2:Flush),(3:Machine),(4:None),(5:Flat)
        /// </summary>
        [StructuresField("WeldingFinishAbove")]
        public int WeldingFinishAbove;

        /// <summary>
        /// (r)(0:Grind),(1:Dress),(2:Flush),(3:Machine),(4:None),(5:Flat)
        /// </summary>
        [StructuresField("WeldingFinishBelow")]
        public int WeldingFinishBelow;

        /// <summary>
        /// Length above(Default=0.0)
        /// </summary>
        [StructuresField("WeldingLengthAbove")]
        public double WeldingLengthAbove;

        /// <summary>
        /// Length below(Default=0.0)
        /// </summary>
        [StructuresField("WeldingLengthBelow")]
        public double WeldingLengthBelow;

        /// <summary>
        /// Pitch above(Default=0.0)
        /// </summary>
        [StructuresField("WeldingPitchAbove")]
        public double WeldingPitchAbove;

        /// <summary>
        /// Pitch below(Default=0.0)
        /// </summary>
        [StructuresField("WeldingPitchBelow")]
        public double WeldingPitchBelow;

        /// <summary>
        /// (r)WeldingRFT(Default=3.0)
        /// </summary>
        [StructuresField("WeldingRFT")]
        public double WeldingRFT;

        /// <summary>
        /// (r)WeldingRootOpening(Default=0.0)
        /// </summary>
        [StructuresField("WeldingRootOpening")]
        public double WeldingRootOpening;

        /// <summary>
        /// Shop/fieldWeld(Default 1)
        /// </summary>
        [StructuresField("WeldingShop")]
        public int WeldingShop;

        /// <summary>
        /// Size above(Default=0.0)
        /// </summary>
        [StructuresField("WeldingSizeAbove")]
        public double WeldingSizeAbove;

        /// <summary>
        /// Size below(Default=0.0)
        /// </summary>
        [StructuresField("WeldingSizeBelow")]
        public double WeldingSizeBelow;

        /// <summary>
        /// Stitched or continuous(Default 0)
        /// </summary>
        [StructuresField("WeldingStitch")]
        public int WeldingStitch;

        /// <summary>
        /// (r)WeldingText
        /// </summary>
        [StructuresField("WeldingText")]
        public string WeldingText;

        /// <summary>
        /// (r) Available from Tekla Structures Version 21.1 SP1 or 21.0 SP2
        /// arc welding types above(Default=A-ARC)
        /// </summary>
        [StructuresField("WeldingTypeAbove")]
        public int WeldingTypeAbove;

        /// <summary>
        /// (r)arc welding types below(Default=A-ARC)
        /// </summary>
        [StructuresField("WeldingTypeBelow")]
        public int WeldingTypeBelow;

        #endregion
    }
}
