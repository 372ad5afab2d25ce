/*
 * Checks Routines: ExtractStart reading the dump file named by Vr.MazatrolExtractFile into
 * lbContainers, MakeHex and HexxyConvert writing and reading back a work number as hex digits per
 * model, CalcCheckSum on a received buffer, and Encrypt with its inverse Decrypt.
 */
using System;
using Xunit;

namespace CvrtJalmelio.Tests
{
    public class RoutinesTests
    {
        static string ExtractFile(int Model, string Path)
        {
            Vr.MachModel = Model;
            Vr.MazatrolExtractFile = Path;
            Assert.True(Routines.ExtractStart());
            return string.Join("|", Routines.lbContainers.ToArray());
        }

        [Fact]
        public void ExtractStartPairsEachFilesDescriptionsWithItsOwnEntries()
        {
            // A model 1 line with work numbers stored low byte first at offsets 4 and 20 (0x1234 =
            // 4660, 0x5678 = 22136) and a type-2 block at 32. Only the first number gets the
            // single description, then comes TOOL-1.
            string Line = Dump.Put(Dump.Put(Dump.Record("310", 4, "3412"), 20, "7856"), 35, "2");

            Assert.Equal(Dump.Model8Entries, ExtractFile(8, Dump.File(Dump.Model8())));
            Assert.Equal("4660 - BODY|22136|TOOL-1", ExtractFile(1, Dump.File(Line, Dump.Desc("1100", 62, "BODY"))));
            // A model 5 "1104" description line is not read as a "1100" work-number line.
            Assert.Equal("4660 - BODY-123456", ExtractFile(5, Dump.File(Dump.Record("1100", 4, "3412"),
                Dump.Desc("1104", 32, "BODY-123456"))));
        }

        [Fact]
        public void ExtractStartFailsOnAMissingFile()
        {
            // A fresh temp path with no file at it, so ExtractStart has nothing to open.
            Vr.MazatrolExtractFile = Settings.TempPath(".MZT");

            Assert.False(Routines.ExtractStart());
        }

        /// <summary>
        /// Model 9 writes seven digits, 74565 = 0x12345 as '0012345'. Model 99 gives four digits,
        /// as model 8 does.
        /// </summary>
        [Theory]
        [InlineData(8, 4660, "1234")]
        [InlineData(9, 74565, "0012345")]
        [InlineData(99, 4660, "1234")]      // high digit first, as its reader takes it
        public void MakeHexWritesEachModelsDigits(int Model, ulong Value, string Hex)
        {
            Vr.MachModel = Model;
            Routines.MakeHex(Value);

            Assert.Equal(Hex, Vr.IntHexStr);
        }

        [Theory]
        [InlineData(8, 4660)]
        [InlineData(9, 74565)]
        [InlineData(99, 4660)]
        public void HexxyConvertReadsBackWhatMakeHexWrote(int Model, ulong Value)
        {
            Vr.MachModel = Model;
            Routines.MakeHex(Value);

            // Reading the written digits back must give the original value for each model.
            Assert.Equal(Value, Routines.HexxyConvert(Vr.IntHexStr.ToCharArray()));
        }

        [Theory]
        [InlineData("1A\u0003", 18)]                // A counts 17
        [InlineData("F\u00039\u00039", 22)]         // nothing counts after the first ETX
        [InlineData("FFFFFFFFFFF95", 0)]            // 11 * 22 + 9 + 5 = 256 wraps to 0
        [InlineData("1a-Z", 1)]                     // other characters add nothing
        public void CalcCheckSumFollowsTheReceiveRules(string Buffer, ulong Sum)
        {
            Assert.Equal(Sum, Routines.CalcCheckSum(Buffer));
        }

        [Fact]
        public void EncryptXorsWithARisingKeyAndDecryptUndoesIt()
        {
            // 'A' and 'B' map to codes that differ by more than their own difference, and Decrypt
            // must restore longer text with spaces and digits.
            Assert.Equal("\u0074\u0075", Routines.Encrypt("AB"));
            Assert.Equal("Lathe 1 / 9600", Routines.Decrypt(Routines.Encrypt("Lathe 1 / 9600")));
        }
    }
}
