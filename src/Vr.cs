using System.Collections;

namespace CvrtJalmelio
{
    /// <summary>
    /// The program's shared globals: the settings database location, the per-machine lists that
    /// dbase loads, the active machine's settings, the extraction's working state and the Job
    /// fields. Every member is static and shared by all classes.
    /// </summary>
    class Vr
    {
        /// <summary>
        /// Per-machine lists, one entry per settings row, all filled in the same row order.
        /// </summary>
        public static ArrayList CNC_ID, UserName, UserDesc, UserMachModel, UserCncType, UserPort, UserBaud,
            UserDevice, UserFolder, UserExtn, UserSwitch, UserAutoPort, MachJulian, UserSaveFolder,
            UserCharDelay, UserLineDelay, UseExcel, UserPar, UserStop, UserData, UserFlow, UserFirst,
            UserLeadIn, UserLeadOut, User_UseNs, User_UseZeroes, User_EOL, UserLineEnd, UserScan, UserProbe;
        public static int CncIndex, ReaderCnt, CncCount;

        /// <summary>
        /// The active machine, set by ActuateMazatrol or Actuate_ISO_Cnc.
        /// </summary>
        public static bool MazakMode, TncMode, IsoMode, Usb, Lan, NonTfer;
        public static int PortBaud, PortData, PortParity, PortStop, PortFlow, MachModel;
        public static short FirstPerc, UserN, Scan, Probe, UserZeroes, CharDelay, LineDelay, EOL;
        public static double LastParam;
        public static byte MachPort;
        public static string DbaseLocn, MachName, PortName, BaseFolder, SaveFolder, SwitchNo, Extn, Tp, Excel,
            LeadIn, LeadOut;

        /// <summary>
        /// Extraction state: the received program's lines, the current line, the work-number
        /// digits (Nd, up to seven) and block headers (Sd, sixteen) of the eight blocks of a line,
        /// and the entries found.
        /// </summary>
        public static int CncMachType, DescCount, ExtractLines;
        public static ArrayList DestArray = new ArrayList(), Containers = new ArrayList(), WorkNosArray = new ArrayList();
        public static string OutFileName, ReqdFile, MazatrolExtractFile, MazakStr, DescStr, WorkNos, IntHexStr;
        public static System.IO.StreamReader sr;
        public static char[] Nd0 = new char[7], Nd1 = new char[7], Nd2 = new char[7], Nd3 = new char[7],
            Nd4 = new char[7], Nd5 = new char[7], Nd6 = new char[7], Nd7 = new char[7];
        public static char[] Sd0 = new char[16], Sd1 = new char[16], Sd2 = new char[16], Sd3 = new char[16],
            Sd4 = new char[16], Sd5 = new char[16], Sd6 = new char[16], Sd7 = new char[16];
        public static char SegType, SegVar1, SegVar2, Ch16m, Ch1m, Ch65k, Ch4k, Ch256, Ch16, Ch1;
        public static ulong Total, Val16m, Val1m, Val65k, Val4k, Val256, Val16, Val1;

        /// <summary>
        /// The Job row that SaveNewJob adds, and the last error text from Errors.
        /// </summary>
        public static string JDt, JDn, JFn, JNm, JWn, ErrorMsg;
        public static int JMc, JPy;
    }
}
