using System;
using System.Collections;
using System.IO;

namespace CvrtJalmelio
{
    /// <summary>
    /// Console start: makes one MAZATROL machine from the settings database active, lists the work
    /// numbers of a program received from it and logs the job.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Arguments: SETTINGS-DB MACHINE-INDEX PROGRAM-FILE. Returns 0, or 1 after printing the
        /// Errors message of the step that failed.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: CvrtJalmelio.exe SETTINGS-DB MACHINE-INDEX PROGRAM-FILE");
                return 1;
            }
            Vr.DbaseLocn = args[0];
            int Index = int.Parse(args[1]);
            if (!dbase.LoadMazatrolCnc() || !dbase.ActuateMazatrol(Index))
            {
                return Fail(4);
            }
            Vr.CncIndex = Index;        // Kept after the load, which resets CncIndex to 0.
            if (!File.Exists(args[2]))
            {
                return Fail(3);
            }
            Vr.CncMachType = 0;
            Vr.OutFileName = args[2];
            Vr.DestArray = new ArrayList(File.ReadAllLines(args[2]));
            if (!Extraction.Extract())
            {
                return Fail(0);
            }
            Console.Write(Vr.WorkNos);

            Vr.JDt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Vr.JFn = Path.GetFileName(args[2]);
            Vr.JMc = int.Parse(Vr.CNC_ID[Vr.CncIndex].ToString());
            Vr.JNm = Vr.MachName;
            Vr.JWn = Vr.WorkNos;
            if (!dbase.SaveNewJob())
            {
                return Fail(2);
            }
            return 0;
        }

        /// <summary>
        /// Prints the message for ErrorNo and gives the failing exit code.
        /// </summary>
        static int Fail(int ErrorNo)
        {
            Errors.GetErrorMessage(ErrorNo);
            Console.WriteLine(Vr.ErrorMsg);
            return 1;
        }
    }
}
