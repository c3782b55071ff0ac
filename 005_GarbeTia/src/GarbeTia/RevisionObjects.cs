/*
 * Describes the report columns for assemblies, bolts and parts. Each header class has a boolean
 * per column that switches it on or off, an int giving the column's zero-based position, and, for
 * measured values, decimal-count and unit fields. Each constructor clears every switch, sets the
 * positions, and appends the matching "PART/..." column paths to the caller's list in that same
 * order. A position therefore equals the list index of its path only when the list is empty on
 * entry. The constructor never clears the list, so reusing one list for a second header shifts
 * every index.
 */
using System.Data.SQLite;
using System.Collections.Generic;
using System;

namespace GarbeTia
{
    /// <summary>
    /// The *Position fields hold indexes into assemblyOrderList, and the Dec/Unit fields hold
    /// formatting for the quantity columns.
    /// </summary>
    public class AssemblyHeader
    {
        /// <summary>
        /// Each of these switches marks whether its column is used, and the constructor sets every
        /// one to false.
        /// </summary>
        public bool assemblyCount;
        public bool boltChanged;
        public bool changed;
        public bool id;
        public bool moved;
        public bool name;
        public bool newOrigin;
        public bool posNumber;
        public bool prefix;
        public bool startNumber;
        public bool weldChanged;

        public bool uda;
        public bool template;

        public bool material;
        public bool length;
        public bool weight;
        public bool volume;

        /// <summary>
        /// The constructor assigns positions 0 to 10 in the order of its eleven Add calls. For
        /// example, movedPosition 6 points to the seventh entry, "PART/REV: Moved Between Checks".
        /// </summary>
        public int assemblyCountPosition;
        public int boltChangedPosition;
        public int changedPosition;
        public int idPosition;
        public int movedPosition;
        public int namePosition;
        public int newOriginPosition;
        public int posNumberPosition;
        public int prefixPosition;
        public int startNumberPosition;
        public int weldChangedPosition;

        /// <summary>
        /// The constructor never assigns materialPosition, lengthPosition, weightPosition,
        /// volumePosition, their Dec fields or the three Unit fields. They keep the defaults 0 and
        /// null unless set after construction, so several of them share index 0 with idPosition.
        /// </summary>
        public int materialPosition;
        public int lengthPosition;
        public int lengthDec;
        public int weightPosition;
        public int weightDec;
        public int volumePosition;
        public int volumeDec;
        public string volumeUnit;
        public string lengthUnit;
        public string weightUnit;
        /// <summary>
        /// The list is appended to, not cleared. The positions set below match its indexes only if
        /// it is empty when passed in.
        /// </summary>
        public AssemblyHeader(ref List<string> assemblyOrderList)
        {
            id = false;
            newOrigin = false;
            name = false;
            posNumber = false;
            prefix = false;
            startNumber = false;



            moved = false;
            changed = false;
            weldChanged = false;
            boltChanged = false;
            assemblyCount = false;

            uda = false;
            template = false;
            material = false;
            length = false;
            weight = false;
            volume = false;

            idPosition = 0;
            newOriginPosition = 1;
            namePosition = 2;
            posNumberPosition = 3;
            prefixPosition = 4;
            startNumberPosition = 5;
            movedPosition = 6;
            changedPosition = 7;
            weldChangedPosition = 8;
            boltChangedPosition = 9;
            assemblyCountPosition = 10;

            // This Add order must stay in step with the position values above. Inserting a column
            // here means renumbering every position that follows it.
            assemblyOrderList.Add("PART/Assembly identifier");
            assemblyOrderList.Add("PART/New origin in Global system");
            assemblyOrderList.Add("PART/Assembly name");
            assemblyOrderList.Add("PART/Assembly position number");
            assemblyOrderList.Add("PART/Prefix");
            assemblyOrderList.Add("PART/Start number");
            assemblyOrderList.Add("PART/REV: Moved Between Checks");
            assemblyOrderList.Add("PART/REV: Changed Part(s) in Assembly Between Checks");
            assemblyOrderList.Add("PART/REV: Changed Weld(s) in Assembly Between Checks");
            assemblyOrderList.Add("PART/REV: Changed Bolt(s) in Assembly Between Checks");
            assemblyOrderList.Add("PART/REV: Assembly Count of Part and Bolts Between Checks");
        }

        // Column keys of the assembly text report (MainForm.AssemblyTextRows.cs), as in assemblyOrderList.
        public const string checkPointIdHeader = "Assembly identifier";
        public const string checkPointOriginHeader = "New origin in Global system";
        public const string checkPointNameAttHeader = "Assembly name";
        public const string checkPointPosTypeHeader = "Assembly position number";
        public const string checkPointPrefixHeader = "Prefix";
        public const string checkPointStartNoHeader = "Start number";
        public const string checkPointMovedHeader = "REV: Moved Between Checks";
        public const string checkPointChangedHeader = "REV: Changed Part(s) in Assembly Between Checks";
        public const string checkPointWeldHeader = "REV: Changed Weld(s) in Assembly Between Checks";
        public const string checkPointBoltHeader = "REV: Changed Bolt(s) in Assembly Between Checks";
        public const string checkPointCountHeader = "REV: Assembly Count of Part and Bolts Between Checks";
        /// <summary>
        /// The constants above match the list entries with the "PART/" prefix removed, for example
        /// "PART/Prefix" becomes "Prefix". Length, Weight, Volume, Profile and Last revision have
        /// no entry among the eleven paths the constructor adds.
        /// </summary>
        public const string checkPointLengthHeader = "Length";
        public const string checkPointWeightHeader = "Weight";
        public const string checkPointVolumeHeader = "Volume";
        public const string checkPointProfileHeader = "Profile";
        public const string checkLastRevisionHeader = "Last revision";
    }

    /// <summary>
    /// Uses the same flag, position and path scheme as AssemblyHeader, here for 31 bolt columns at
    /// positions 0 to 30, plus unit and decimal settings for length and tolerance.
    /// </summary>
    public class BoltHeader
    {
        public bool bolt;

        //PART/Bolt/Distance between Bolts
        public bool distanceBetweenBolt;

        /// <summary>
        /// The hole, washer, nut and bolt switches correspond to the "Do ..." columns, which are
        /// added in the order bolt, washer1, hole1 to hole5, washer2, washer3, nut1, nut2.
        /// </summary>
        public bool hole1;

        public bool hole2;

        public bool hole3;

        public bool hole4;

        public bool hole5;

        public bool holeType;

        public bool id;

        //PART/Bolt/Bolt Length
        public bool length;

        public bool movedBolts;

        public bool newOrigin;

        public bool number;

        public bool nut1;

        public bool nut2;

        /// <summary>
        /// part1 to part4 pair with the four "Do Cut by this Part/Assembly" columns at positions 25
        /// to 28. partToBoldTo is the "Bolt Connect Two Parts" REV column at position 24.
        /// </summary>
        public bool part1;

        public bool part2;

        public bool part3;

        public bool part4;

        public bool partToBoldTo;

        public bool rotateSlots;

        public bool shape;

        public bool size;

        public bool slottedHoleX;

        public bool slottedHoleY;

        public bool standard;

        public bool tolerance;

        public bool type;

        public bool washer1;

        public bool washer2;

        public bool washer3;

        /// <summary>
        /// Neither uda nor template has a position or a column path; the constructor only resets
        /// them.
        /// </summary>
        public bool uda;
        public bool template;

        public int boltPosition;

        //PART/Bolt/Distance Between Bolts
        public int distanceBetweenBoltPosition;

        public int hole1Position;

        public int hole2Position;

        public int hole3Position;

        public int hole4Position;

        public int hole5Position;

        public int holeTypePosition;

        public int idPosition;

        //PART/Bolt/Bolt Length
        public int lengthDec;

        public int lengthPosition;

        public int movedBoltsPosition;

        public int newOriginPosition;

        public int numberPosition;

        public int nut1Position;

        public int nut2Position;

        public int part1Position;

        public int part2Position;

        public int part3Position;

        public int part4Position;

        public int partToBoldToPosition;

        public int rotateSlotsPosition;

        public int shapePosition;

        public int sizePosition;

        public int slottedHoleXPosition;

        public int slottedHoleYPosition;

        public int standardPosition;

        //PART/Bolt/Bolt Tolerance
        public int toleranceDec;

        public int tolerancePosition;

        public int typePosition;

        public int washer1Position;

        public int washer2Position;

        public int washer3Position;
        public string lengthUnit;
        public string toleranceUnit;

        /// <summary>
        /// Resets the switches, assigns positions 0 to 30, sets millimetre units with zero
        /// decimals, then appends the 31 paths in position order.
        /// </summary>
        public BoltHeader(ref List<string> headerBolts)
        {
            id = false;
            newOrigin = false;
            size = false;
            standard = false;
            type = false;
            length = false;
            number = false;
            shape = false;
            tolerance = false;
            holeType = false;
            slottedHoleX = false;
            slottedHoleY = false;
            rotateSlots = false;
            bolt = false;
            washer1 = false;
            hole1 = false;
            hole2 = false;
            hole3 = false;
            hole4 = false;
            hole5 = false;
            washer2 = false;
            washer3 = false;
            nut1 = false;
            nut2 = false;
            partToBoldTo = false;
            part1 = false;
            part2 = false;
            part3 = false;
            part4 = false;
            distanceBetweenBolt = false;
            movedBolts = false;
            uda = false;
            template = false;

            idPosition = 0;
            newOriginPosition = 1;
            sizePosition = 2;
            standardPosition = 3;
            typePosition = 4;
            lengthPosition = 5;
            numberPosition = 6;
            shapePosition = 7;
            tolerancePosition = 8;
            holeTypePosition = 9;
            slottedHoleXPosition = 10;
            slottedHoleYPosition = 11;
            rotateSlotsPosition = 12;
            boltPosition = 13;
            washer1Position = 14;
            hole1Position = 15;
            hole2Position = 16;
            hole3Position = 17;
            hole4Position = 18;
            hole5Position = 19;
            washer2Position = 20;
            washer3Position = 21;
            nut1Position = 22;
            nut2Position = 23;
            partToBoldToPosition = 24;
            part1Position = 25;
            part2Position = 26;
            part3Position = 27;
            part4Position = 28;
            distanceBetweenBoltPosition = 29;
            movedBoltsPosition = 30;

            // Unlike AssemblyHeader, the bolt header starts with units set: "mm" for both length
            // and tolerance, with 0 decimals.
            lengthUnit = "mm";
            toleranceUnit = "mm";

            lengthDec = 0;
            toleranceDec = 0;

            //PART/Bolt
            headerBolts.Add("PART/Bolt/Identifier");
            headerBolts.Add("PART/New origin in Global system");
            headerBolts.Add("PART/Bolt/Size");
            headerBolts.Add("PART/Bolt/Standard");
            headerBolts.Add("PART/Bolt/Bolt Type");
            headerBolts.Add("PART/Bolt/Bolt Length");
            // numberPosition 6 points to a REV comparison column, not to a "PART/Bolt/..."
            // property path.
            headerBolts.Add("PART/REV: Number of like Bolts between Checks");
            headerBolts.Add("PART/Bolt/Shape");
            headerBolts.Add("PART/Bolt/Bolt Tolerance");
            headerBolts.Add("PART/Bolt/Hole Type");
            headerBolts.Add("PART/Bolt/Slotted Hole X");
            headerBolts.Add("PART/Bolt/Slotted Hole Y");
            headerBolts.Add("PART/Bolt/Rotate Slots");
            // From here, entries 13 to 23 follow the switch order. For example, hole3Position 17
            // is the eighteenth Add, "PART/Bolt/Do Hole 3".
            headerBolts.Add("PART/Bolt/Do Bolt");
            headerBolts.Add("PART/Bolt/Do Washer 1");
            headerBolts.Add("PART/Bolt/Do Hole 1");
            headerBolts.Add("PART/Bolt/Do Hole 2");
            headerBolts.Add("PART/Bolt/Do Hole 3");
            headerBolts.Add("PART/Bolt/Do Hole 4");
            headerBolts.Add("PART/Bolt/Do Hole 5");
            headerBolts.Add("PART/Bolt/Do Washer 2");
            headerBolts.Add("PART/Bolt/Do Washer 3");
            headerBolts.Add("PART/Bolt/Do Nut 1");
            headerBolts.Add("PART/Bolt/Do Nut 2");
            headerBolts.Add("PART/REV: Bolt Connect Two Parts Between Checks");
            headerBolts.Add("PART/Bolt/Do Cut by this Part/Assembly1");
            headerBolts.Add("PART/Bolt/Do Cut by this Part/Assembly2");
            headerBolts.Add("PART/Bolt/Do Cut by this Part/Assembly3");
            headerBolts.Add("PART/Bolt/Do Cut by this Part/Assembly4");
            headerBolts.Add("PART/REV: Distance Between Bolt Changed Between Checks");
            headerBolts.Add("PART/REV: Moved Between Checks");
        }
    }

    /// <summary>
    /// Describes 19 part columns at positions 0 to 18, with Dec and Unit settings for length,
    /// weight, volume and area.
    /// </summary>
    public class PartHeader
    {
        public bool area;

        public bool assemblyNumber;

        public bool boltsChanged;

        public bool classNumber;

        public bool finish;

        public bool geometryGlobal;

        public bool geometryLocal;

        public bool length;

        public bool material;

        public bool name;

        public bool originNew;

        public bool partCount;

        public bool partNumber;

        public bool partsId;

        public bool phase;

        public bool profile;

        public bool referenceLine;

        public bool volume;

        public bool weight;
        /// <summary>
        /// Like the other headers, uda and template are switches with no position and no column
        /// path.
        /// </summary>
        public bool uda;
        public bool template;

        public int areaDec;

        public int areaPosition;

        public int assemblyNumberPosition;

        public int boltsChangedPosition;

        public int classNumberPosition;

        public int finishPosition;

        public int geometryGlobalPosition;

        public int geometryLocalPosition;

        public int lengthDec;

        public int lengthPosition;

        public int materialPosition;

        public int namePosition;

        public int originNewPosition;

        /// <summary>
        /// partCountPositin is the position of the last column, "Count of Parts in Assembly Between
        /// Checks", which the constructor sets to 18.
        /// </summary>
        public int partCountPositin;

        public int partNumberPosition;

        public int partsIdPosition;

        public int phasePosition;

        public int profilePosition;

        public int referenceLinePosition;

        public int volumeDec;

        public int volumePosition;

        public int weightDec;

        public int weightPosition;

        public string areaUnit;

        public string weightUnit;

        public string lengthUnit;

        public string volumeUnit;

        /// <summary>
        /// Resets the switches, assigns positions 0 to 18, appends the 19 paths in that order, then
        /// sets the default decimals and units.
        /// </summary>
        public PartHeader(ref List<string> partHeaderOrder)
        {
            partsId = false;
            partNumber = false;
            assemblyNumber = false;
            phase = false;
            profile = false;
            material = false;
            length = false;
            weight = false;
            volume = false;
            area = false;
            name = false;
            finish = false;
            classNumber = false;
            referenceLine = false;
            geometryLocal = false;
            geometryGlobal = false;
            boltsChanged = false;
            originNew = false;
            partCount = false;
            uda = false;
            template = false;

            partsIdPosition = 0;
            originNewPosition = 1;
            partNumberPosition = 2;
            assemblyNumberPosition = 3;
            phasePosition = 4;
            profilePosition = 5;
            materialPosition = 6;
            lengthPosition = 7;
            weightPosition = 8;
            volumePosition = 9;
            areaPosition = 10;
            namePosition = 11;
            finishPosition = 12;
            classNumberPosition = 13;
            referenceLinePosition = 14;
            geometryLocalPosition = 15;
            geometryGlobalPosition = 16;
            boltsChangedPosition = 17;
            partCountPositin = 18;


      

            // Each Add lands at the index given by the matching position. For example,
            // areaPosition 10 is the eleventh Add, "PART/Area".
            partHeaderOrder.Add("PART/Identifier");
            partHeaderOrder.Add("PART/New origin in Global system");
            partHeaderOrder.Add("PART/Part Number");
            partHeaderOrder.Add("PART/Assembly Number");
            partHeaderOrder.Add("PART/Phase Number");
            partHeaderOrder.Add("PART/Profile Name/Grade");
            partHeaderOrder.Add("PART/Material");
            partHeaderOrder.Add("PART/Length");
            partHeaderOrder.Add("PART/Weight");
            partHeaderOrder.Add("PART/Volume");
            partHeaderOrder.Add("PART/Area");
            partHeaderOrder.Add("PART/Name");
            partHeaderOrder.Add("PART/Finish");
            partHeaderOrder.Add("PART/Model Class Number");
            partHeaderOrder.Add("PART/Reference Line");
            partHeaderOrder.Add("PART/REV: Primary Axis Points in U-D-A Local");
            partHeaderOrder.Add("PART/REV: Primary Axis Points in U-D-A Global");
            partHeaderOrder.Add("PART/REV: # Bolts on this Part Changed Between Checks");
            partHeaderOrder.Add("PART/REV: Count of Parts in Assembly Between Checks");

            // These defaults (0 decimals; mm, kg, m^3, m^2) are set after the paths are added, so
            // they have no effect on column order.
            lengthDec = 0;
            weightDec = 0;
            volumeDec = 0;
            areaDec = 0;
            lengthUnit = "mm";
            weightUnit = "kg";
            volumeUnit = "m^3";
            areaUnit = "m^2";
        }
    }

}
