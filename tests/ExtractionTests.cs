/*
 * Checks Extraction.Extract on dumps that Dump builds as in-memory lines. It covers where each
 * MachModel keeps the hex work number and description, how segment blocks are labelled, and how
 * short lines, an empty dump and a nonzero CncMachType are handled. The helper resets CncMachType
 * to 0, fills DestArray and joins WorkNosArray with '|', so each expected string lists the found
 * entries in order.
 */
using System.Collections;
using Xunit;

namespace CvrtJalmelio.Tests
{
    public class ExtractionTests
    {
        static string Extract(int Model, params string[] Lines)
        {
            Vr.MachModel = Model;
            Vr.CncMachType = 0;
            Vr.DestArray = new ArrayList(Lines);
            Assert.True(Extraction.Extract());
            return string.Join("|", Vr.WorkNosArray.ToArray());
        }

        [Fact]
        public void PairsEachDescriptionWithTheEntryOfItsTurn()
        {
            Assert.Equal(Dump.Model8Entries, Extract(8, Dump.Model8()));
            // Vr.WorkNos holds the same entries, each ended by CRLF; Program prints exactly this
            // string.
            Assert.Equal("4660 - SHAFT\r\n22136 - FLANGE\r\nWORK OFS\r\n", Vr.WorkNos);
        }

        /// <summary>
        /// Prefix sets the line type and At is where the hex digits go. For example, model 1 reads
        /// '3412' low byte first as 0x1234 = 4660, while model 8 reads '1234' as the same value.
        /// </summary>
        [Theory]
        [InlineData(1, "310", 4, "3412", "4660")]           // low byte first
        [InlineData(8, "300", 4, "1234", "4660")]           // high digit first
        [InlineData(10, "302", 4, "1234", "4660")]
        [InlineData(18, "300", 8, "1234", "4660")]          // at offset 8 of the block
        [InlineData(9, "300", 5, "0012345", "74565")]       // seven digits
        [InlineData(5, "110", 8, "3412", "4660")]           // packed: the second number follows the first
        [InlineData(6, "110083", 8, "1A", "26")]            // two digits, padded with 00
        public void ReadsEachModelsWorkNumberLayout(int Model, string Prefix, int At, string Number, string Expected)
        {
            Assert.Equal(Expected, Extract(Model, Dump.Record(Prefix, At, Number)));
        }

        /// <summary>
        /// Each case follows a record line with a description line, hex-encoded ASCII ended by 00
        /// starting at DescAt, and expects 'number - text'.
        /// </summary>
        [Theory]
        [InlineData(1, "310", 4, "3412", "1100", 62, "BO\u0001DY", "4660 - BODY")]      // control codes dropped
        [InlineData(19, "300", 5, "0012345", "1100", 26, "BODY", "74565 - BODY")]
        [InlineData(18, "300", 8, "1234", "1100", 26, "BODY", "4660 - BODY")]
        [InlineData(6, "110083", 8, "1A", "1104", 32, "BODY-1234567", "26 - BODY-123456")]     // 11 characters
        [InlineData(5, "1100", 4, "3412", "1104", 32, "BODY-123456", "4660 - BODY-123456")]     // not a work-number line
        public void ReadsEachModelsDescription(int Model, string Prefix, int At, string Number, string Intro, int DescAt,
            string Text, string Expected)
        {
            Assert.Equal(Expected, Extract(Model, Dump.Record(Prefix, At, Number), Dump.Desc(Intro, DescAt, Text)));
        }

        [Fact]
        public void Model3ReadsTheNumberAndDescriptionOfOneLine()
        {
            // Model 3 takes the number from offset 14 of the description line itself, so no record
            // line is needed.
            Assert.Equal("4660 - BODY", Extract(3, Dump.Put(Dump.Desc("1100", 62, "BODY"), 14, "3412")));
        }

        [Fact]
        public void Model9TakesTheDescriptionAsRawText()
        {
            // The '1100' intro and zero padding fill the first 33 characters, followed by plain
            // text rather than hex, which model 9 must copy unchanged.
            string Desc = Dump.Put(new string(' ', 59), 0, "1100").Substring(0, 33) + "RAW TEXT OF 26 CHARACTERS.";

            Assert.Equal("74565 - RAW TEXT OF 26 CHARACTERS.", Extract(9, Dump.Record("300", 5, "0012345"), Desc));
        }

        /// <summary>
        /// The block at offset 16 carries its type at character 3. Type 1 adds nothing, type 2 adds
        /// TOOL-1, type 5 adds nothing on model 10, and an unlisted type adds UNKNOWN. For type 3,
        /// a '1' at block position 9 reads UPARM on model 8 but MPARM on model 9, and position 13
        /// the reverse.
        /// </summary>
        [Theory]
        [InlineData(1, "310", "0001000000000000", "")]
        [InlineData(1, "310", "0002000000000000", "TOOL-1")]
        [InlineData(10, "302", "0005000000000000", "")]
        [InlineData(7, "300", "000Z000000000000", "UNKNOWN")]
        [InlineData(8, "300", "0003000001000000", "UPARM")]
        [InlineData(8, "300", "0003000000000100", "MPARM")]
        [InlineData(9, "300", "0003000000000100", "UPARM")]
        [InlineData(9, "300", "0003000001000000", "MPARM")]
        public void LabelsSegmentsByModel(int Model, string Prefix, string Block, string Expected)
        {
            Assert.Equal(Expected, Extract(Model, Dump.Put(Dump.Record(Prefix, 0, Prefix), 16, Block)));
        }

        [Fact]
        public void SkipsAShortLineAndReadsTheRest()
        {
            // The seven-character line is passed over without failing the extraction, and the full
            // record after it still yields 4660.
            Assert.Equal("4660", Extract(8, "3001234", Dump.Record("300", 4, "1234")));
        }

        [Fact]
        public void DoesNothingForAnEmptyDumpOrAnotherMachineType()
        {
            Vr.MachModel = 8;
            Vr.CncMachType = 0;
            Vr.DestArray = new ArrayList();
            // An empty DestArray makes Extract return false.
            Assert.False(Extraction.Extract());

            Vr.CncMachType = 1;
            Vr.DestArray = new ArrayList(Dump.Model8());
            // With CncMachType 1 the call still returns true but finds no entries.
            Assert.True(Extraction.Extract());
            Assert.Empty(Vr.Containers);
        }
    }
}
