/*
 * Checks dbase against temporary settings databases that Settings.Make builds from the schema plus
 * the given INSERT rows. The tests cover loading and activating machines from the MAZATROL and ISO
 * tables, refusing bad rows, failing on an absent database, and saving or clearing Job rows,
 * clients and the Master trickle value. Every test builds a new database and repoints
 * Vr.DbaseLocn. Test parallelization is off because all of this runs on shared static Vr state.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace CvrtJalmelio.Tests
{
    public class DbaseTests
    {
        /// <summary>
        /// Builds an ISO row insert in which only Fw and El vary. Br '5 - 9600' is expected to give
        /// PortBaud 5, and Md '20' MachModel 20.
        /// </summary>
        static string Iso(string Fw, string El)
        {
            return "INSERT INTO ISO (Nm, Dc, Md, Cp, Br, Db, Pr, Sb, Bf, SaveFolder, Ld, Cd, Tp, Fw, Fp, Li, Lo, No, Zo, El, Le, "
                + "Scan, Probe, Extn, Switch, AutoPort, ParaJulian, Excel) VALUES ('Mill', '', '20', 'COM2', '5 - 9600', '7', '2', "
                + "'1', '/base', '/save', '50', '5', 'I', '" + Fw + "', '1', '%', '%', '1', '0', '" + El + "', '', '1', '0', "
                + "'.NC', '0', '2', '3', '0')";
        }

        [Fact]
        public void LoadsAndActuatesAMazatrolMachine()
        {
            // Two rows, so index 1 selects the second. The test expects model 12 from Md '12x',
            // baud code 3 from '3 - 4800', MachPort 4 from AutoPort '4' and LastParam 2.0 from
            // ParaJulian '2'.
            Settings.Make(Settings.Mazatrol + "('Lathe', '', '08', 'COM1', '5 - 9600', '/a', '.MZT', '0', '1', '1', 'M', '/s', '0')",
                Settings.Mazatrol + "('Mill', '', '12x', 'COM2', '3 - 4800', '/b', '.MZT', '1', '4', '2', 'M', '/t', '1')");
            // Set beforehand so the final asserts show that activation clears IsoMode as well as
            // setting MazakMode.
            Vr.IsoMode = true;

            Assert.True(dbase.LoadMazatrolCnc());
            Assert.True(dbase.ActuateMazatrol(1));

            Assert.Equal(2, Vr.CncCount);
            Assert.Equal(3, Vr.PortBaud);
            Assert.Equal(12, Vr.MachModel);
            Assert.Equal("Mill", Vr.MachName);
            Assert.Equal("/b", Vr.BaseFolder);
            Assert.Equal(4, Vr.MachPort);
            Assert.Equal(2.0, Vr.LastParam);
            Assert.True(Vr.MazakMode);
            Assert.False(Vr.IsoMode);
        }

        /// <summary>
        /// In both rows the load still succeeds and only ActuateMazatrol must return false.
        /// </summary>
        [Theory]
        [InlineData("1", 1)]        // no machine at that index
        [InlineData("256", 0)]      // AutoPort does not fit in a byte
        public void ActuateMazatrolRefusesABadMachine(string AutoPort, int Index)
        {
            Settings.Make(Settings.Mazatrol + "('Lathe', '', '08', 'COM1', '5', '/a', '', '0', '" + AutoPort + "', '1', 'M', '', '0')");

            Assert.True(dbase.LoadMazatrolCnc());
            Assert.False(dbase.ActuateMazatrol(Index));
        }

        [Fact]
        public void AMissingDatabaseFailsEveryCallAndIsNotCreated()
        {
            // A fresh temp path with no file at it, so every call below runs against a database
            // that does not exist.
            Vr.DbaseLocn = Settings.TempPath(".db");

            Assert.False(dbase.LoadMazatrolCnc());
            Assert.False(dbase.Load_ISO_CncVr());
            Assert.False(dbase.SaveNewJob());
            Assert.False(dbase.SaveMasterTrickle());
            // None of the four calls may leave a file behind at that path.
            Assert.False(File.Exists(Vr.DbaseLocn));
        }

        [Fact]
        public void LoadsAndActuatesAnIsoMachine()
        {
            Settings.Make(Iso("12", "0"));
            Vr.MazakMode = true;

            Assert.True(dbase.Load_ISO_CncVr());
            Assert.True(dbase.Actuate_ISO_Cnc(0));

            Assert.Equal(new[] { 5, 7, 2, 1, 12, 20 }, new[] { Vr.PortBaud, Vr.PortData, Vr.PortParity, Vr.PortStop, Vr.PortFlow, Vr.MachModel });
            // Delays come from Ld '50' and Cd '5', FirstPerc from Fp, UserN from No, and El '0'
            // gives EOL 0x0a.
            Assert.Equal(new short[] { 50, 5, 1, 1, 0x0a }, new[] { Vr.LineDelay, Vr.CharDelay, Vr.FirstPerc, Vr.UserN, Vr.EOL });
            Assert.Equal("%", Vr.LeadIn);
            Assert.True(Vr.IsoMode);
            Assert.False(Vr.MazakMode);
        }

        [Fact]
        public void IsoLineEndIsCrUnlessZeroAndFlowNeedsTwoDigits()
        {
            // The first row's El '7' must give CR (0x0d), and the second row's one-digit Fw '1'
            // must make activation fail.
            Settings.Make(Iso("12", "7"), Iso("1", "0"));

            Assert.True(dbase.Load_ISO_CncVr());
            Assert.True(dbase.Actuate_ISO_Cnc(0));
            Assert.Equal(0x0d, Vr.EOL);
            Assert.False(dbase.Actuate_ISO_Cnc(1));
        }

        [Fact]
        public void SavesJobsAndClearsThem()
        {
            Settings.Make();
            Vr.JDt = "2026-12-14 10:00:00";
            Vr.JFn = "PART.MZT";
            Vr.JMc = 3;
            Vr.JNm = "Lathe";
            Vr.JPy = 2;
            Vr.JWn = "4660\r\n";

            Assert.True(dbase.SaveNewJob());
            // SaveNewJob succeeded with no connection open; reading back needs MakeConnection
            // before FillDataStore fills dbase.DT.
            dbase.MakeConnection();
            dbase.FillDataStore();
            DataRow Row = dbase.DT.Rows[0];
            // Integer columns come back as long. Pb and Quarantine read 0 though the test never
            // sets them.
            Assert.Equal(new object[] { 1, "PART.MZT", 3L, "Lathe", 0L, 2L, "4660\r\n", 0L },
                new[] { dbase.DT.Rows.Count, Row["Fn"], Row["Mc"], Row["Nm"], Row["Pb"], Row["Py"], Row["Wn"], Row["Quarantine"] });

            Assert.True(dbase.ClearJobs());
            // Refilling after ClearJobs must show an empty Job table.
            dbase.FillDataStore();
            Assert.Equal(0, dbase.DT.Rows.Count);
            dbase.CloseConnection();
        }

        [Fact]
        public void FillsTheClients()
        {
            Settings.Make("INSERT INTO Clients (Nm) VALUES ('Acme')");

            dbase.MakeConnection();
            // FillClientStore fills dbase.DTC from the Clients table over the open connection.
            dbase.FillClientStore();
            dbase.CloseConnection();

            Assert.Equal("Acme", dbase.DTC.Rows[0]["Nm"]);
        }

        [Fact]
        public void SavesTheMasterTrickle()
        {
            string Db = Settings.Make();

            Assert.True(dbase.SaveMasterTrickle());
            // The test reads the stored value back directly from the Master row with AA_ID 1.
            Assert.Equal(1966L, Settings.Query(Db, "SELECT TrickleConst FROM Master WHERE AA_ID = 1"));
        }
    }
}
