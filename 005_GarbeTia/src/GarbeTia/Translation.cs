/*
 * Holds string keys as public constants. By their names they cover status and prompt messages,
 * report titles, column headings for parts, assemblies, bolts, welds and reinforcement, and change
 * labels for comparing sessions. Every value except Less_than_minute begins with albl_, and
 * several constants share one key string under different names. Because these are const fields,
 * the compiler copies each value into any assembly that uses it, so an edited key is seen only
 * after those assemblies are rebuilt.
 */
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using GarbeTia;

namespace GarbeTia
{
    /// <summary>
    /// Declares only constants, so members are read through the type name, as in
    /// Translation.Part_No, and an instance holds nothing to use.
    /// </summary>
    public class Translation
    {
        /// <summary>
        /// Prompt and status keys for the model connection and for database saving come first; here
        /// the key repeats the constant's name, which does not hold for every entry below.
        /// </summary>
        public const string No_connection_to_model = "albl_No_connection_to_model";

        public const string Are_you_sure_you_want_to_stop_saving_to_database = "albl_Are_you_sure_you_want_to_stop_saving_to_database";

        /// <summary>
        /// This key ends in an underscore, unlike its neighbours, so code that compares against it
        /// or appends to it must keep that trailing character.
        /// </summary>
        public const string Remaining_time = "albl_Remaining_time_";

        public const string Calculating = "albl_Calculating";

        /// <summary>
        /// The one value without the albl_ prefix; it is literal text rather than a key of the
        /// albl_ form.
        /// </summary>
        public const string Less_than_minute = "< 1 m";

        public const string Minutes = "albl_m";

        public const string Seconds = "albl_s";

        public const string Please_choose_sessions_or_choose_different_sessions = "albl_Please_choose_sessions_or_choose_different_sessions";

        public const string Are_you_sure_you_want_to_delete_this_time_session = "albl_Are_you_sure_you_want_to_delete_this_time_session";

        public const string Excel_file_not_created = "albl_Excel_file_not_created";

        /// <summary>
        /// Report title keys, one per object kind; Rebars_report further down completes the set of
        /// five, alongside parts, assemblies, bolts and welds.
        /// </summary>
        public const string Parts_report = "albl_Parts_report";

        public const string Assemblies_report = "albl_Assemblies_report";

        public const string Bolts_report = "albl_Bolts_report";

        public const string Welds_report = "albl_Welds_report";

        /// <summary>
        /// The key text reads Weld_changed while the name says Asm_changed_weld; names and keys
        /// also differ for Asm_No, Finish, ProcesType and Father, so search by the key string when
        /// tracing where a text is used.
        /// </summary>
        public const string Asm_changed_weld = "albl_Weld_changed";

        public const string Part_Count = "albl_Parts_count";

        /// <summary>
        /// Holds the same string as CompareComplete further down; the two constants are
        /// independent, so editing one leaves the other on the old key.
        /// </summary>
        public const string Compare_complete = "albl_Compare_complete";

        public const string Part_not_found_in_actual_model = "albl_Part_not_found_in_actual_model";

        public const string NewOrigin = "albl_New_origin";

        /// <summary>
        /// Attribute heading keys for parts and assemblies start here; several of these strings are
        /// reused by later constants under other names.
        /// </summary>
        public const string ID = "albl_ID";

        public const string Part_No = "albl_Part_No";

        public const string Asm_No = "albl_Ass_No";

        public const string Phase = "albl_Phase";

        public const string Profile = "albl_Profile";

        public const string Material = "albl_Material";

        public const string Length = "albl_Length";

        public const string Weight = "albl_Weight";

        public const string Volume = "albl_Volume";

        public const string Area = "albl_Area";

        public const string Name = "albl_Name";

        public const string Finish = "albl_Finish_r";

        public const string Class = "albl_Class";

        /// <summary>
        /// Change-category keys; geometry changes come as a local and a global key, a split that
        /// WeldChangedLocal and WeldChangedGlobal repeat for welds and Changed_local and
        /// Changed_global repeat further down.
        /// </summary>
        public const string Reference_line_change = "albl_Reference_line_change";

        public const string Geometry_change_local = "albl_Geometry_change_local";

        public const string Geometry_change_global = "albl_Geometry_change_global";

        public const string Bolts_changed = "albl_Bolts_changed";

        /// <summary>
        /// Bolt attribute heading keys follow; each numbered slot has its own constant: five holes,
        /// three washers, two nuts and four parts, besides Part_To_Bolt_To.
        /// </summary>
        public const string Size = "albl_Size";

        public const string Standard = "albl_Standard";

        public const string Type = "albl_Type";

        public const string Number = "albl_Number";

        public const string Shape = "albl_Shape";

        public const string Tolerance = "albl_Tolerance";

        public const string Holetype = "albl_Holetype";

        public const string Slotted_Hole_X = "albl_Slotted_Hole_X";

        public const string Slotted_Hole_Y = "albl_Slotted_Hole_Y";

        public const string Rotateslots = "albl_Rotateslots";

        public const string Bolt = "albl_Bolt";

        public const string Washer_1 = "albl_Washer_1";

        public const string Hole_1 = "albl_Hole_1";

        public const string Hole_2 = "albl_Hole_2";

        public const string Hole_3 = "albl_Hole_3";

        public const string Hole_4 = "albl_Hole_4";

        public const string Hole_5 = "albl_Hole_5";

        public const string Washer_2 = "albl_Washer_2";

        public const string Washer_3 = "albl_Washer_3";

        public const string Nut_1 = "albl_Nut_1";

        public const string Nut_2 = "albl_Nut_2";

        public const string Part_To_Bolt_To = "albl_Part_To_Bolt_To";

        public const string Part_1 = "albl_Part_1";

        public const string Part_2 = "albl_Part_2";

        public const string Part_3 = "albl_Part_3";

        public const string Part_4 = "albl_Part_4";

        public const string Distance_between_bolt_changed = "albl_Distance_between_bolt_changed";

        public const string Moved_bolts = "albl_Moved_bolts";

        public const string Pos_No = "albl_Pos_No";

        public const string Prefix = "albl_Prefix";

        public const string Start_number = "albl_Start_number";

        public const string Assembly_moved = "albl_Assembly_moved";

        /// <summary>
        /// Part_changed and Changed_part hold different keys despite the similar names; the keys
        /// after them come in Changed, New and Deleted triples for parts, assemblies and welds.
        /// </summary>
        public const string Part_changed = "albl_Part_changed";

        public const string Changed_part = "albl_Changed_part";

        public const string New_part = "albl_New_part";

        public const string Deleted_part = "albl_Deleted_part";

        public const string Changed_assembly = "albl_Changed_assembly";

        public const string New_assembly = "albl_New_assembly";

        public const string Deleted_assembly = "albl_Deleted_assembly";

        public const string Changed_weld = "albl_Changed_weld";

        public const string New_weld = "albl_New_weld";

        public const string Deleted_weld = "albl_Deleted_weld";

        /// <summary>
        /// Weld attribute heading keys; most come as Above and Below pairs, one key per side, from
        /// AngleAbove and AngleBelow to TypeAbove and TypeBelow.
        /// </summary>
        public const string WeldGuid = "albl_Weld_GUID";

        public const string WeldType = "albl_Weld_type";

        public const string AngleAbove = "albl_Angle_above";

        public const string AngleBelow = "albl_Angle_below";

        public const string AroundWeld = "albl_Around_weld";

        public const string ConnectAssemblies = "albl_Connect_assemblies";

        public const string ContourAbove = "albl_Contour_above";

        public const string ContourBelow = "albl_Contour_below";

        public const string EffectiveThroatAbove = "albl_Effective_throat_above";

        public const string EffectiveThroatBelow = "albl_Effective_throat_below";

        /// <summary>
        /// The key strings keep the spellings clasification and coeficient; renaming these
        /// constants leaves the keys untouched, while editing the strings changes which key they
        /// hold.
        /// </summary>
        public const string ElectrodeClasification = "albl_Electrode_clasification";

        public const string ElectrodeCoeficient = "albl_Electrode_coeficient";

        public const string ElectrodeStrength = "albl_Electrode_strength";

        public const string FinishAbove = "albl_Finish_above";

        public const string FinishBelow = "albl_Finish_below";

        public const string LengthAbove = "albl_Length_above";

        public const string LengthBelow = "albl_Length_below";

        public const string MainObjectID = "albl_Main_object_ID";

        public const string SecondaryObjectID = "albl_Secondary_object_ID";

        public const string NDTinspection = "albl_NDT_inspection";

        public const string PitchAbove = "albl_Pitch_above";

        public const string PitchBelow = "albl_Pitch_below";

        public const string PositionWeld = "albl_Position_weld";

        public const string PrefixAboveLine = "albl_Prefix_above_line";

        public const string PrefixBelowLine = "albl_Prefix_below_line";

        public const string ProcesType = "albl_Process_type";

        public const string ReferenceText = "albl_Reference_text";

        public const string RootFaceAbove = "albl_Root_face_above";

        public const string RootFaceBelow = "albl_Root_face_below";

        public const string RootOpeningAbove = "albl_Root_opening_above";

        public const string RootOpeningBelow = "albl_Root_opening_below";

        public const string ShopWeld = "albl_Shop_weld";

        public const string SizeAbove = "albl_Size_above";

        public const string SizeBelow = "albl_Size_below";

        public const string TypeAbove = "albl_Type_above";

        public const string TypeBelow = "albl_Type_below";

        public const string WeldNumber = "albl_Weld_number";

        public const string WeldNumberPrefix = "albl_Weld_number_prefix";

        public const string WeldChangedGlobal = "albl_Weld_changed_global";

        public const string WeldChangedLocal = "albl_Weld_changed_local";

        public const string TotalPoints = "albl_Total_points";

        public const string Could_not_find_config_file = "albl_Could_not_find_config_file";

        public const string Loaded_default_values = "albl_Loaded_default_values";

        public const string Wrong_config_file = "albl_Wrong_config_file";

        /// <summary>
        /// RevisionPartList is the parts counterpart of Revision_assembly_list and the later list
        /// titles, though it sits here with the report header keys rather than beside
        /// Changed_parts.
        /// </summary>
        public const string RevisionPartList = "albl_Revision_part_list";

        public const string Date = "albl_Date";

        public const string Model = "albl_Model";

        public const string Time = "albl_Time";

        public const string ProjectName = "albl_Project_name";

        public const string ComparedNumberingSessions = "albl_Compared_numbering_sessions";

        /// <summary>
        /// NewString, OriginalString and SameString hold the bare keys New, Original and Same; the
        /// String suffix exists only in the constant names.
        /// </summary>
        public const string NewString = "albl_New";

        public const string OriginalString = "albl_Original";

        public const string SameString = "albl_Same";

        public const string Changed_parts = "albl_Changed_parts";

        public const string Part = "albl_Part";

        public const string Assembly = "albl_Assembly";

        public const string Reference = "albl_Reference";

        public const string Geometry = "albl_Geometry";

        public const string Bolts = "albl_Bolts";

        /// <summary>
        /// These three keys are lowercase after albl_, so albl_changed here and albl_Changed_part
        /// above are different strings for any exact comparison.
        /// </summary>
        public const string Line_changed = "albl_line_changed";

        public const string Changed_local = "albl_changed_local";

        public const string Changed_global = "albl_changed_global";

        public const string Changed = "albl_changed";

        public const string No = "albl_No";

        public const string Yes = "albl_Yes";

        /// <summary>
        /// PartID uses albl_PartID with no separator, while the assembly, bolt and weld ID keys
        /// separate words with an underscore.
        /// </summary>
        public const string PartID = "albl_PartID";

        public const string New_parts_in_session = "albl_New_parts_in_session";

        public const string Deleted_parts_from_session = "albl_Deleted_parts_from_session";

        public const string Revision_assembly_list = "albl_Revision_assembly_list";

        public const string Changed_assemblies = "albl_Changed_assemblies";

        public const string Pos_Number = "albl_Pos_number";

        public const string Moved = "albl_Moved";

        public const string Assembly_ID = "albl_Assembly_ID";

        public const string New_assemblies_in_session = "albl_New_assemblies_in_session";

        public const string Deleted_assemblies_in_session = "albl_Deleted_assemblies_in_session";

        /// <summary>
        /// Bolts and welds follow the same order: list title, changed heading, ID heading, new
        /// list, deleted list; assemblies add Pos_Number and Moved, and reinforcement further down
        /// has no ID key.
        /// </summary>
        public const string Revision_bolts_list = "albl_Revision_bolts_list";

        public const string Changed_bolts = "albl_Changed_bolts";

        public const string Bolt_ID = "albl_Bolt_ID";

        public const string New_bolts = "albl_New_bolts";

        public const string Deleted_bolts = "albl_Deleted_bolts";

        public const string Revision_welds_list = "albl_Revision_welds_list";

        public const string Changed_welds = "albl_Changed_welds";

        public const string WeldID = "albl_Weld_ID";

        public const string New_welds = "albl_New_welds";

        public const string Deleted_welds = "albl_Deleted_welds";

        public const string Welds = "albl_Welds";

        /// <summary>
        /// TOTALCOUNTNEW maps to albl_New_total; the word order of the name is reversed from the
        /// key.
        /// </summary>
        public const string TOTALCOUNTNEW = "albl_New_total";

        public const string DeletedObject = "albl_Deleted_object";

        public const string AssemblyCount = "albl_Assembly_Count";

        public const string WriteError = "albl_Write_Error";

        public const string CloseFile = "albl_Close_file";

        public const string CantWriteToOutputFile = "albl_Cant_write_to_output_file";

        /// <summary>
        /// Each Run key is a whole prompt asking for the export file of one object kind first, for
        /// the same five kinds as the report titles.
        /// </summary>
        public const string RunPart = "albl_Please_create_export_file_for_parts_first";

        public const string RunAssembly = "albl_Please_create_export_file_for_assemblies_first";

        public const string RunBolt = "albl_Please_create_export_file_for_bolts_first";

        public const string RunWeld = "albl_Please_create_export_file_for_welds_first";

        public const string RunRebar = "albl_Please_create_export_file_for_reinforcement_first";

        public const string CreateExportFile = "albl_Create_export_file";

        public const string StopCreatingExportFile = "albl_Stop_creating_export_file";

        /// <summary>
        /// The MessageToUser keys cover three status texts: Ready, Working and Canceling.
        /// </summary>
        public const string MessageToUserReady = "albl_Ready";

        public const string MessageToUserWorking = "albl_Working";

        public const string MessageToUserCanceling = "albl_Canceling";

        public const string CreateCSV = "albl_create_CSV";

        public const string CreateXLS = "albl_create_XLS";

        public const string DatabaseCompare = "albl_Database_compare";

        public const string FileCreated = "albl_File_created";

        public const string CompareComplete = "albl_Compare_complete";

        public const string SaveToDBStopped = "albl_Saving_to_database_stopped";

        /// <summary>
        /// RebarSize, RebarClass and RebarName reuse the part keys albl_Size, albl_Class and
        /// albl_Name, so rebar and part columns carry the same heading key.
        /// </summary>
        public const string RebarSize = "albl_Size";

        public const string RebarClass = "albl_Class";

        public const string ExcludeType = "albl_Exclude_type";

        public const string Father = "albl_Father_part_ID";

        public const string FromPlaneOffset = "albl_From_plane_offset";

        public const string Grade = "albl_Grade";

        public const string RebarName = "albl_Name";

        public const string StirrupType = "albl_Stirrup_type";

        public const string Spacings = "albl_Spacings";

        public const string SpacingType = "albl_Spacing_type";

        public const string StartFromPlaneOffset = "albl_Start_from_plane_offset";

        /// <summary>
        /// Start and End groups mirror each other entry for entry: plane offset, hook shape, angle,
        /// length and radius, point, and point offset type and value, eight keys each.
        /// </summary>
        public const string StartHookShape = "albl_Start_hook_shape";

        public const string StartHookAngle = "albl_Start_hook_angle";

        public const string StartHookLength = "albl_Start_hook_length";

        public const string StartHookRadius = "albl_Start_hook_radius";

        public const string StartPoint = "albl_Start_point";

        public const string StartPointOffsetType = "albl_Start_point_offset_type";

        public const string StartPointOffsetValue = "albl_Start_point_offset_value";

        public const string EndFromPlaneOffset = "albl_End_from_plane_offset";

        public const string EndHookShape = "albl_End_hook_shape";

        public const string EndHookAngle = "albl_End_hook_angle";

        public const string EndHookLength = "albl_End_hook_length";

        public const string EndHookRadius = "albl_End_hook_radius";

        public const string EndPoint = "albl_End_point";

        public const string EndPointOffsetType = "albl_End_point_offset_type";

        public const string EndPointOffsetValue = "albl_End_point_offset_value";

        /// <summary>
        /// Rebars maps to albl_Reinforcement, the word the reinforcement revision keys use, not
        /// albl_Rebars.
        /// </summary>
        public const string Rebars = "albl_Reinforcement";

        public const string RadiusValues = "albl_Radius_values";

        public const string Rebars_report = "albl_Rebars_report";

        /// <summary>
        /// Mesh attribute keys; overhangs come as four keys, left and right for both the cross and
        /// the longitudinal direction.
        /// </summary>
        public const string CatalogName = "albl_Catalog_name";

        public const string CrossBarLocation = "albl_Cross_bar_location";

        public const string CrossDistances = "albl_Cross_distances";

        public const string CrossSize = "albl_Cross_size";

        public const string CutByFatherPartCuts = "albl_Cut_by_father_part_cuts";

        public const string LeftOverhangCross = "albl_Left_overhang_cross";

        public const string LeftOverhangLongitudinal = "albl_Left_overhang_longitudinal";

        /// <summary>
        /// MeshLength holds albl_Length, the same key as Length in the part headings.
        /// </summary>
        public const string MeshLength = "albl_Length";

        public const string LongitudinalDistances = "albl_Longitudinal_distances";

        public const string LongitudinalSize = "albl_Longitudinal_size";

        public const string LongitudinalSpacingMethod = "albl_Longitudinal_spacing_method";

        public const string MeshType = "albl_Mesh_type";

        public const string OnPlaneOffsets = "albl_On_plane_offsets";

        public const string Polygon = "albl_Polygon";

        public const string RightOverhangCross = "albl_Right_overhang_cross";

        public const string RightOverhangLongitudinal = "albl_Right_overhang_longitudinal";

        public const string Width = "albl_Width";

        public const string Revision_reinforcement_list = "albl_Revision_reinforcement_list";

        public const string Changed_reinforcement = "albl_Changed_reinforcement";

        public const string New_reinforcement = "albl_New_reinforcement";

        public const string Deleted_reinforcement = "albl_Deleted_reinforcement";

        /// <summary>
        /// RebarGroup and RebarSingle put their words in different orders: albl_Rebar_group versus
        /// albl_Single_rebar.
        /// </summary>
        public const string RebarGroup = "albl_Rebar_group";

        public const string RebarSingle = "albl_Single_rebar";

        public const string UDA = "albl_UDA";

        public const string Template = "albl_Template";

        public const string Was = "albl_was";

        public const string NewCount = "albl_New_count";

        public const string OriginalCount = "albl_Original_count";

        public const string MainPartMaterial = "albl_Main_part_material";

        public const string MainPartLength = "albl_Main_part_length";
    }
}
