/*
 * Holds the text keys, labels, unit suffixes, CSV file names, separator lines and small integers
 * shared by a revision report, so other code spells each value in one place. Nothing here runs.
 * Every member is a public const, and C# copies a const's value into each place that reads it. The
 * class is internal, so only code in the same assembly can refer to these names. Several names
 * share a value, so code that compares against one of them also matches its twin.
 */
using System;

/// <summary>
/// A non-static class whose members are all const, so they are read through the type name; an
/// instance would give access to nothing more.
/// </summary>
internal class RevisionReportFields
{
    public const string NewLabel = "New";
    /// <summary>
    /// Many keys come in pairs ending in _Above and _Below, and the two members of a pair differ
    /// only in that suffix, so rename both sides together.
    /// </summary>
    public const string AngleAbove = "Angle_Above";
    public const string AngleBelow = "Angle_Below";
    public const string Area = "Area";
    public const string AroundWeld = "Around_Weld";
    public const string AssemblyCount = "Assembly_count";
    /// <summary>
    /// Bolt_changed here and Bolts_changed at BoltsChanged differ by one letter, so they are
    /// separate keys and must not be swapped.
    /// </summary>
    public const string BoltChanged = "Bolt_changed";
    public const string WeldChanged = "Weld_changed";
    public const string AssemblyMoved = "Assembly_moved";
    public const string AssemblyName = "Assembly_Name";
    public const string AssemblyNumber = "Assembly_Number";
    public const string Bolt = "Bolt";
    public const string BoltsChanged = "Bolts_changed";
    public const string Number = "Number";
    /// <summary>
    /// Length units come in three scales, cm, m and mm, each with a plain form and forms suffixed 2
    /// and 3; UnitKg is the only mass unit in the class.
    /// </summary>
    public const string UnitCm = "cm";
    public const string UnitCm2 = "cm2";
    public const string UnitCm3 = "cm3";
    /// <summary>
    /// Same value as ClassField; using both as case labels in one switch statement is a compile
    /// error for a duplicate case label.
    /// </summary>
    public const string ClassKey = "Class";
    /// <summary>
    /// Seven bare CSV file names with no directory part; on a case-sensitive file system the file
    /// on disk has to match this spelling exactly.
    /// </summary>
    public const string AssembliesConfigFile = "config_assemblies.csv";
    public const string AssembliesCountConfigFile = "config_assemblies_count.csv";
    public const string PartsConfigFile = "config_parts.csv";
    public const string PartsCountConfigFile = "config_parts_count.csv";
    public const string BoltsConfigFile = "config_bolts.csv";
    public const string WeldsConfigFile = "config_welds.csv";
    public const string ReinforcementConfigFile = "config_reinforcement.csv";
    public const string ConnectAssemblies = "Connect_Assemblies";
    public const string ContourAbove = "Contour_Above";
    public const string ContourBelow = "Contour_Below";
    /// <summary>
    /// Yes and No are written in mixed case, while YesUpper is all capitals; default .NET string
    /// equality is ordinal and case-sensitive, so "Yes" and "YES" only match under a case-ignoring
    /// comparison.
    /// </summary>
    public const string Yes = "Yes";
    public const string No = "No";
    public const string Deleted = "Deleted";
    public const string DistanceBetweenBoltChanged = "Distance_between_bolt_changed";
    public const string EffectiveThroatAbove = "Effective_Throat_Above";
    public const string EffectiveThroatBelow = "Effective_Throat_Below";
    public const string ElectrodeClassification = "Electrode_Classification";
    public const string ElectrodeCoefficient = "Electrode_Coefficient";
    public const string ElectrodeStrength = "Electrode_Strength";
    public const string RevisionToolReport = "Revision_tool_report";
    public const string Finish = "Finish";
    public const string FinishAbove = "Finish_Above";
    public const string FinishBelow = "Finish_Below";
    public const string GeometryChangedGlobal = "Geometry_changed_global";
    public const string GeometryChangedLocal = "Geometry_changed_local";
    /// <summary>
    /// Numbered series such as Hole_1 to Hole_5, Part_1 to Part_4, Nut_1 to Nut_2 and Washer_1 to
    /// Washer_3 have no shared base constant; a new slot needs its own member.
    /// </summary>
    public const string Hole1 = "Hole_1";
    public const string Hole2 = "Hole_2";
    public const string Hole3 = "Hole_3";
    public const string Hole4 = "Hole_4";
    public const string Hole5 = "Hole_5";
    public const string HoleType = "Holetype";
    public const string Changed = "Changed";
    public const string Id = "ID";
    public const string UnitKg = "kg";
    public const string Length = "Length";
    public const string LengthAbove = "Length_Above";
    public const string LengthBelow = "Length_Below";
    /// <summary>
    /// Three dash-only separator lines are defined; by their literals SeparatorLong is the longest
    /// and SeparatorMedium has fewer dashes than SeparatorShort, whatever the names suggest.
    /// </summary>
    public const string SeparatorLong = "-------------------";
    public const string MainObjectId = "Main_Object_ID";
    public const string Material = "Material";
    public const string SeparatorShort = "----------------";
    public const string UnitM = "m";
    public const string UnitM2 = "m2";
    public const string UnitM3 = "m3";
    public const string UnitMm = "mm";
    public const string UnitMm2 = "mm2";
    public const string UnitMm3 = "mm3";
    public const string MovedBolts = "Moved_bolts";
    /// <summary>
    /// Shares the value "Name" with ObjectName further down, so a string lookup cannot tell which
    /// of the two was meant.
    /// </summary>
    public const string Name = "Name";
    public const string NdtInspection = "NDT_Inspection";
    public const string NewOrigin = "New_Origin";
    public const string Weld = "Weld";
    public const string Nut1 = "Nut_1";
    public const string Nut2 = "Nut_2";
    public const string Part1 = "Part_1";
    public const string Part2 = "Part_2";
    public const string Part3 = "Part_3";
    public const string Part4 = "Part_4";
    public const string PartCount = "Part_count";
    public const string PartChanged = "Part_changed";
    public const string PartNumber = "Part_Number";
    public const string PartToBoltTo = "Part_to_bold_to";
    public const string Phase = "Phase";
    public const string PitchAbove = "Pitch_Above";
    public const string PitchBelow = "Pitch_Below";
    public const string PolygonWeld = "PolygonWeld";
    public const string PositionWeld = "Position_Weld";
    public const string PosNumber = "Pos_number";
    public const string Prefix = "Prefix";
    public const string PrefixAboveLine = "Prefix_Above_Line";
    public const string PrefixBelowLine = "Prefix_Below_Line";
    public const string ProcessType = "Proces_Type";
    public const string Profile = "Profile";
    public const string ReferenceLineChanged = "Reference_line_changed";
    public const string ReferenceText = "Reference_Text";
    public const string YesUpper = "YES";
    public const string RootFaceAbove = "Root_Face_Above";
    public const string RootFaceBelow = "Root_Face_Below";
    public const string RootOpeningAbove = "Root_Opening_Above";
    public const string RootOpeningBelow = "Root_Opening_Below";
    public const string RotateSlots = "Rotateslots";
    public const string Same = "Same";
    public const string SecondaryObjectId = "Secondary_Object_ID";
    public const string Shape = "Shape";
    public const string ShopWeld = "Shop_Weld";
    public const string SeparatorMedium = "------------";
    /// <summary>
    /// Shares the value "Size" with ReinforcementSize, so the two collide in any dictionary or
    /// switch keyed by the string.
    /// </summary>
    public const string Size = "Size";
    public const string SizeAbove = "Size_Above";
    public const string SizeBelow = "Size_Below";
    public const string SlottedHoleX = "Slotted_hole_X";
    public const string SlottedHoleY = "Slotted_hole_Y";
    /// <summary>
    /// StandardKey and StandardLabel both hold "Standard"; changing one leaves the other as it is,
    /// so the two names stop agreeing.
    /// </summary>
    public const string StandardKey = "Standard";
    public const string StandardLabel = "Standard";
    public const string StartNumber = "Start_number";
    /// <summary>
    /// Each integer const equals the number in its name, and the members are not in numeric order;
    /// NumberFourAlt near the end repeats the value 4.
    /// </summary>
    public const int NumberSeven = 7;
    public const int NumberTwo = 2;
    public const int NumberThree = 3;
    public const int NumberOne = 1;
    public const int NumberZero = 0;
    public const int NumberSix = 6;
    public const int NumberFour = 4;
    public const int NumberFive = 5;
    public const string Tolerance = "Tolerance";
    /// <summary>
    /// The value is only "t", and that letter occurs inside many other values here, so it has to be
    /// compared as a whole string rather than searched for as a substring.
    /// </summary>
    public const string Thickness = "t";
    public const string RevisionReportToolTitle = "Revision Report Tool";
    public const string TotalPoints = "Total_Points";
    public const string Type = "Type";
    public const string TypeAbove = "Type_Above";
    public const string TypeBelow = "Type_Below";
    public const string Volume = "Volume";
    public const string Washer1 = "Washer_1";
    public const string Washer2 = "Washer_2";
    public const string Washer3 = "Washer_3";
    public const string Weight = "Weight";
    public const string WeldGuid = "Weld_GUID";
    public const string WeldChangedGlobal = "Weld_Changed_Global";
    public const string WeldChangedLocal = "Weld_Changed_Local";
    public const string WeldId = "Weld_ID";
    public const string WeldNumber = "Weld_Number";
    public const string WeldNumberPrefix = "Weld_Number_Prefix";
    public const string WeldType = "Weld_Type";

    /// <summary>
    /// From here the keys take part in the reinforcement data; ReinforcementSize, ClassField,
    /// ObjectName and TotalLength repeat the values of Size, ClassKey, Name and Length, so those
    /// pairs are indistinguishable once reduced to text.
    /// </summary>
    public const string ReinforcementId = "Reinforcement_ID";
    public const string ReinforcementSize = "Size";
    public const string ClassField = "Class";
    public const string ExcludeType = "Exclude_Type";
    public const string FatherPart = "Father_Part";
    public const string FromPlaneOffset = "From_Plane_Offset";
    public const string Grade = "Grade";
    public const string ObjectName = "Name";
    public const string StirrupType = "Stirrup_Type";
    public const string Spacings = "Spacings";
    public const string SpacingType = "Spacing_Type";
    public const string StartFromPlaneOffset = "Start_From_Plane_Offset";
    public const string StartHookShape = "Start_Hook_Shape";
    public const string StartHookAngle = "Start_Hook_Angle";
    public const string StartHookLength = "Start_Hook_Length";
    public const string StartHookRadius = "Start_Hook_Radius";
    /// <summary>
    /// StartPoint and EndPoint begin parallel Start_ and End_ groups for hook shape, angle, length,
    /// radius and point offset type and value, and each key differs from its partner only in that
    /// prefix.
    /// </summary>
    public const string StartPoint = "Start_Point";
    public const string StartPointOffsetType = "Start_Point_Offset_Type";
    public const string StartPointOffsetValue = "Start_Point_Offset_Value";
    public const string EndFromPlaneOffset = "End_From_Plane_Offset";
    public const string EndHookShape = "End_Hook_Shape";
    public const string EndHookAngle = "End_Hook_Angle";
    public const string EndHookLength = "End_Hook_Length";
    public const string EndHookRadius = "End_Hook_Radius";
    public const string EndPoint = "End_Point";
    public const string EndPointOffsetType = "End_Point_Offset_Type";
    public const string EndPointOffsetValue = "End_Point_Offset_Value";
    public const string RadiusValues = "Radius_Values";
    public const string CatalogName = "Catalog_Name";
    public const string CrossBarLocation = "Cross_Bar_Location";
    public const string CrossDistances = "Cross_Distances";
    public const string CrossSize = "Cross_Size";
    public const string CutByFatherPartCuts = "Cut_By_Father_Part_Cuts";
    public const string LeftOverhangCross = "Left_Overhang_Cross";
    public const string LeftOverhangLongitudinal = "Left_Overhang_Longitudinal";
    /// <summary>
    /// TotalLength holds "Length", the same value as the Length constant, not a distinct total key.
    /// </summary>
    public const string TotalLength = "Length";
    public const string LongitudinalDistances = "Longitudinal_Distances";
    public const string LongitudinalSize = "Longitudinal_Size";
    public const string LongitudinalSpacingMethod = "Longitudinal_Spacing_Method";
    public const string MeshType = "Mesh_Type";
    public const string OnPlaneOffsets = "On_Plane_Offsets";
    public const string Polygon = "Polygon";
    public const string RightOverhangCross = "Right_Overhang_Cross";
    public const string RightOverhangLongitudinal = "Right_Overhang_Longitudinal";
    public const string Width = "Width";
    public const string Uda = "UDA";
    public const string Template = "Template";
    /// <summary>
    /// Equal to NumberFour; since both are const, either name compiles to the same literal 4
    /// wherever it is read.
    /// </summary>
    public const int NumberFourAlt = 4;
    public const int NumberNine = 9;
}
