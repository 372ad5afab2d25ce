using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CvrtJalmelio.Tests
{
    /// <summary>
    /// Makes a settings database in a temp folder from db/schema.sql, with the given rows, and
    /// points Vr.DbaseLocn at it.
    /// </summary>
    static class Settings
    {
        public const string Mazatrol = "INSERT INTO MAZATROL (Nm, Dc, Md, Cp, Br, Bf, Extn, Switch, AutoPort, ParaJulian, Tp, SaveFolder, Excel) VALUES ";

        /// <summary>
        /// A new path in the temp folder, with no file at it yet.
        /// </summary>
        public static string TempPath(string Extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Extension);
        }

        public static string Make(params string[] Rows)
        {
            string Path = TempPath(".db");
            string Schema = File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            Query(Path, Schema + string.Join(";", Rows));
            Vr.DbaseLocn = Path;
            return Path;
        }

        public static object Query(string Path, string Sql)
        {
            using (SqliteConnection Conn = new SqliteConnection("Data Source=" + Path))
            {
                Conn.Open();
                SqliteCommand Cmd = Conn.CreateCommand();
                Cmd.CommandText = Sql;
                return Cmd.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Builds the lines of a Mazatrol program dump: record lines of eight 16-character blocks
    /// (block type at character 3 of each) and description lines of hex text ended by 00.
    /// </summary>
    static class Dump
    {
        public static string Put(string Line, int At, string Text)
        {
            return Line.Substring(0, At) + Text + Line.Substring(At + Text.Length);
        }

        public static string Record(string Prefix, int At, string Number)
        {
            return Put(Put(new string('0', 128), 0, Prefix), At, Number);
        }

        public static string Desc(string Intro, int At, string Text)
        {
            string Hex = BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(Text)).Replace("-", "");
            return Put(new string('0', At), 0, Intro) + Hex + "00";
        }

        /// <summary>
        /// Model 8: work numbers 0x1234 and 0x5678, a type-5 block, then two descriptions.
        /// </summary>
        public static string[] Model8()
        {
            string Line = Put(Put(Record("300", 4, "1234"), 20, "5678"), 35, "5");
            return new[] { Line, Desc("1100", 22, "SHAFT"), Desc("1100", 22, "FLANGE") };
        }

        public const string Model8Entries = "4660 - SHAFT|22136 - FLANGE|WORK OFS";

        public static string File(params string[] Lines)
        {
            string Path = Settings.TempPath(".MZT");
            System.IO.File.WriteAllLines(Path, Lines);
            return Path;
        }
    }
}
