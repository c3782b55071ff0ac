/*
 * Describes the output columns for welds and for reinforcement. Each class has one boolean switch
 * per column, and its constructor sets every switch to false and appends the column labels to a
 * list the caller passes in. WeldHeader also gives 44 of its columns fixed integer positions from
 * 0 to 43, and gives the two length columns a unit string and a Dec value. ReinforcementHeader has
 * no position fields, so the only order its columns get here is the order its constructor appends
 * labels. Both constructors append rather than replace, so the caller decides whether the list
 * starts empty.
 */
using System.Collections.Generic;

namespace GarbeTia
{
    /// <summary>
    /// Holds the column settings for welds: 46 boolean switches, 44 integer positions, an integer
    /// list for uda positions, and unit and Dec values for the two length columns. Building an
    /// instance also appends one label for each positioned column to the list the caller passes in.
    /// </summary>
    public class WeldHeader
    {
        /// <summary>
        /// One switch per weld column. The constructor sets every switch to false, so no column
        /// starts out enabled. Other code has to set a switch to true before that column counts as
        /// chosen.
        /// </summary>
        public bool connect_Assemblies;
        public bool weld_GUID;
        public bool weld_ID;
        public bool origin_New;
        public bool weld_Type;
        public bool angle_Above;
        public bool angle_Below;
        public bool around_Weld;
        public bool contour_Above;
        public bool contour_Below;
        public bool effective_Throat_Above;
        public bool effective_Throat_Below;
        public bool electrode_Classification;
        public bool electrode_Coefficient;
        public bool electrode_Strength;
        public bool finish_Above;
        public bool finish_Below;
        public bool length_Above;
        public bool length_Below;
        public bool main_Object_ID;
        public bool secondary_Object_ID;
        public bool ndt_Inspection;
        public bool pitch_Above;
        public bool pitch_Below;
        public bool position_Weld;
        public bool prefix_Above_Line;
        public bool prefix_Below_Line;
        public bool proces_Type;
        public bool reference_Text;
        public bool root_Face_Above;
        public bool root_Face_Below;
        public bool root_Opening_Above;
        public bool root_Opening_Below;
        public bool shop_Weld;
        public bool size_Above;
        public bool size_Below;
        public bool standard;
        public bool type_Above;
        public bool type_Below;
        public bool weld_Number;
        public bool weld_Number_Prefix;
        public bool weld_Changed_Global;
        public bool weld_Changed_Local;
        public bool total_Points;
        /// <summary>
        /// The uda switch has no single position field. Its positions live in the udaPosition list
        /// below, so more than one uda column can be tracked at once.
        /// </summary>
        public bool uda;
        /// <summary>
        /// The template switch has neither a position field nor a label in weldOrderList. Only the
        /// switch itself exists for it in this class.
        /// </summary>
        public bool template;

        /// <summary>
        /// Each positioned column gets a distinct position from 0 to 43, assigned in the
        /// constructor. When adding a column, give it the next free number. Reusing a number makes
        /// two fields claim the same position.
        /// </summary>
        public int weld_GUIDPosition;
        public int weld_IDPosition;
        public int origin_NewPosition;
        public int weld_TypePosition;
        public int angle_AbovePosition;
        public int angle_BelowPosition;
        public int around_WeldPosition;
        public int connect_AssembliesPosition;
        public int contour_AbovePosition;
        public int contour_BelowPosition;
        public int effective_Throat_AbovePosition;
        public int effective_Throat_BelowPosition;
        public int electrode_ClassificationPosition;
        public int electrode_CoefficientPosition;
        public int electrode_StrengthPosition;
        public int finish_AbovePosition;
        public int finish_BelowPosition;
        public int length_AbovePosition;
        public int length_BelowPosition;
        public int main_Object_IDPosition;
        public int secondary_Object_IDPosition;
        public int ndt_InspectionPosition;
        public int pitch_AbovePosition;
        public int pitch_BelowPosition;
        public int position_WeldPosition;
        public int prefix_Above_LinePosition;
        public int prefix_Below_LinePosition;
        public int proces_TypePosition;
        public int reference_TextPosition;
        public int root_Face_AbovePosition;
        public int root_Face_BelowPosition;
        public int root_Opening_AbovePosition;
        public int root_Opening_BelowPosition;
        public int shop_WeldPosition;
        public int size_AbovePosition;
        public int size_BelowPosition;
        public int standardPosition;
        public int type_AbovePosition;
        public int type_BelowPosition;
        public int weld_NumberPosition;
        public int weld_Number_PrefixPosition;
        public int weld_Changed_GlobalPosition;
        public int weld_Changed_LocalPosition;
        public int total_PointsPosition;
        /// <summary>
        /// Holds the positions of uda columns as a list rather than one int, because the number of
        /// uda columns is not fixed. The constructor does not touch this field.
        /// </summary>
        public List<int> udaPosition;

        /// <summary>
        /// These unit strings are paired with length_Above and length_Below. They are the only unit
        /// fields WeldHeader declares, so no other weld column carries a unit here.
        /// </summary>
        public string length_AboveUnit;
        public string length_BelowUnit;
        /// <summary>
        /// These Dec values are paired with the two length unit fields above. The constructor sets
        /// both to 2.
        /// </summary>
        public int length_AboveDec;
        public int length_BelowDec;

        /// <summary>
        /// Runs in three steps: it clears all switches, it fixes each column's position, and it
        /// sets the length unit and Dec values. Then it appends 44 labels to weldOrderList. Labels
        /// are added to whatever the list already holds. A list that is reused, or passed to two
        /// constructions, gets another 44 entries each time, and duplicate labels result.
        /// </summary>
        public WeldHeader(ref List<string> weldOrderList)
        {
            // Turns off every switch by name, including uda and template. A new instance therefore
            // starts with no columns selected, whatever the caller does afterwards.
            weld_GUID = false;
            weld_ID = false;
            origin_New = false;
            weld_Type = false;
            angle_Above = false;
            angle_Below = false;
            around_Weld = false;
            connect_Assemblies = false;
            contour_Above = false;
            contour_Below = false;
            effective_Throat_Above = false;
            effective_Throat_Below = false;
            electrode_Classification = false;
            electrode_Coefficient = false;
            electrode_Strength = false;
            finish_Above = false;
            finish_Below = false;
            length_Above = false;
            length_Below = false;
            main_Object_ID = false;
            secondary_Object_ID = false;
            ndt_Inspection = false;
            pitch_Above = false;
            pitch_Below = false;
            position_Weld = false;
            prefix_Above_Line = false;
            prefix_Below_Line = false;
            proces_Type = false;
            reference_Text = false;
            root_Face_Above = false;
            root_Face_Below = false;
            root_Opening_Above = false;
            root_Opening_Below = false;
            shop_Weld = false;
            size_Above = false;
            size_Below = false;
            standard = false;
            type_Above = false;
            type_Below = false;
            weld_Number = false;
            weld_Number_Prefix = false;
            weld_Changed_Global = false;
            weld_Changed_Local = false;
            total_Points = false;
            uda = false;
            template = false;

            // position for output should start from 0 //
            weld_GUIDPosition = 0;
            // Positions run in steps of one. A maintainer who reorders or inserts a column must
            // renumber the fields that follow, so that the numbers still cover 0 to 43 without
            // gaps or repeats.
            weld_IDPosition = 1;
            origin_NewPosition = 2;
            weld_TypePosition = 3;
            angle_AbovePosition = 4;
            angle_BelowPosition = 5;
            around_WeldPosition = 6;
            connect_AssembliesPosition = 7;
            contour_AbovePosition = 8;
            contour_BelowPosition = 9;
            effective_Throat_AbovePosition = 10;
            effective_Throat_BelowPosition = 11;
            electrode_ClassificationPosition = 12;
            electrode_CoefficientPosition = 13;
            electrode_StrengthPosition = 14;
            finish_AbovePosition = 15;
            finish_BelowPosition = 16;
            length_AbovePosition = 17;
            length_BelowPosition = 18;
            main_Object_IDPosition = 19;
            secondary_Object_IDPosition = 20;
            ndt_InspectionPosition = 21;
            pitch_AbovePosition = 22;
            pitch_BelowPosition = 23;
            position_WeldPosition = 24;
            prefix_Above_LinePosition = 25;
            prefix_Below_LinePosition = 26;
            proces_TypePosition = 27;
            reference_TextPosition = 28;
            root_Face_AbovePosition = 29;
            root_Face_BelowPosition = 30;
            root_Opening_AbovePosition = 31;
            root_Opening_BelowPosition = 32;
            shop_WeldPosition = 33;
            size_AbovePosition = 34;
            size_BelowPosition = 35;
            standardPosition = 36;
            type_AbovePosition = 37;
            type_BelowPosition = 38;
            weld_NumberPosition = 39;
            weld_Number_PrefixPosition = 40;
            weld_Changed_GlobalPosition = 41;
            weld_Changed_LocalPosition = 42;
            total_PointsPosition = 43;

            // Both length columns share one unit, read through StringTable.Decode, so changing
            // the key changes both.
            length_AboveUnit = StringTable.Decode(69662);
            length_BelowUnit = StringTable.Decode(69662);
            // Both length columns get the same Dec value of 2, just as they share one unit.
            // Changing one column alone means editing only one of these two lines.
            length_AboveDec = 2;
            length_BelowDec = 2;

            // making weldOrderList //
            weldOrderList.Add("Connect Assemblies");
            weldOrderList.Add("Weld GUID");
            weldOrderList.Add("Weld ID");
            weldOrderList.Add("Origin (New / Changed)");
            weldOrderList.Add("Weld Type");
            weldOrderList.Add("Angle - Above");
            weldOrderList.Add("Angle - Below");
            weldOrderList.Add("Around Weld");
            weldOrderList.Add("Contour - Above");
            weldOrderList.Add("Contour - Below");
            weldOrderList.Add("Effective Throat - Above");
            weldOrderList.Add("Effective Throat - Below");
            weldOrderList.Add("Electrode - Classification");
            weldOrderList.Add("Electrode - Coefficient");
            weldOrderList.Add("Electrode - Strength");
            weldOrderList.Add("Finish - Above");
            weldOrderList.Add("Finish - Below");
            weldOrderList.Add("Length - Above");
            weldOrderList.Add("Length - Below");
            weldOrderList.Add("Main Object (ID)");
            weldOrderList.Add("Secondary Object (ID)");
            weldOrderList.Add("NDT");
            weldOrderList.Add("Pitch - Above");
            weldOrderList.Add("Pitch - Below");
            weldOrderList.Add("Weld Position");
            weldOrderList.Add("Prefix - Above Line");
            weldOrderList.Add("Prefix - Below Line");
            weldOrderList.Add("Process Type");
            weldOrderList.Add("Reference Text");
            weldOrderList.Add("Root Face - Above");
            weldOrderList.Add("Root Face - Below");
            weldOrderList.Add("Root Opening - Above");
            weldOrderList.Add("Root Opening - Below");
            weldOrderList.Add("Shop Weld");
            weldOrderList.Add("Size - Above");
            weldOrderList.Add("Size - Below");
            weldOrderList.Add("Standard");
            weldOrderList.Add("Type - Above");
            weldOrderList.Add("Type - Below");
            weldOrderList.Add("Weld Number");
            weldOrderList.Add("Weld Number Prefix");
            weldOrderList.Add("Weld Changed - Global");
            weldOrderList.Add("Weld Changed - Local");
            weldOrderList.Add("Total Points");
        }
    }

    /// <summary>
    /// Holds the column settings for reinforcement: 47 boolean switches and 18 pairs of unit and
    /// Dec fields for measured columns. Unlike WeldHeader it has no position fields. Its
    /// constructor only clears the switches and appends 45 labels, so the order of the labels in
    /// the list is the only column order it records.
    /// </summary>
    public class ReinforcementHeader
    {
        /// <summary>
        /// One switch per reinforcement column. The constructor sets every one to false, including
        /// uda and template, which get no label in the list below.
        /// </summary>
        public bool idNumber;
        public bool catalogName;
        public bool reinforcementClass;
        public bool crossBarLocation;
        public bool crossDistances;
        public bool crossSize;
        public bool cutByFatherPartCuts;
        public bool endFromPlaneOffset;
        public bool endHookShape;
        public bool endHookAngle;
        public bool endHookLength;
        public bool endHookRadius;
        public bool endPoint;
        public bool endPointOffsetType;
        public bool endPointOffsetValue;
        public bool father;
        public bool fromPlaneOffset;
        public bool grade;
        public bool leftOverhangCross;
        public bool leftOverhangLongitudinal;
        public bool length;
        public bool longitudinalDistances;
        public bool longitudinalSize;
        public bool longitudinalSpacingMethod;
        public bool meshType;
        public bool name;
        public bool onPlaneOffsets;
        public bool polygon;
        public bool radiusValues;
        public bool rightOverhangCross;
        public bool rightOverhangLongitudinal;
        public bool startFromPlaneOffset;
        public bool startHookShape;
        public bool startHookAngle;
        public bool startHookLength;
        public bool startHookRadius;
        public bool startPoint;
        public bool startPointOffsetType;
        public bool startPointOffsetValue;
        public bool width;
        public bool excludeType;
        public bool size;
        public bool spacings;
        public bool spacingType;
        public bool stirrupType;
        /// <summary>
        /// The uda and template switches have no matching label appended by the constructor. They
        /// are the two switches left over when the 47 switches are matched against the 45 labels.
        /// </summary>
        public bool uda;
        public bool template;

        /// <summary>
        /// Unit strings for the measured reinforcement columns, one per column that has a
        /// length-like value, plus rebarSizeUnit and spacingsUnit. The constructor does not assign
        /// these, so they stay null until something else sets them.
        /// </summary>
        public string lengthUnit;
        public string crossDistancesUnit;
        public string crossSizeUnit;
        public string endFromPlaneOffsetUnit;
        public string endHookLengthUnit;
        public string endPointOffsetValueUnit;
        public string leftOverhangCrossUnit;
        public string leftOverhangLongitudinalUnit;
        public string longitudinalDistancesUnit;
        public string longitudinalSizeUnit;
        public string rightOverhangCrossUnit;
        public string rightOverhangLongitudinalUnit;
        public string startFromPlaneOffsetUnit;
        public string startHookLengthUnit;
        public string startPointOffsetValueUnit;
        public string widthUnit;
        public string rebarSizeUnit;
        public string spacingsUnit;

        /// <summary>
        /// Dec values paired one-to-one with the unit fields above, 18 of each. The constructor
        /// leaves them at 0. When adding a measured column, add both a unit field and a Dec field
        /// so the two sets stay in step.
        /// </summary>
        public int lengthDec;
        public int crossDistancesDec;
        public int crossSizeDec;
        public int endFromPlaneOffsetDec;
        public int endHookLengthDec;
        public int endPointOffsetValueDec;
        public int leftOverhangCrossDec;
        public int leftOverhangLongitudinalDec;
        public int longitudinalDistancesDec;
        public int longitudinalSizeDec;
        public int rightOverhangCrossDec;
        public int rightOverhangLongitudinalDec;
        public int startFromPlaneOffsetDec;
        public int startHookLengthDec;
        public int startPointOffsetValueDec;
        public int widthDec;
        public int rebarSizeDec;
        public int spacingsDec;

        /// <summary>
        /// Sets every switch to false and then appends 45 labels to the list passed in by
        /// reference. As in WeldHeader, the labels go on after any entries the list already holds,
        /// so a list that is not empty gains duplicates. No position values are set here.
        /// </summary>
        public ReinforcementHeader(ref List<string> reinforcementHeader)
        {
            // Goes through every switch by name, one line each, in the same order as the
            // declarations above. Keeping that order makes it easy to check that none has been
            // left out when a column is added.
            idNumber = false;
            catalogName = false;
            reinforcementClass = false;
            crossBarLocation = false;
            crossDistances = false;
            crossSize = false;
            cutByFatherPartCuts = false;
            endFromPlaneOffset = false;
            endHookShape = false;
            endHookAngle = false;
            endHookLength = false;
            endHookRadius = false;
            endPoint = false;
            endPointOffsetType = false;
            endPointOffsetValue = false;
            father = false;
            fromPlaneOffset = false;
            grade = false;
            leftOverhangCross = false;
            leftOverhangLongitudinal = false;
            length = false;
            longitudinalDistances = false;
            longitudinalSize = false;
            longitudinalSpacingMethod = false;
            meshType = false;
            name = false;
            onPlaneOffsets = false;
            polygon = false;
            radiusValues = false;
            rightOverhangCross = false;
            rightOverhangLongitudinal = false;
            startFromPlaneOffset = false;
            startHookShape = false;
            startHookAngle = false;
            startHookLength = false;
            startHookRadius = false;
            startPoint = false;
            startPointOffsetType = false;
            startPointOffsetValue = false;
            width = false;
            excludeType = false;
            size = false;
            spacings = false;
            spacingType = false;
            stirrupType = false;
            uda = false;
            template = false;

            // Labels are appended in roughly the order the switches are declared, starting with ID
            // Number and ending with Stirrup Type. There are no position fields, so this sequence
            // is the only ordering this class gives the reinforcement columns.
            reinforcementHeader.Add("ID Number");
            reinforcementHeader.Add("Catalog Name");
            reinforcementHeader.Add("Class");
            reinforcementHeader.Add("Cross Bar Location");
            reinforcementHeader.Add("Cross Distances");
            reinforcementHeader.Add("Cross Size");
            reinforcementHeader.Add("Cut by Father Part Cuts");
            reinforcementHeader.Add("End From Plane Offset");
            reinforcementHeader.Add("End Hook Shape");
            reinforcementHeader.Add("End Hook Angle");
            reinforcementHeader.Add("End Hook Length");
            reinforcementHeader.Add("End Hook Radius");
            reinforcementHeader.Add("End Point");
            reinforcementHeader.Add("End Point Offset Type");
            reinforcementHeader.Add("End Point Offset Value");
            reinforcementHeader.Add("Father");
            reinforcementHeader.Add("From Plane Offset");
            reinforcementHeader.Add("Grade");
            reinforcementHeader.Add("Left Overhang Cross");
            reinforcementHeader.Add("Left Overhang Longitudinal");
            reinforcementHeader.Add("Length");
            reinforcementHeader.Add("Longitudinal Distances");
            reinforcementHeader.Add("Longitudinal Size");
            reinforcementHeader.Add("Longitudinal Spacing Method");
            reinforcementHeader.Add("Mesh Type");
            reinforcementHeader.Add("Name");
            reinforcementHeader.Add("On Plane Offsets");
            reinforcementHeader.Add("Polygon");
            reinforcementHeader.Add("Radius Values");
            reinforcementHeader.Add("Right Overhang Cross");
            reinforcementHeader.Add("Right Overhang Longitudinal");
            reinforcementHeader.Add("Start From Plane Offset");
            reinforcementHeader.Add("Start Hook Shape");
            reinforcementHeader.Add("Start Hook Angle");
            reinforcementHeader.Add("Start Hook Length");
            reinforcementHeader.Add("Start Hook Radius");
            reinforcementHeader.Add("Start Point");
            reinforcementHeader.Add("Start Point Offset Type");
            reinforcementHeader.Add("Start Point Offset Value");
            reinforcementHeader.Add("Width");
            reinforcementHeader.Add("Exclude Type");
            reinforcementHeader.Add("Size");
            reinforcementHeader.Add("Spacings");
            reinforcementHeader.Add("Spacing Type");
            // Stirrup Type is the last label, and spacings and spacingType come just before it,
            // matching the order of the switch declarations. New labels added after this line
            // would take the next places in the list.
            reinforcementHeader.Add("Stirrup Type");
        }
    }
}
