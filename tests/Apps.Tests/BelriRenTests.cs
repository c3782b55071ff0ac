/*
 * Tests the part list code directly. Part records are built from XML attributes, then numbered,
 * sorted by each column, split into segments under weight and count limits, written to XML and
 * read back, and copied between model beams and records. Record, Written, Writer and InsertBeam
 * build the inputs each test needs. Several tests set static defaults on MainDialog and
 * SequenceRecord, and those values stay set for later tests in the collection. For that reason the
 * segment tests set the ceiling, limit or step back before they assert. MessageBoxCloser answers
 * any modal dialog that ExportAttributes opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BelriRen;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// 001 behind the licence check: the part list, its numbering, sorting, segments, XML lists and
    /// the attributes read from and written to the stand-in model.
    /// </summary>
    [Collection("BelriRen")]
    public class BelriRenTests
    {
        /// <summary>
        /// Takes pairs of XML id and value. ResourceLookup turns each id into an attribute name,
        /// and each value becomes text through ToString. For example, Record(9778, 3) gives an
        /// element r with one attribute holding "3". Record() gives an element with no attributes,
        /// which the numbering tests use as a part with no number.
        /// </summary>
        internal static PartRecord Record(params object[] idsAndValues)
        {
            StringWriter text = new StringWriter();
            // Disposing the writer closes r and flushes it into text before the text is parsed.
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                writer.WriteStartElement("r");
                for (int i = 0; i < idsAndValues.Length; i += 2)
                {
                    // ToString formats doubles in the current culture, so the culture test builds
                    // its record before it switches to de-DE.
                    writer.WriteAttributeString(ResourceLookup.LookupString((int)idsAndValues[i]), idsAndValues[i + 1].ToString());
                }
                writer.WriteEndElement();
            }
            XmlReader reader = XmlReader.Create(new StringReader(text.ToString()));
            // PartRecord is given a reader already on the element, just as the round-trip tests
            // position it with ReadToFollowing.
            reader.MoveToContent();
            return new PartRecord(reader);
        }

        /// <summary>
        /// Runs write against a writer on a string and returns a reader over whatever text it
        /// produced. The writer is flushed but not disposed, so the output is kept even when write
        /// stops part way through a record list.
        /// </summary>
        internal static XmlReader Written(Action<XmlWriter> write)
        {
            StringWriter text = new StringWriter();
            XmlWriter writer = XmlWriter.Create(text);
            write(writer);
            // Without Flush, buffered output could still be in the writer and missing from text.
            writer.Flush();
            return XmlReader.Create(new StringReader(text.ToString()));
        }

        /// <summary>
        /// Fills the caller's dictionary with eight boxes and binds each one to a slot with new
        /// empty combo boxes. Each box holds a property name, "UDA_" plus the upper-cased key, so
        /// "number" becomes "UDA_NUMBER", except weight, which holds "WEIGHT". These are the names
        /// the model tests set on and read back from the beam.
        /// </summary>
        internal static AttributeWriter Writer(Dictionary<string, TextBox> boxes)
        {
            foreach (string name in new[] { "time", "angle", "date", "category", "title", "weight", "number", "group" })
            {
                boxes[name] = new TextBox { Text = name == "weight" ? "WEIGHT" : "UDA_" + name.ToUpperInvariant() };
            }
            AttributeWriter writer = new AttributeWriter();
            writer.BindFirstPair(boxes["time"], new ComboBox());
            writer.BindSecondPair(boxes["angle"], new ComboBox());
            writer.BindTriple(boxes["date"], new ComboBox(), new TextBox());
            writer.BindThirdPair(boxes["category"], new ComboBox());
            writer.BindSingle(boxes["title"]);
            writer.BindSecondSingle(boxes["weight"]);
            writer.BindFourthPair(boxes["number"], new ComboBox());
            writer.BindFifthPair(boxes["group"], new ComboBox());
            // ReadValues runs only after every slot is bound, and the returned writer goes
            // straight to AddPart and ExportAttributes.
            writer.ReadValues();
            return writer;
        }

        /// <summary>
        /// Inserts a beam 1000 long along X from x, with profile 200*300 and class "3". Assert.True
        /// fails the test at once if the model refuses the insert.
        /// </summary>
        internal static Beam InsertBeam(string name, double x)
        {
            Beam beam = new Beam(new Point(x, 0, 0), new Point(x + 1000, 0, 0));
            beam.Name = name;
            beam.Profile.ProfileString = "200*300";
            beam.Class = "3";
            Assert.True(beam.Insert());
            return beam;
        }

        [Fact]
        public void AssignPositionsNumbersInListOrderAndKeepsNumbersWithoutOverwrite()
        {
            PartManager manager = new PartManager(new Model());
            manager.Parts.AddRange(new[] { Record(9778, 3), Record(), Record(9778, 0) });
            // Trace: the kept 3 stays, the unnumbered part gets 4, and the part holding 0 is
            // renumbered like a missing one and gets 5.
            manager.AssignPositions(1, 1, false);
            Assert.Equal(new int?[] { 3, 4, 5 }, manager.Parts.Select(p => p.Number));
        }

        [Fact]
        public void AssignPositionsWithoutOverwriteContinuesAfterANumberEqualToStart()
        {
            PartManager manager = new PartManager(new Model());
            manager.Parts.AddRange(new[] { Record(9778, 1), Record() });
            // The existing 1 is kept, so the following part gets 2 rather than a second 1.
            manager.AssignPositions(1, 1, false);
            Assert.Equal(new int?[] { 1, 2 }, manager.Parts.Select(p => p.Number));
        }

        [Fact]
        public void SortPartsOrdersByEachColumn()
        {
            // Column, the XML id that fills it, its index in GetValues and three values in order.
            object[][] columns =
            {
                new object[] { PartManager.PartSortColumn.Number, 9778, 0, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Guid, 9780, 1, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.ModelId, 9769, 2, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Position, 9772, 3, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.ObjectType, 10234, 4, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.Name, 10231, 6, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.Profile, 10216, 7, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.ClassNumber, 10208, 8, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.BottomLevel, 10202, 9, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.TopLevel, 10199, 10, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.CogX, 9897, 11, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.CogY, 9891, 12, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.CogZ, 9893, 13, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Material, 10189, 14, "a", "b", "c" },
                new object[] { PartManager.PartSortColumn.Group, 10170, 15, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Weight, 10166, 16, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Length, 10153, 17, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Height, 10137, 18, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Width, 10121, 19, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Volume, 10104, 20, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.ComputedVolume, 10088, 21, "1", "2", "3" },
                new object[] { PartManager.PartSortColumn.Sequence, 10076, 22, "22.5", "45", "90" },
                new object[] { PartManager.PartSortColumn.ItemCount, 10050, 23, "1", "2", "3" },
            };
            foreach (object[] column in columns)
            {
                PartManager manager = new PartManager(new Model());
                // Adds the second, first and third values in that order, so neither the input
                // order nor its reverse already matches the result.
                foreach (int i in new[] { 4, 3, 5 })
                {
                    manager.Parts.Add(Record(column[1], column[i]));
                }
                manager.SortParts((PartManager.PartSortColumn)column[0], SortOrder.Descending);
                // GetValues holds numbers and strings; converting each with the invariant culture
                // lets "22.5" match a double whatever culture the tests run in.
                Assert.Equal(new[] { column[5], column[4], column[3] }, manager.Parts.Select(p => (object)Convert.ToString(p.GetValues()[(int)column[2]], System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        [Fact]
        public void AssignSegmentsStartsANewSegmentAtTheWeightOrCountLimit()
        {
            // TruckLoadTool is set before any segment work, and because ToolType is static it
            // stays set for later tests.
            MainDialog.ToolType = MainDialog.TypeOfTool.TruckLoadTool;
            SequenceRecord.DefaultGroup = 1;
            SequenceRecord.DefaultCeiling = 1000;
            foreach (int limit in new[] { 10, 2 })
            {
                SequenceRecord.DefaultLimit = limit;
                PartManager manager = new PartManager(new Model());
                foreach (double weight in new[] { 400.0, 500.0, 100.0, 600.0 })
                {
                    manager.Parts.Add(new PartRecord { Weight = weight });
                }
                // Segments is read only after CalculateSegments has run on the groups that
                // AssignSegments set.
                manager.AssignSegments(PartManager.SegmentMode.Sequential);
                manager.CalculateSegments();
                // With limit 10: 400 + 500 + 100 reaches the 1000 ceiling, so the 600 part opens
                // group 2, and segment 1 totals 1000. With limit 2: two parts (900) fill group 1,
                // so 100 and 600 go to group 2.
                int?[] expected = limit == 10 ? new int?[] { 1, 1, 1, 2 } : new int?[] { 1, 1, 2, 2 };
                Assert.Equal(expected, manager.Parts.Select(p => p.Group));
                Assert.Equal(limit == 10 ? 1000.0 : 900.0, manager.Segments[0].TotalWeight);
            }
            // The ceiling and limit are set to 18000 and 999000 so later tests do not run with the
            // small values.
            SequenceRecord.DefaultCeiling = 18000;
            SequenceRecord.DefaultLimit = 999000;
        }

        [Fact]
        public void AssignSegmentsCheckedKeepsTheLimitsAfterARejectedPart()
        {
            MainDialog.ToolType = MainDialog.TypeOfTool.TruckLoadTool;
            SequenceRecord.DefaultGroup = 1;
            SequenceRecord.DefaultCeiling = 1000;
            PartManager manager = new PartManager(new Model());
            foreach (double weight in new[] { 600.0, 2000.0, 600.0 })
            {
                manager.Parts.Add(new PartRecord { Weight = weight });
            }
            manager.AssignSegments(PartManager.SegmentMode.Checked);
            // The ceiling is set back before the assertion, so a failing assertion cannot leave
            // 1000 in place.
            SequenceRecord.DefaultCeiling = 18000;
            // The 600 part fits group 1. The 2000 part exceeds the ceiling alone, so it gets no
            // group and adds nothing to the total. The last 600 would make 1200, so it starts
            // group 2.
            Assert.Equal(new int?[] { 1, null, 2 }, manager.Parts.Select(p => p.Group));
        }

        [Fact]
        public void SegmentSizeChecksFoldAnAngleOf200DegreesTo20()
        {
            MainDialog.ToolType = MainDialog.TypeOfTool.TruckLoadTool;
            SequenceRecord.DefaultGroup = 1;
            SequenceRecord.DefaultStep = 3;
            PartManager manager = new PartManager(new Model());
            // 6000 x 400 at 20 degrees spans about 5.8 by 2.4 (thousands); at 70 it would be 2.4 by 5.8.
            manager.Parts.Add(new PartRecord { Length = 6000, Height = 400, Sequence = "200" });
            manager.AssignSegments(PartManager.SegmentMode.Checked);
            // The group is taken before CalculateSegments. DefaultStep goes back to 2 before any
            // assertion, so a failure cannot leave 3 for other tests.
            int? group = manager.Parts[0].Group;
            manager.CalculateSegments();
            SequenceRecord.DefaultStep = 2;
            Assert.Equal(1, group);
            Assert.True(manager.Segments[0].IsReady);
        }

        [Fact]
        public void PartListWrittenUnderACommaCultureReadsBackItsFractions()
        {
            // All three values have fractions, so a comma decimal separator would show if the list
            // were written with it.
            PartRecord part = Record(10166, 12.5, 9897, 1500.25, 10104, 0.3);
            System.Globalization.CultureInfo before = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            XmlReader partXml;
            try
            {
                partXml = Written(w => Assert.Throws<ArgumentException>(() => part.WriteXml(w)));
            }
            finally
            {
                // The finally block restores the thread's culture even if Assert.Throws fails, so
                // other tests keep their culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = before;
            }
            // Moves to the record element, whose name is the lookup of 9420, so the constructor
            // starts on it.
            partXml.ReadToFollowing(ResourceLookup.LookupString(9420));
            PartRecord partBack = new PartRecord(partXml);
            Assert.Equal(new double?[] { 12.5, 1500.25, 0.3 }, new[] { partBack.Weight, partBack.CogX, partBack.Volume });
        }

        [Fact]
        public void PartAndSegmentListsRoundTripThroughXml()
        {
            // The last pair, id 12345, is expected back as the record's only extra attribute.
            PartRecord part = Record(9778, 7, 9780, Guid.NewGuid(), 10231, "B1", 10170, 2, 10166, 12.5, 10076, "45", 12345, "kept");
            SequenceRecord segment = new SequenceRecord(4) { Title = "T", TimeLabel = "8:30", TargetWeight = 900, LoadLimit = 3.5 };
            segment.Date = new DateTime(2026, 3, 1);

            // The separator written after each record is hidden text (9409), which the writer
            // refuses as whitespace; the record itself is written before it.
            XmlReader partXml = Written(w => Assert.Throws<ArgumentException>(() => part.WriteXml(w)));
            XmlReader segmentXml = Written(w => Assert.Throws<ArgumentException>(() => segment.WriteXml(w)));
            partXml.ReadToFollowing(ResourceLookup.LookupString(9420));
            segmentXml.ReadToFollowing(ResourceLookup.LookupString(9271));
            PartRecord partBack = new PartRecord(partXml);
            SequenceRecord segmentBack = new SequenceRecord(segmentXml);

            // Every column of the part must come back equal, the GUID and the "45" sequence
            // included.
            Assert.Equal(part.GetValues(), partBack.GetValues());
            Assert.Equal("kept", partBack.ExtraAttributes.Fields.Single().Value);
            Assert.Equal(segment.ToRow().Where((v, i) => i != 4), segmentBack.ToRow().Where((v, i) => i != 4));
        }

        [Fact]
        public void AddPartReadsThePartAndItsAttributesFromTheModel()
        {
            Model model = new Model();
            Beam beam = InsertBeam("B1", 0);
            beam.SetUserProperty("UDA_NUMBER", 12);
            beam.SetUserProperty("UDA_GROUP", 3);
            beam.SetUserProperty("UDA_ANGLE", "45");
            AttributeWriter writer = Writer(new Dictionary<string, TextBox>());
            PartManager manager = new PartManager(model);
            int index = 0;

            // AddPart takes the beam's number, group and angle from the UDA properties whose names
            // are in the writer's boxes.
            PartRecord record = manager.AddPart(beam, 1, 1, ref index, false, writer);
            int again = 1;
            // Adding the same beam again returns null and leaves the list at one record.
            Assert.Null(manager.AddPart(beam, 1, 1, ref again, false, writer));

            Assert.Same(record, manager.Parts.Single());
            Assert.Equal(new object[] { 12, beam.Identifier.GUID.ToString(), beam.Identifier.ID }, record.GetValues().Take(3));
            // Name, profile and class follow at indexes 6 to 8, with class "3" coming back as the
            // number 3.
            Assert.Equal(new object[] { "B1", "200*300", 3 }, record.GetValues().Skip(6).Take(3));
            Assert.Equal(3, record.Group);
            Assert.Equal("45", record.Sequence);
            // 200 × 300 × 1000 gives 60,000,000 cubic millimetres, which times 7.85e-6 is 471.0
            // after rounding to two places.
            Assert.Equal(Math.Round(200 * 300 * 1000 * 7.85e-6, 2), record.Weight);
            Assert.Equal(new List<int> { 0 }, manager.MatchedIndexes);
        }

        [Fact]
        public void ExportAttributesWritesNumberGroupAndSegmentDataToTheModel()
        {
            MainDialog.ToolType = MainDialog.TypeOfTool.TruckLoadTool;
            Model model = new Model();
            Beam beam = InsertBeam("B2", 5000);
            AttributeWriter writer = Writer(new Dictionary<string, TextBox>());
            PartManager manager = new PartManager(model);
            int index = 0;
            PartRecord record = manager.AddPart(beam, 1, 1, ref index, false, writer);
            record.Number = 8;
            record.Sequence = "90";
            record.ItemCount = 2;
            SequenceRecord segment = new SequenceRecord(5) { Title = "Load 5", TimeLabel = "7:15", Date = new DateTime(1970, 1, 2) };
            // The segment is inserted before the record's group is set to 5; that segment then
            // supplies the time and title written to the beam.
            manager.InsertSegment(segment, -1);
            record.Group = 5;

            bool written;
            // ExportAttributes runs under MessageBoxCloser so that any modal dialog it opens is
            // answered and the call can return.
            using (MessageBoxCloser.Start())
            {
                written = manager.ExportAttributes(writer, new AddingParts(null), "done");
            }

            Assert.True(written);
            int number = 0, group = 0, category = 0, date = 0;
            string angle = null, time = null, title = null;
            Assert.True(beam.GetUserProperty("UDA_NUMBER", ref number));
            beam.GetUserProperty("UDA_GROUP", ref group);
            beam.GetUserProperty("UDA_CATEGORY", ref category);
            beam.GetUserProperty("UDA_DATE", ref date);
            beam.GetUserProperty("UDA_ANGLE", ref angle);
            beam.GetUserProperty("UDA_TIME", ref time);
            beam.GetUserProperty("UDA_TITLE", ref title);
            // 86400 is the number of seconds from 1970-01-01 to the segment's 1970-01-02 date.
            // Category 2 matches ItemCount, and the angle "90" matches Sequence.
            Assert.Equal(new object[] { 8, 5, 2, 86400, "90", "7:15", "Load 5" }, new object[] { number, group, category, date, angle, time, title });
        }
    }

    internal static class XmlReaderExtensions
    {
        /// <summary>
        /// Moves to the first content node and returns its markup, leaving the reader after that
        /// element.
        /// </summary>
        public static string ReadOuterXmlOfFirst(this XmlReader reader)
        {
            reader.MoveToContent();
            return reader.ReadOuterXml();
        }
    }

    /// <summary>
    /// Answers the dialogs the code under test shows (their accept button, else closing them), so a
    /// test does not wait for a click.
    /// </summary>
    internal sealed class MessageBoxCloser : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread's message loop, and a modal dialog's own
        /// loop keeps that loop running while the dialog is open.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };

        public static MessageBoxCloser Start()
        {
            MessageBoxCloser closer = new MessageBoxCloser();
            closer.timer.Tick += delegate
            {
                // OpenForms is copied with ToList first, because clicking or closing a form
                // changes the collection during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Uses the form's AcceptButton if it has one, else the first button whose
                    // DialogResult is OK or whose text is "OK".
                    IButtonControl accept = form.AcceptButton ?? form.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.Text == "OK");
                    if (accept != null)
                    {
                        accept.PerformClick();
                    }
                    else
                    {
                        form.Close();
                    }
                }
            };
            closer.timer.Start();
            return closer;
        }

        public void Dispose()
        {
            // Disposing stops the ticks, so dialogs shown after the using block are no longer
            // answered.
            this.timer.Dispose();
        }
    }
}
