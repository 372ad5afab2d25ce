/*
 * Turns a machine report extract file into a list of display lines. ExtractStart reads the file
 * one line at a time into Vr.MazakStr, and ExtractHandler picks a parser from Vr.MachModel and the
 * line's leading digits. For work-number lines, the parsers copy fixed columns into the shared
 * Vr.Nd0..Nd7 and Vr.Sd0..Sd7 arrays, and SegmentAction turns each slot into either a decimal work
 * number or a segment label in lbContainers. For description lines, GetDescription decodes text
 * and AddToList appends it to the lbContainers entry at Vr.DescCount, so descriptions attach to
 * entries in the order those entries were added. The class also holds a hex formatter, a checksum
 * and a symmetric XOR string transform.
 */
using System;
using System.Windows.Forms;

namespace CvrtJalmelio
{
    public class Routines
    {
        public static short PrnPort, CtrlPort, Result, nPortId, nPortVal, nCtrlPort, TempVal;
        public static System.Collections.ArrayList WorkNos = new System.Collections.ArrayList();
        /// <summary>
        /// Output of the extract: one string per nonzero work number or labelled segment, in the
        /// order met in the file, later rewritten as "entry - description" by AddToList.
        /// </summary>
        public static System.Collections.ArrayList lbContainers = new System.Collections.ArrayList();
        public static string ArrayStr, WorkStrs = "";

        /// <summary>
        /// Writes the result to Vr.IntHexStr instead of returning it, so SwapTwo must run after
        /// this. Digits are uppercase and zero-padded to the given minimum width; larger values
        /// simply produce more digits.
        /// </summary>
        public static void MakeHex(ulong IntVal)
        {
            switch (Vr.MachModel)
            {
                // Seven digits to match the seven-character fields HexxyConvert reads for these
                // models, e.g. 4660 becomes "0001234".
                case 9:
                case 19:        // Genos M460V-5AX / 560-5AX
                    Vr.IntHexStr = IntVal.ToString("X7");
                    break;

                // High digit first, as HexxyConvert reads model 99. For example, 4660 becomes
                // "1234".
                case 99:        // Genos iE460
                default:
                    Vr.IntHexStr = IntVal.ToString("X4");
                    break;
            }
        }
        /// <summary>
        /// Reads Vr.IntHexStr and swaps its first two characters with its next two, e.g. "1234"
        /// becomes "3412". This matches the default layout in HexxyConvert, which reads the low
        /// byte first: "3412" decodes back to 4660. It needs at least four characters, which
        /// MakeHex's X4 width provides.
        /// </summary>
        public static string SwapTwo(string HexStr)
        {
            return Vr.IntHexStr.Substring(2, 2) + Vr.IntHexStr.Substring(0, 2);
        }

        /// <summary>
        /// Accepts uppercase hex digits only; lowercase letters and any other character give 0
        /// rather than an error.
        /// </summary>
        public static ulong HexConvert(char val)
        {
            ulong Result = 0;
            if (val.Equals('0')) { Result = 0; }
            if (val.Equals('1')) { Result = 1; }
            if (val.Equals('2')) { Result = 2; }
            if (val.Equals('3')) { Result = 3; }
            if (val.Equals('4')) { Result = 4; }
            if (val.Equals('5')) { Result = 5; }
            if (val.Equals('6')) { Result = 6; }
            if (val.Equals('7')) { Result = 7; }
            if (val.Equals('8')) { Result = 8; }
            if (val.Equals('9')) { Result = 9; }
            if (val.Equals('A')) { Result = 10; }
            if (val.Equals('B')) { Result = 11; }
            if (val.Equals('C')) { Result = 12; }
            if (val.Equals('D')) { Result = 13; }
            if (val.Equals('E')) { Result = 14; }
            if (val.Equals('F')) { Result = 15; }
            return Result;
        }

        /// <summary>
        /// Gives each character its code minus the code of '0', so digits keep their value and
        /// 'A'..'F' become 17..22 (65 - 48 = 17). Any other character adds 0.
        /// </summary>
        public static ulong HexCheckConvert(char val)
        {
            ulong Result = 0;
            if (val.Equals('0')) { Result = 0; }
            if (val.Equals('1')) { Result = 1; }
            if (val.Equals('2')) { Result = 2; }
            if (val.Equals('3')) { Result = 3; }
            if (val.Equals('4')) { Result = 4; }
            if (val.Equals('5')) { Result = 5; }
            if (val.Equals('6')) { Result = 6; }
            if (val.Equals('7')) { Result = 7; }
            if (val.Equals('8')) { Result = 8; }
            if (val.Equals('9')) { Result = 9; }
            if (val.Equals('A')) { Result = 17; }
            if (val.Equals('B')) { Result = 18; }
            if (val.Equals('C')) { Result = 19; }
            if (val.Equals('D')) { Result = 20; }
            if (val.Equals('E')) { Result = 21; }
            if (val.Equals('F')) { Result = 22; }
            return Result;
        }

        /// <summary>
        /// Adds the HexCheckConvert values of every character before the first ETX (0x03), modulo
        /// 256. For example, "1A" followed by ETX gives 1 + 17 = 18. Characters after the ETX are
        /// ignored, and an empty string gives 0.
        /// </summary>
        public static ulong CalcCheckSum(string TheBuf)
        {
            ulong HexVal, Result = 0;
            bool EtxSeen = false;
            foreach (char ch in TheBuf)
            {
                // Convert.ToByte throws for characters above 255, so the buffer must be 8-bit
                // text.
                if (Convert.ToByte(ch) != 0x03)
                {
                    if (!EtxSeen)
                    {
                        HexVal = HexCheckConvert(ch);       // hex char converted to value
                        Result = Result + HexVal;           // value added to existing data
                        // One subtraction is enough because each added value is at most 22, so the
                        // total stays in 0..255.
                        if (Result > 255)
                        {                                   // if total too high
                            Result = Result - 256;          // subtract 256
                        }
                    }
                }
                else
                {
                    EtxSeen = true;                         // stop calc on 3 (ETX) char
                }
            }
            return Result;                                  // return checksum
        }

        /// <summary>
        /// Rebuilds a number from hex characters whose positions depend on the machine model, and
        /// leaves the parts and the sum in Vr as well as returning it. Digits a model does not use
        /// stay '0' and add nothing. The largest result is FFFFFFF, 268435455, for the seven-digit
        /// models.
        /// </summary>
        public static ulong HexxyConvert(char[] Nd)
        {
            // All fields are reset first, so a four-digit model never picks up high digits left
            // from an earlier seven-digit conversion.
            Vr.Val16m = 0;
            Vr.Val1m = 0;
            Vr.Val65k = 0;
            Vr.Val4k = 0;
            Vr.Val256 = 0;
            Vr.Val16 = 0;
            Vr.Val1 = 0;
            Vr.Ch16m = '0';
            Vr.Ch1m = '0';
            Vr.Ch65k = '0';
            Vr.Ch4k = '0';
            Vr.Ch256 = '0';
            Vr.Ch16 = '0';
            Vr.Ch1 = '0';
            Vr.Total = 0;
            switch (Vr.MachModel)
            {
                // Seven digits, most significant first, so Nd needs at least 7 elements.
                // GetFusionWorkNos copies exactly 7 for these models.
                case 9:
                case 19:                                // INTEGREX200 & 300, Q200 & Q300, & 460v5ax & 560v5ax
                    Vr.Ch16m = Nd[0];
                    Vr.Ch1m = Nd[1];
                    Vr.Ch65k = Nd[2];
                    Vr.Ch4k = Nd[3];
                    Vr.Ch256 = Nd[4];
                    Vr.Ch16 = Nd[5];
                    Vr.Ch1 = Nd[6];
                    break;
                case 7:                                 // Integrex 300
                case 8:                                 // Classics
                case 10:                                // UVC & Mill
                case 17:                                // Classic A
                case 18:                                // CTurns

                    // Big-endian four digits: "1234" gives 4660.
                    Vr.Ch4k = Nd[0];
                    Vr.Ch256 = Nd[1];
                    Vr.Ch16 = Nd[2];
                    Vr.Ch1 = Nd[3];
                    break;
                case 99:            // Genos iE340/460
                    Vr.Ch1 = Nd[3];
                    Vr.Ch16 = Nd[2];
                    Vr.Ch256 = Nd[1];
                    Vr.Ch4k = Nd[0];
                    break;
                default:
                    // The low byte comes first, then the high byte: "3412" gives 0x34 read as 3*16
                    // + 4 = 52, plus 0x12 read as 1*4096 + 2*256 = 4608, for a total of 4660.
                    Vr.Ch16 = Nd[0];                    // Integrex 100/200
                    Vr.Ch1 = Nd[1];
                    Vr.Ch4k = Nd[2];
                    Vr.Ch256 = Nd[3];
                    break;
            }
            Vr.Val16m = HexConvert(Vr.Ch16m);
            Vr.Val1m = HexConvert(Vr.Ch1m);
            Vr.Val65k = HexConvert(Vr.Ch65k);
            Vr.Val4k = HexConvert(Vr.Ch4k);
            Vr.Val256 = HexConvert(Vr.Ch256);
            Vr.Val16 = HexConvert(Vr.Ch16);
            Vr.Val1 = HexConvert(Vr.Ch1);

            // The multipliers are 16 to the powers 6 down to 0, so each character counts as one
            // hex digit in its place.
            Vr.Total = ((Vr.Val16m * 16777216)
                        + (Vr.Val1m * 1048576)
                        + (Vr.Val65k * 65536)
                        + (Vr.Val4k * 4096)
                        + (Vr.Val256 * 256)
                        + (Vr.Val16 * 16)
                        + (Vr.Val1));

            return Vr.Total;
        }

        /// <summary>
        /// XORs each character with a key that starts at 0x35 and rises by 2 per character, so the
        /// first character is XORed with 0x35 and the second with 0x37. The byte key wraps past
        /// 255, which makes the key sequence repeat every 128 characters. Characters above 255 make
        /// Convert.ToByte throw.
        /// </summary>
        public static string Encrypt(string Value)
        {
            string Result = "";
            byte Key = 0x35, xVal;

            foreach (char TheChar in Value)
            {
                xVal = Convert.ToByte(TheChar);
                xVal = Convert.ToByte(xVal ^ Key);
                Result = Result + Convert.ToChar(xVal);
                Key++;
                Key++;
            }
            return Result;
        }

        /// <summary>
        /// Performs exactly the same steps as Encrypt. XOR with the same key sequence undoes
        /// itself, so Decrypt(Encrypt(s)) returns s.
        /// </summary>
        public static string Decrypt(string Value)
        {
            string Result = "";
            byte Key = 0x35, xVal;

            foreach (char TheChar in Value)
            {
                xVal = Convert.ToByte(TheChar);
                xVal = Convert.ToByte(xVal ^ Key);
                Result = Result + Convert.ToChar(xVal);
                Key++;
                Key++;
            }
            return Result;
        }


        /// <summary>
        /// Appends each entry of Vr.WorkNosArray to WorkStrs, one per line, swallowing any
        /// exception.
        /// </summary>
        private void MazatrolExtract()
        {
            Vr.DescCount = 0;

            lbContainers.Clear();
            for (int i = 0; i <= lbContainers.Count - 1; i++)
            {
                Vr.WorkNosArray.Add(lbContainers[i].ToString());
            }
            try
            {
                int Cnt = Vr.WorkNosArray.Count;
                if (Cnt > 0)
                {
                    for (int i = 0; i < Cnt; i++)
                    {
                        ArrayStr = Vr.WorkNosArray[i].ToString();
                        WorkStrs = WorkStrs + ArrayStr + Environment.NewLine;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true once every line of Vr.MazatrolExtractFile has been passed through
        /// ExtractHandler, or false if opening or reading throws. Problems within a single line do
        /// not reach this point, because ExtractHandler catches them itself.
        /// </summary>
        public static bool ExtractStart()
        {
            // Clearing the list and the description counter here gives each run a fresh result.
            // Otherwise AddToList would pair new descriptions with entries from an earlier file.
            lbContainers.Clear();
            Vr.DescCount = 0;
            Vr.ExtractLines = 0;

            // Closes a reader left open by an earlier run before a new one is opened.
            if (Vr.sr != null)
            {
                Vr.sr.Close();
                Vr.sr = null;
            }

            try
            {
                Vr.sr = System.IO.File.OpenText(Vr.MazatrolExtractFile);
                
                // Peek returns -1 at end of file, which ends the loop.
                while (Vr.sr.Peek() >= 0)
                {
                    Vr.MazakStr = Vr.sr.ReadLine();
                    ExtractHandler();
                }

                Vr.sr.Close();
                Vr.sr.Dispose();
                return true;
            }
            catch
            {
                return false;
            } 
        }

        /// <summary>
        /// Works on the line already stored in Vr.MazakStr. Prefix tests compare only the first 3,
        /// 4 or 6 characters and ignore case. If parsing throws, for example because the line is
        /// too short for a copy or no list entry exists at Vr.DescCount, that line is dropped and
        /// reading carries on.
        /// </summary>
        public static void ExtractHandler()
        {
            try
            {
                switch (Vr.MachModel)
                {
                    case 1: case 2: case 11: case 12:           // Slantturn or Integrex
                        if (String.Compare(Vr.MazakStr, 0, "310", 0, 3, true) == 0)
                        {
                            GetWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(62, 0);
                        }
                        break;

                    case 3: case 4: case 13: case 14:           // Integrex 200 or Q200
                        // The "110" test also matches every "1100" line, so for these models a
                        // description line first passes through Special_WorkNo and then through
                        // GetDescription.
                        if (String.Compare(Vr.MazakStr, 0, "110", 0, 3, true) == 0)
                        {
                            Special_WorkNo();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(62, 0);
                        }
                        break;

                    case 5: case 15:                            // Nexus or ON Turret
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetT4WorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1104", 0, 4, true) == 0)
                        {
                            GetDescription(32, 22);
                        }
                        break;

                    case 6: case 16:                            // T2/T4 ST-MT
                        if (String.Compare(Vr.MazakStr, 0, "110083", 0, 6, true) == 0)
                        {
                            GetSpecialWorkNo();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1104", 0, 4, true) == 0)
                        {
                            GetDescription(32, 22);
                        }
                        break;

                    case 7:                                     // Integrex 300 CMT
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {
                            GetWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(22, 0);
                        }
                        break;

                    case 8:                                 // T2-3 CMT
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {
                            GetWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(22, 0);
                        }
                        break;

                    case 17:                                    // T2 Classic-A
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {
                            GetWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(22, 0);
                        }
                        break;

                    case 9:                                 // Integrex 300-5AXIS Series, Q300, & 460v5ax
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {   // Fusion Series has a slight difference in report 301 seg 1 layout from MAZATROL CPi (Integrex 300)
                            GetFusionWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            // Unlike the other models, the 26 characters at column 33 are used as
                            // plain text without hex decoding. A line shorter than 59 characters
                            // throws here and is skipped.
                            Vr.DescStr = Vr.MazakStr.Substring(33, 26);
                            AddToList(Vr.DescCount);
                            Vr.DescCount++;
                        }
                        break;

                    case 19:                                 // Genos M460V-5AX & 560V-5AX
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {   // Fusion Series has a slight difference in report 301 seg 1 layout from MAZATROL CPi (Integrex 300)
                            GetFusionWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {   // Fusion Series Needs this adjustment or detects ' CVT SRCS' string also which we do not want
                            GetDescription(26, 0);
                        }
                        break;

                    case 10:                                    // Mill & VCenter
                        if ((String.Compare(Vr.MazakStr, 0, "302", 0, 3, true) == 0))
                        {
                            GetWorkNos();
                        }
                        break;

                    case 18:                                    // CTurns
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {
                            GetMPlusWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {   // M-Plus Series Needs this adjustment or detects ' CVT SRCS' string also which we do not want
                            GetDescription(26, 0);
                        }
                        break;
                    // Any model not listed, including 20 and 21, uses the same report layout as
                    // models 7, 8 and 17.
                    default:
                        if ((String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0))
                        {
                            GetWorkNos();
                        }
                        if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                        {
                            GetDescription(22, 0);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the eight slots in order 0 to 7, so their entries reach lbContainers in column
        /// order.
        /// </summary>
        public static void Segments()
        {
            SegmentAction(Vr.Nd0, Vr.Sd0);
            SegmentAction(Vr.Nd1, Vr.Sd1);
            SegmentAction(Vr.Nd2, Vr.Sd2);
            SegmentAction(Vr.Nd3, Vr.Sd3);
            SegmentAction(Vr.Nd4, Vr.Sd4);
            SegmentAction(Vr.Nd5, Vr.Sd5);
            SegmentAction(Vr.Nd6, Vr.Sd6);
            SegmentAction(Vr.Nd7, Vr.Sd7);
        }

        /// <summary>
        /// Splits the line into eight 16-character segments starting at columns 0, 16, ..., 112,
        /// with each work number in the four characters at offset 4 of its segment. The line needs
        /// at least 128 characters. A shorter line throws while copying, before Segments runs, so
        /// nothing from it is added.
        /// </summary>
        public static void GetWorkNos()
        {
            Vr.MazakStr.CopyTo(4, Vr.Nd0, 0, 4);
            Vr.MazakStr.CopyTo(20, Vr.Nd1, 0, 4);
            Vr.MazakStr.CopyTo(36, Vr.Nd2, 0, 4);
            Vr.MazakStr.CopyTo(52, Vr.Nd3, 0, 4);
            Vr.MazakStr.CopyTo(68, Vr.Nd4, 0, 4);
            Vr.MazakStr.CopyTo(84, Vr.Nd5, 0, 4);
            Vr.MazakStr.CopyTo(100, Vr.Nd6, 0, 4);
            Vr.MazakStr.CopyTo(116, Vr.Nd7, 0, 4);

            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            Vr.MazakStr.CopyTo(16, Vr.Sd1, 0, 16);
            Vr.MazakStr.CopyTo(32, Vr.Sd2, 0, 16);
            Vr.MazakStr.CopyTo(48, Vr.Sd3, 0, 16);
            Vr.MazakStr.CopyTo(64, Vr.Sd4, 0, 16);
            Vr.MazakStr.CopyTo(80, Vr.Sd5, 0, 16);
            Vr.MazakStr.CopyTo(96, Vr.Sd6, 0, 16);
            Vr.MazakStr.CopyTo(112, Vr.Sd7, 0, 16);

            Segments();
        }
        /// <summary>
        /// Same segment split as GetWorkNos, but each four-character work number sits at offset 8
        /// of its segment, at columns 8, 24, ..., 120.
        /// </summary>
        public static void GetMPlusWorkNos()
        {
            Vr.MazakStr.CopyTo(8, Vr.Nd0, 0, 4);
            Vr.MazakStr.CopyTo(24, Vr.Nd1, 0, 4);
            Vr.MazakStr.CopyTo(40, Vr.Nd2, 0, 4);
            Vr.MazakStr.CopyTo(56, Vr.Nd3, 0, 4);
            Vr.MazakStr.CopyTo(72, Vr.Nd4, 0, 4);
            Vr.MazakStr.CopyTo(88, Vr.Nd5, 0, 4);
            Vr.MazakStr.CopyTo(104, Vr.Nd6, 0, 4);
            Vr.MazakStr.CopyTo(120, Vr.Nd7, 0, 4);

            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            Vr.MazakStr.CopyTo(16, Vr.Sd1, 0, 16);
            Vr.MazakStr.CopyTo(32, Vr.Sd2, 0, 16);
            Vr.MazakStr.CopyTo(48, Vr.Sd3, 0, 16);
            Vr.MazakStr.CopyTo(64, Vr.Sd4, 0, 16);
            Vr.MazakStr.CopyTo(80, Vr.Sd5, 0, 16);
            Vr.MazakStr.CopyTo(96, Vr.Sd6, 0, 16);
            Vr.MazakStr.CopyTo(112, Vr.Sd7, 0, 16);

            Segments();
        }

        /// <summary>
        /// Here the eight work numbers are consecutive four-character fields at columns 4 to 35,
        /// not one per segment. The 16-character segments are still cut from columns 0 to 127, so
        /// the line still needs 128 characters.
        /// </summary>
        public static void GetT4WorkNos()
        {
            Vr.MazakStr.CopyTo(4, Vr.Nd0, 0, 4);
            Vr.MazakStr.CopyTo(8, Vr.Nd1, 0, 4);
            Vr.MazakStr.CopyTo(12, Vr.Nd2, 0, 4);
            Vr.MazakStr.CopyTo(16, Vr.Nd3, 0, 4);
            Vr.MazakStr.CopyTo(20, Vr.Nd4, 0, 4);
            Vr.MazakStr.CopyTo(24, Vr.Nd5, 0, 4);
            Vr.MazakStr.CopyTo(28, Vr.Nd6, 0, 4);
            Vr.MazakStr.CopyTo(32, Vr.Nd7, 0, 4);
            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            Vr.MazakStr.CopyTo(16, Vr.Sd1, 0, 16);
            Vr.MazakStr.CopyTo(32, Vr.Sd2, 0, 16);
            Vr.MazakStr.CopyTo(48, Vr.Sd3, 0, 16);
            Vr.MazakStr.CopyTo(64, Vr.Sd4, 0, 16);
            Vr.MazakStr.CopyTo(80, Vr.Sd5, 0, 16);
            Vr.MazakStr.CopyTo(96, Vr.Sd6, 0, 16);
            Vr.MazakStr.CopyTo(112, Vr.Sd7, 0, 16);

            Segments();
        }

        /// <summary>
        /// Work numbers are seven characters at offset 5 of each segment, at columns 5 to 11, 21 to
        /// 27 and so on up to 117 to 123, matching the seven-digit read in HexxyConvert for models
        /// 9 and 19.
        /// </summary>
        public static void GetFusionWorkNos()
        {
            Vr.MazakStr.CopyTo(5, Vr.Nd0, 0, 7);    // !!! Data is spaced 16 chars different than normal workstep
            Vr.MazakStr.CopyTo(21, Vr.Nd1, 0, 7);
            Vr.MazakStr.CopyTo(37, Vr.Nd2, 0, 7);
            Vr.MazakStr.CopyTo(53, Vr.Nd3, 0, 7);
            Vr.MazakStr.CopyTo(69, Vr.Nd4, 0, 7);
            Vr.MazakStr.CopyTo(85, Vr.Nd5, 0, 7);
            Vr.MazakStr.CopyTo(101, Vr.Nd6, 0, 7);
            Vr.MazakStr.CopyTo(117, Vr.Nd7, 0, 7);

            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            Vr.MazakStr.CopyTo(16, Vr.Sd1, 0, 16);
            Vr.MazakStr.CopyTo(32, Vr.Sd2, 0, 16);
            Vr.MazakStr.CopyTo(48, Vr.Sd3, 0, 16);
            Vr.MazakStr.CopyTo(64, Vr.Sd4, 0, 16);
            Vr.MazakStr.CopyTo(80, Vr.Sd5, 0, 16);
            Vr.MazakStr.CopyTo(96, Vr.Sd6, 0, 16);
            Vr.MazakStr.CopyTo(112, Vr.Sd7, 0, 16);

            Segments();
        }

        /// <summary>
        /// Handles only slot 0. Models 6 and 16 fall to the default layout in HexxyConvert, so the
        /// two copied characters are the low byte and the padded zeros are the high byte: "1F00"
        /// gives 31.
        /// </summary>
        public static void GetSpecialWorkNo()
        {
            Vr.MazakStr.CopyTo(8, Vr.Nd0, 0, 2);        // T2-4 Special Workstep only has 2
            Vr.Nd0[2] = '0';                            // characters to define a work number. 
            Vr.Nd0[3] = '0';                            // 02-2020

            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);

            SegmentAction(Vr.Nd0, Vr.Sd0);
        }

        /// <summary>
        /// Handles only slot 0, with the four-character work number at column 14. Models 3, 4, 13
        /// and 14 decode it with the default, low-byte-first layout in HexxyConvert.
        /// </summary>
        public static void Special_WorkNo()             // New Add For Integrex Q Series
        {                                               // Tweaked For Classic Models 12-2019
            Vr.MazakStr.CopyTo(14, Vr.Nd0, 0, 4);       // Based On Unique Report Setup On These Models

            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);

            SegmentAction(Vr.Nd0, Vr.Sd0);
        }

        /// <summary>
        /// Adds a label for a non-work-number segment code. Which codes get labels depends on the
        /// model. Models 1 to 6 add nothing for code '1' or for unknown codes, while models 7, 8,
        /// 9, 17, 18 and 19 add "UNKNOWN". All other models add nothing. A segment that adds
        /// nothing does not take a list position, so later descriptions line up with fewer entries.
        /// </summary>
        public static void SegTypes(char SegCode)
        {
            switch (Vr.MachModel)
            {
                case 1: case 3: case 4: case 5: case 6:
                    switch (SegCode)
                    {
                        case '1': break;            // "Open Program" - skip
                        case '2': lbContainers.Add("TOOL-1"); break;
                        case '3': lbContainers.Add("TOOL-2"); break;
                        case '4': lbContainers.Add("TOOL-3"); break;
                        case '5': lbContainers.Add("CUT COND"); break;
                        case '6': lbContainers.Add("PARMS"); break;
                        case '7': lbContainers.Add("CHUCKING"); break;
                        default: break;
                    }
                    break;

                case 2:
                    switch (SegCode)
                    {
                        case '1': break;            // "Open Program" - skip
                        case '2': lbContainers.Add("TOOL-1"); break;
                        case '3': lbContainers.Add("TOOL-2"); break;
                        case '4': lbContainers.Add("TOOL-3"); break;
                        case '5': lbContainers.Add("CUT COND"); break;
                        case '6': lbContainers.Add("PARMS"); break;
                        case '7': lbContainers.Add("CHUCKING"); break;
                        default: break;
                    }
                    break;

                case 7:                                 // Integrex 300 CMT
                    switch (SegCode)
                    {
                        case '1': lbContainers.Add("TOOL-1"); break;
                        case '2': lbContainers.Add("TOOL-2"); break;
                        // Models 7 and 8 choose between UPARM and MPARM by segment character 9
                        // (SegVar1), while models 9, 18 and 19 use character 13 (SegVar2).
                        case '3': if (Vr.SegVar1.Equals('1')) { lbContainers.Add("UPARM"); }
                            else { lbContainers.Add("MPARM"); }; break;
                        case '4': lbContainers.Add("TOOL-OFS"); break;
                        case '5': lbContainers.Add("CUT COND"); break;
                        case '6': lbContainers.Add("CHUCK"); break;
                        case '7': lbContainers.Add("CUT COND"); break;
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 8:                                 // T2-3 CMT
                    switch (SegCode)
                    {
                        case '1': lbContainers.Add("TOOL DATA"); break;
                        case '2': lbContainers.Add("TOOL FILE"); break;
                        case '3': if (Vr.SegVar1.Equals('1')) { lbContainers.Add("UPARM"); }
                            else { lbContainers.Add("MPARM"); }; break;
                        case '4': lbContainers.Add("TOOL-OFS"); break;
                        case '5': lbContainers.Add("WORK OFS"); break;
                        case '6': lbContainers.Add("CHUCK"); break;
                        case '7': lbContainers.Add("CCOND"); break;
                        case '9': lbContainers.Add("TOOL LIFE"); break;
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 9:                                 // Integrex 300-5Axis, Q300 & 460v5ax Series
                    switch (SegCode)
                    {
                        case '1': lbContainers.Add("TOOL DATA"); break;     // Tool Data
                        case '2': lbContainers.Add("TOOL FILE"); break;     // Tool File
                        case '3': if (Vr.SegVar2.Equals('1')) { lbContainers.Add("UPARM"); }
                            else { lbContainers.Add("MPARM"); }; break;     // System Macro - 'Main Program Macro' - for New Macro Type
                        case '4': lbContainers.Add("TOOL-OFS"); break;      // Tool Offset
                        case '5': lbContainers.Add("WORK SHEET"); break;    // Work Coordinate Offset
                        case '6': lbContainers.Add("CHUCK"); break;         // Chucking/Part Zero
                        case '7': lbContainers.Add("CCOND"); break;         // Cut Conditions
                        case 'A': lbContainers.Add("TOOL LIFE"); break;     // Tool Life
                        case '8': lbContainers.Add("MACRO"); break;         // Macro Variable Define
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 17:                                // T2 Classic-A
                    switch (SegCode)
                    {
                        case '1': lbContainers.Add("TOOL DATA"); break;         // Tool Data
                        case '2': lbContainers.Add("TOOL FILE"); break;         // Tool File
                        case '3': lbContainers.Add("MPARM"); break;             // System Macro - 'Main Program Macro' - for New Macro Type
                        case '4': case '5': case '8': case '9': lbContainers.Add("ISO/EIA"); break;   // ISO1, ISO2 or ISO3
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 18:                                    // CTurns
                    switch (SegCode)
                    {
                        case '1': lbContainers.Add("TOOL DATA"); break;         // Tool Data
                        case '2': lbContainers.Add("TOOL OFFSET"); break;       // Tool Offset
                        case '5': lbContainers.Add("CCOND"); break;             // Cutting Conditions
                        case '6': lbContainers.Add("WORK OFS"); break;          // Work Coordinate Offset
                        case '7': if (Vr.SegVar2.Equals('1')) { lbContainers.Add("UPARM"); }
                            else { lbContainers.Add("MPARM"); }; break;         // System Macro 'User Parameter' for Old Macro Type
                        case '8': lbContainers.Add("ADD-WPC"); break;           // ADDITIONAL WP COORD'S
                        case '9': lbContainers.Add("MACRO-VAR"); break;         // MACRO VAR TABLE
                        case 'C': lbContainers.Add("MAINTENANCE"); break;       // MAINTENANCE INFO
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 19:
                    switch (SegCode)                            // INTEGREX200 & 300, Q200 & Q300 Series
                    {                                           // Q300 Series Included
                        case '1': lbContainers.Add("TOOL DATA"); break;     // Tool Data
                        case '2': lbContainers.Add("TOOL FILE"); break;     // Tool File
                        case '3': if (Vr.SegVar2.Equals('1')) { lbContainers.Add("UPARM"); }
                            else { lbContainers.Add("MPARM"); }; break;     // System Macro - 'Main Program Macro' - for New Macro Type
                        case '4': lbContainers.Add("TOOL-OFS"); break;      // Tool Offset
                        case '5': lbContainers.Add("WORK SHEET"); break;    // Work Coordinate Offset
                        case '6': lbContainers.Add("CHUCK"); break;         // Chucking/Part Zero
                        case '7': lbContainers.Add("CCOND"); break;         // Cut Conditions
                        case 'A': lbContainers.Add("TOOL LIFE"); break;     // Tool Life
                        case '8': lbContainers.Add("MACRO"); break;         // Macro Variable Define
                        default: lbContainers.Add("UNKNOWN"); break;
                    }
                    break;

                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 20:
                case 21:
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the segment code from character 3 of the 16-character segment, and the two variant
        /// flags from characters 9 and 13. SegTypes reads these flags through Vr, so they must be
        /// set before it is called.
        /// </summary>
        public static void SegmentAction(char[] Nd, char[] Sd)
        {
            Vr.SegType = Sd[3];
            Vr.SegVar1 = Sd[9];
            Vr.SegVar2 = Sd[13];

            // Code '0' marks a work-number segment. Any other code is passed on as a label code.
            if (Vr.SegType == '0')
            {
                // A work number of zero is treated as an empty slot and adds no entry.
                // Unrecognised characters also count as 0, so an all-blank field is skipped as
                // well.
                if (HexxyConvert(Nd) != 0)
                {
                    // Vr.Total holds the same value that HexxyConvert just returned, stored as a
                    // decimal string.
                    lbContainers.Add(Vr.Total.ToString());
                }
            }
            else
            {
                SegTypes(Vr.SegType);
            }
        }

        /// <summary>
        /// Decodes hex pairs starting at Posn into characters. With Count 0, it reads until a 00
        /// byte and drops control codes (31 and below). The terminator must occur before the line
        /// ends, or indexing throws. Otherwise Counter rises by 2 per character and stops when it
        /// reaches Count + 1, so Count / 2 characters are read: Count 22 gives 11 characters. Count
        /// must be even for the loop to stop.
        /// </summary>
        public static void GetDescription(int Posn, int Count)
        {
            ulong Ch1, Ch0;
            int Counter = 1;
            Vr.DescStr = "";
            if (Count == 0)
            {
                do
                {
                    // Each character comes from two hex digits, high digit first, so Posn moves
                    // forward by two per character.
                    Ch1 = (HexConvert(Vr.MazakStr[Posn]) * 16); Posn++;
                    Ch0 = HexConvert(Vr.MazakStr[Posn]);
                    Ch1 = Ch1 + Ch0; Posn++;
                    // The terminating 00 pair fails this test too, so it never reaches DescStr.
                    if (Ch1 > 31)
                    {
                        Vr.DescStr = Vr.DescStr + Convert.ToChar(Ch1);
                    }
                }
                while (Ch1 != 0);
            }
            else
            {
                do
                {
                    // Counter starts at 1 and counts source digits. The loop ends after Count
                    // digits, when Counter equals Count + 1.
                    Ch1 = (HexConvert(Vr.MazakStr[Posn]) * 16); Posn++; Counter++;
                    Ch0 = HexConvert(Vr.MazakStr[Posn]); Posn++; Counter++;
                    Ch1 = Ch1 + Ch0;
                    Vr.DescStr = Vr.DescStr + Convert.ToChar(Ch1);
                }
                while (Counter != (Count + 1));
            }
            // The nth description joins the nth list entry. If no entry exists at that index,
            // AddToList throws before the counter is increased, and ExtractHandler drops the line.
            AddToList(Vr.DescCount);
            Vr.DescCount++;
        }

        /// <summary>
        /// Replaces the entry at Vr.DescCount with "entry - description". For example, with
        /// ["4660", "TOOL-1"], index 0 and DescStr "SHAFT", the list becomes ["4660 - SHAFT",
        /// "TOOL-1"].
        /// </summary>
        public static void AddToList(int DescCount)
        {
            int Poz = Vr.DescCount;

            // Throws ArgumentOutOfRangeException when the index is not below the list count,
            // leaving the list unchanged.
            string TempDesc = lbContainers[Poz].ToString();
            TempDesc = TempDesc + " - " + Vr.DescStr;
            // Removal uses the parameter while the read and insert use Vr.DescCount. Both callers
            // pass Vr.DescCount, so all three refer to the same position.
            lbContainers.RemoveAt(DescCount);
            lbContainers.Insert(Poz, TempDesc);
        }
    }
}
