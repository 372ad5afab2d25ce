/*
 * Runs Program.Main end to end with Console output captured in a StringWriter, against a settings
 * database holding one machine row. It checks the exit code, the printed work numbers and whether
 * a Job row was written.
 */
using System;
using System.IO;
using Xunit;

namespace CvrtJalmelio.Tests
{
    public class ProgramTests
    {
        static string Machine = Settings.Mazatrol + "('Lathe 1', '', '08', 'COM1', '5 - 9600', '/a', '.MZT', '0', '1', '1', 'M', '', '0')";

        static int Start(StringWriter Out, params string[] Args)
        {
            Console.SetOut(Out);
            return Program.Main(Args);
        }

        [Fact]
        public void ListsTheWorkNumbersAndLogsTheJob()
        {
            string Db = Settings.Make(Machine);
            StringWriter Out = new StringWriter();

            Assert.Equal(0, Start(Out, Db, "0", Dump.File(Dump.Model8())));
            Assert.Equal("4660 - SHAFT\r\n22136 - FLANGE\r\nWORK OFS\r\n", Out.ToString());
            // The logged job carries Mc 1, the CNC_ID of the only row, along with the machine name
            // and the printed list.
            Assert.Equal(1L, Settings.Query(Db, "SELECT COUNT(*) FROM Job WHERE Mc = 1 AND Nm = 'Lathe 1' AND Wn LIKE '4660 - SHAFT%'"));
        }

        /// <summary>
        /// Index 1 has no machine, a null Content leaves no program file, and an empty file makes
        /// extraction fail. Each case must return 1, print only its message and log no job.
        /// </summary>
        [Theory]
        [InlineData("1", "", "Error - Loading Machine Parameters")]
        [InlineData("0", null, "Error - Base Folder May NOT Exist")]
        [InlineData("0", "", "Error - Is Unknown System Error")]
        public void ReportsEachFailure(string Index, string Content, string Message)
        {
            string Db = Settings.Make(Machine);
            string Program = Settings.TempPath(".MZT");
            if (Content != null)
            {
                File.WriteAllText(Program, Content);
            }
            StringWriter Out = new StringWriter();

            Assert.Equal(1, Start(Out, Db, Index, Program));
            Assert.Equal(Message, Out.ToString().Trim());
            Assert.Equal(0L, Settings.Query(Db, "SELECT COUNT(*) FROM Job"));
        }
    }
}
