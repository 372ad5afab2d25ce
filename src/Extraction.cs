/*
 * Scans the lines of text held in Vr.DestArray and fills Vr.Containers with work numbers,
 * record-type labels and decoded descriptions, then copies them into Vr.WorkNosArray and the text
 * block Vr.WorkNos. Extract resets the shared state and calls ExtractStart, which puts each line
 * in Vr.MazakStr and calls ExtractHandler; that picks, by Vr.MachModel, which line prefixes hold
 * work numbers and which hold descriptions. Work-number lines are cut into 16-character records in
 * the Nd and Sd buffers and passed through SegmentAction, which adds either a number or a SegTypes
 * label. Description lines are decoded by GetDescription and joined by AddToList to the entry
 * whose index is Vr.DescCount, so results depend on the order of the lines. All state lives in
 * static fields of Vr that these methods share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CvrtJalmelio
{
    /// <summary>
    /// Holds only static methods that read and write static fields of Vr, so one extraction pass
    /// works on shared state from start to end.
    /// </summary>
    public class Extraction
    {
        /// <summary>
        /// Entry point for one pass. Only CncMachType 0 does any work; any other type returns true
        /// with Containers left as a fresh empty list. Returns false only when ExtractStart fails,
        /// that is when DestArray is empty or a line could not be read.
        /// </summary>
        public static bool Extract()
        {
            // Containers is replaced before the type check, so entries from an earlier pass never
            // survive, whichever branch runs.
            Vr.Containers = new ArrayList();             // Combined list of work nos and descriptions.
            if (Vr.CncMachType == 0)                     // This must be Mazatrol.
            {
                // DescCount is the index of the Containers entry the next description will be
                // joined to; it must start at 0 so the first description pairs with the first
                // entry.
                Vr.DescCount = 0;
                Vr.MazatrolExtractFile = Vr.OutFileName;
                Vr.ReqdFile = Vr.OutFileName;

                if (ExtractStart() == false)             // Do the extraction.
                    return false;

                Vr.WorkNosArray = new ArrayList();       // A list of work numbers only.

                // Every entry is copied, so after descriptions have been merged an item may read
                // like "1234 - BRACKET", and record labels such as "TOOL-1" are copied as well.
                for (int i = 0; i <= Vr.Containers.Count - 1; i++)
                {
                    Vr.WorkNosArray.Add(Vr.Containers[i]);
                }

                // Builds a text block with each entry followed by CRLF, e.g. entries "10" and "20"
                // give "10\r\n20\r\n"; with no entries WorkNos stays an empty string.
                Vr.WorkNos = "";
                try
                {
                    int Bound = Vr.WorkNosArray.Count;
                    if (Bound > 0)
                    {
                        for (int i = 0; i < Bound; i++)
                        {
                            Vr.WorkNos = Vr.WorkNos + Vr.WorkNosArray[i].ToString() + "\r\n";
                        }
                    }
                    // Both this path and the one after the catch return true; if building the text
                    // throws, WorkNos keeps whatever was appended before the failure.
                    return true;
                }
                catch { }

                return true;
            }
            else
            {
                return true;   // OK it does nothing.
            }
        }

        /// <summary>
        /// Feeds each line of DestArray, in order, through ExtractHandler by way of the shared
        /// Vr.MazakStr. ExtractHandler swallows its own errors, so the catch here only sees
        /// failures in reading a line, such as a null element whose ToString throws; lines handled
        /// before that keep their results.
        /// </summary>
        public static bool ExtractStart()               // Overall extraction handler.
        {
            // Empties the results of any earlier pass so a direct call does not append to old
            // entries.
            Vr.Containers.Clear();
            Vr.ExtractLines = 0;
            int Pointer = 0;
            // Length is taken once; the do-while below would index an empty list, which is why the
            // empty case returns first.
            int Length = Vr.DestArray.Count;

            if (Vr.DestArray.Count == 0)
                return false;

            try
            {
                do
                {
                    Vr.MazakStr = Vr.DestArray[Pointer].ToString(); // Pick off current Line   
                    ExtractHandler();                               // Do the extraction.
                    Pointer++;                                      // Move onto next line.
                }
                while (Pointer < Length);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void ExtractHandler()                // Sort the machines out.
        {
            // Any exception from the helpers, e.g. a line too short for the offsets they read or a
            // description with no matching entry, is swallowed here; the rest of that line's work
            // is dropped and the pass goes on with the next line.
            try
            {
                // Each case names the line prefixes that mark a work-number line and a description
                // line, and where the description starts. Prefixes are compared over their first
                // 3, 4 or 6 characters ignoring case, and the two tests are separate ifs, so one
                // line can trigger both.
                switch (Vr.MachModel)
                {
                    case 1:   // Mazatrol M32.
                    case 2:   // Mazatrol M32 special.
                    case 11:  // Mazatrol M48.
                    case 12:  // Mazatrol M48 special.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "310", 0, 3, true) == 0)
                            {
                                GetWorkNos();
                            }
                            // On these models description codes start at position 62 and are read
                            // up to a zero pair (Count 0).
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(62, 0);
                            }
                            break;
                        }
                    case 3:  // Mazatrol Matrix (M32W).
                    case 4:  // Mazatrol Matrix M32W special.
                    case 13:  // Mazatrol Matrix (M48W).
                    case 14:  // Mazatrol Matrix M48W special.
                        {
                            // A line beginning "1100" also begins "110", so on these models it is
                            // read as one work-number record by Special_WorkNo and then as a
                            // description by GetDescription.
                            if (String.Compare(Vr.MazakStr, 0, "110", 0, 3, true) == 0)
                            {
                                Special_WorkNo();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(62, 0);
                            }
                            break;
                        }
                    case 5: // Mazatrol Matrix M32W T4
                    case 15: // Mazatrol Matrix M48W T4
                        {
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                // Here the "1100" line is the work-number line, read as eight
                                // packed 4-character numbers; descriptions come from "1104" lines
                                // instead.
                                GetT4WorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1104", 0, 4, true) == 0)
                            {
                                // Count 22 means a fixed 11 encoded characters starting at
                                // position 32, rather than reading to a zero pair.
                                GetDescription(32, 22);
                            }
                            break;
                        }
                    case 6: // Mazatrol Matrix M32W T4 special
                    case 16: // Mazatrol Matrix M48W T4 special
                        {
                            // Only lines starting "110083" are taken, and GetSpecialWorkNo reads a
                            // single two-character number from them.
                            if (String.Compare(Vr.MazakStr, 0, "110083", 0, 6, true) == 0)
                            {
                                GetSpecialWorkNo();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1104", 0, 4, true) == 0)
                            {
                                GetDescription(32, 22);
                            }
                            break;
                        }
                    // Models 7, 8 and 17 and the default case use the same rules: "300" lines for
                    // work numbers and "1100" descriptions decoded from position 22 up to a zero
                    // pair.
                    case 7:  // Mazatrol Matrix T32.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                GetWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(22, 0);
                            }
                            break;
                        }
                    case 8:  // Mazatrol Matrix M32T.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                GetWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(22, 0);
                            }
                            break;
                        }
                    case 17:  // Mazatrol Matrix M48T.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                GetWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(22, 0);
                            }
                            break;
                        }
                    case 9:  // Mazatrol T Plus.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                GetFusionWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                // This model's description is taken as 26 plain characters from
                                // position 33 with no decoding, then joined as GetDescription
                                // does; a line shorter than 59 characters throws and is skipped by
                                // the catch.
                                Vr.DescStr = Vr.MazakStr.Substring(33, 26);
                                AddToList(Vr.DescCount);
                                Vr.DescCount++;
                            }
                            break;
                        }
                    case 19:  // Mazatrol T Plus H
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                GetFusionWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                // Model 19 decodes its description from position 26 rather than
                                // the 22 used by the default rules.
                                GetDescription(26, 0);
                            }
                            break;
                        }
                    case 10:  // Mazatrol M Plus.
                        {
                            // Model 10 collects work numbers from "302" lines only and reads no
                            // descriptions, so its entries never get a description appended.
                            if (String.Compare(Vr.MazakStr, 0, "302", 0, 3, true) == 0)
                            {
                                GetWorkNos();
                            }
                            break;
                        }
                    case 18:  // Mazatrol M Plus.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
                            {
                                // Same "300" lines as the default, but each number sits 8
                                // characters into its record instead of 4.
                                GetMPlusWorkNos();
                            }
                            if (String.Compare(Vr.MazakStr, 0, "1100", 0, 4, true) == 0)
                            {
                                GetDescription(26, 0);
                            }
                            break;
                        }
                    default:   // If its none of the above unknown machine.
                        {
                            if (String.Compare(Vr.MazakStr, 0, "300", 0, 3, true) == 0)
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
            }
            catch {}
        }

        /// <summary>
        /// Handles the eight records just sliced into Nd0..Nd7 and Sd0..Sd7 in record order, so
        /// numbers and labels reach Containers in the order they appear on the line; the buffers
        /// must be filled first by one of the Get methods.
        /// </summary>
        public static void Segments()                // Takes the eight segments of the 310 or 110 block and sorts them apart.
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
        /// Splits a line into eight 16-character records: record i spans characters 16*i to 16*i+15
        /// and its 4-character number starts at 16*i+4. For record 2 that is the slice 32..47 with
        /// the number at 36..39. The line must be at least 128 characters long, or CopyTo throws
        /// part way through.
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

            // The whole 16-character records go to the Sd buffers so SegmentAction can read the
            // type code and flags at fixed positions within each record.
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
        /// Same record layout as GetWorkNos, but each number is read from 16*i+8, e.g. record 7
        /// from 120..123.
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
        /// Here the eight numbers are packed back to back from position 4 (4, 8, ..., 32, ending at
        /// 35), while the Sd buffers are still cut as 16-character records, so record i's type code
        /// comes from position 16*i+3 whatever position its number was read from.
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
        /// Reads seven-character numbers at 16*i+5, e.g. record 1 from 21..27, so each Nd buffer
        /// must hold at least seven characters; the record slices match GetWorkNos.
        /// </summary>
        public static void GetFusionWorkNos()
        {
            Vr.MazakStr.CopyTo(5, Vr.Nd0, 0, 7);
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
        /// Builds one four-character number from the characters at positions 8 and 9 followed by
        /// "00", e.g. "3A" becomes "3A00", and handles only the line's first record.
        /// </summary>
        public static void GetSpecialWorkNo()
        {
            Vr.MazakStr.CopyTo(8, Vr.Nd0, 0, 2);
            Vr.Nd0[2] = '0';
            Vr.Nd0[3] = '0';
            
            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            SegmentAction(Vr.Nd0, Vr.Sd0);
        }

        /// <summary>
        /// Handles one record: the number is the four characters at 14..17 and the record is the
        /// line's first 16 characters, so the type code is the line's fourth character.
        /// </summary>
        public static void Special_WorkNo()
        {
            Vr.MazakStr.CopyTo(14, Vr.Nd0, 0, 4);
            Vr.MazakStr.CopyTo(0, Vr.Sd0, 0, 16);
            SegmentAction(Vr.Nd0, Vr.Sd0);
        }

        /// <summary>
        /// Turns a non-zero record type code into a label appended to Containers, using a table per
        /// machine model. Models 0, 10 to 16, 20, 21 and any unlisted value add nothing, and models
        /// 1 to 6 add nothing for code '1' or for any code outside '2' to '7'; every other listed
        /// model adds "UNKNOWN" for an unlisted code. Each label takes a slot in Containers,
        /// shifting the positions descriptions are later joined to.
        /// </summary>
        public static void SegTypes(char SegCode)
        {
            switch (Vr.MachModel)
            {
                case 0:
                    {
                        break;
                    }
                case 1:  // Mazatrol M32
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        switch (SegCode)
                        {
                            case '1':
                                {
                                    return;
                                }
                            case '2':
                                {
                                    Vr.Containers.Add("TOOL-1");
                                    return;
                                }
                            case '3':
                                {
                                    Vr.Containers.Add("TOOL-2");
                                    return;
                                }
                            case '4':
                                {
                                    Vr.Containers.Add("TOOL-3");
                                    return;
                                }
                            case '5':
                                {
                                    Vr.Containers.Add("CUT COND");
                                    return;
                                }
                            case '6':
                                {
                                    Vr.Containers.Add("PARMS");
                                    return;
                                }
                            case '7':
                                {
                                    Vr.Containers.Add("CHUCKING");
                                    return;
                                }
                        }
                        break;
                    }
                case 7:
                    {
                        switch (SegCode)
                        {
                            case '1':
                                {
                                    Vr.Containers.Add("TOOL-1");
                                    return;
                                }
                            case '2':
                                {
                                    Vr.Containers.Add("TOOL-2");
                                    return;
                                }
                            case '3':
                                {
                                    // Code '3' is split by the record's tenth character, held in
                                    // SegVar1: '1' gives "UPARM", anything else "MPARM".
                                    if (Vr.SegVar1 == '1')
                                    {
                                        Vr.Containers.Add("UPARM");
                                        return;
                                    }
                                    else
                                    {
                                        Vr.Containers.Add("MPARM");
                                        return;
                                    }
                                }
                            case '4':
                                {
                                    Vr.Containers.Add("TOOL-OFS");
                                    return;
                                }
                            case '5':
                                {
                                    Vr.Containers.Add("CUT COND");
                                    return;
                                }
                            case '6':
                                {
                                    Vr.Containers.Add("CHUCK");
                                    return;
                                }
                            case '7':
                                {
                                    Vr.Containers.Add("CUT COND");
                                    return;
                                }
                            default:
                                {
                                    Vr.Containers.Add("UNKNOWN");
                                    return;
                                }
                        }
                    }
                case 8:   // Mazatrol Matrix M32T
                case 9:   // Mazatrol Fusion
                    {
                        // Models 8 and 9 share one case and are split here. They differ in code
                        // '5', in the tool-life code ('9' for model 8, 'A' for model 9), in '8'
                        // being listed only for model 9, and in the flag that splits code '3':
                        // SegVar1 (record position 9) for model 8, SegVar2 (position 13) for model
                        // 9.
                        if (Vr.MachModel == 8)
                        {
                            switch (SegCode)
                            {
                                case '1':
                                    {
                                        Vr.Containers.Add("TOOL DATA");
                                        return;
                                    }
                                case '2':
                                    {
                                        Vr.Containers.Add("TOOL FILE");
                                        return;
                                    }
                                case '3':
                                    {
                                        if (Vr.SegVar1 == '1')
                                        {
                                            Vr.Containers.Add("UPARM");
                                            return;
                                        }
                                        else
                                        {
                                            Vr.Containers.Add("MPARM");
                                            return;
                                        }
                                    }
                                case '4':
                                    {
                                        Vr.Containers.Add("TOOL-OFS");
                                        return;
                                    }
                                case '5':
                                    {
                                        Vr.Containers.Add("WORK OFS");
                                        return;
                                    }
                                case '6':
                                    {
                                        Vr.Containers.Add("CHUCK");
                                        return;
                                    }
                                case '7':
                                    {
                                        Vr.Containers.Add("CCOND");
                                        return;
                                    }
                                case '9':
                                    {
                                        Vr.Containers.Add("TOOL LIFE");
                                        return;
                                    }
                                default:
                                    {
                                        Vr.Containers.Add("UNKNOWN");
                                        return;
                                    }
                            }
                        }
                        else
                        {
                            switch (SegCode)
                            {
                                case '1':
                                    {
                                        Vr.Containers.Add("TOOL DATA");
                                        return;
                                    }
                                case '2':
                                    {
                                        Vr.Containers.Add("TOOL FILE");
                                        return;
                                    }
                                case '3':
                                    {
                                        if (Vr.SegVar2 == '1')
                                        {
                                            Vr.Containers.Add("UPARM");
                                            return;
                                        }
                                        else
                                        {
                                            Vr.Containers.Add("MPARM");
                                            return;
                                        }
                                    }
                                case '4':
                                    {
                                        Vr.Containers.Add("TOOL-OFS");
                                        return;
                                    }
                                case '5':
                                    {
                                        Vr.Containers.Add("WORK SHEET");
                                        return;
                                    }
                                case '6':
                                    {
                                        Vr.Containers.Add("CHUCK");
                                        return;
                                    }
                                case '7':
                                    {
                                        Vr.Containers.Add("CCOND");
                                        return;
                                    }
                                case 'A':
                                    {
                                        Vr.Containers.Add("TOOL LIFE");
                                        return;
                                    }
                                case '8':
                                    {
                                        Vr.Containers.Add("MACRO");
                                        return;
                                    }
                                default:
                                    {
                                        Vr.Containers.Add("UNKNOWN");
                                        return;
                                    }
                            }
                        }
                    }
                // Model 17 never splits code '3' and maps codes '4', '5', '8' and '9' to the one
                // "ISO/EIA" label.
                case 17:
                    {
                        switch (SegCode)
                        {
                            case '1':
                                {
                                    Vr.Containers.Add("TOOL DATA");
                                    return;
                                }
                            case '2':
                                {
                                    Vr.Containers.Add("TOOL FILE");
                                    return;
                                }
                            case '3':
                                {
                                    Vr.Containers.Add("MPARM");
                                    return;
                                }
                            case '4':
                            case '5':
                            case '8':
                            case '9':
                                {
                                    Vr.Containers.Add("ISO/EIA");
                                    return;
                                }
                            default:
                                {
                                    Vr.Containers.Add("UNKNOWN");
                                    return;
                                }
                        }
                    }
                // In this table code '7', not '3', is the one split by SegVar2, and codes '3' and
                // '4' fall to "UNKNOWN".
                case 18:  // Mazatrol M Plus
                    {
                        switch (SegCode)
                        {
                            case '1':
                                {
                                    Vr.Containers.Add("TOOL DATA");
                                    return;
                                }
                            case '2':
                                {
                                    Vr.Containers.Add("TOOL OFFSET");
                                    return;
                                }
                            case '5':
                                {
                                    Vr.Containers.Add("CCOND");
                                    return;
                                }
                            case '6':
                                {
                                    Vr.Containers.Add("WORK OFS");
                                    return;
                                }
                            case '7':
                                {
                                    if (Vr.SegVar2 == '1')
                                    {
                                        Vr.Containers.Add("UPARM");
                                        return;
                                    }
                                    else
                                    {
                                        Vr.Containers.Add("MPARM");
                                        return;
                                    }
                                }
                            case '8':
                                {
                                    Vr.Containers.Add("ADD-WPC");
                                    return;
                                }
                            case '9':
                                {
                                    Vr.Containers.Add("MACRO-VAR");
                                    return;
                                }
                            case 'C':
                                {
                                    Vr.Containers.Add("MAINTENANCE");
                                    return;
                                }
                            default:
                                {
                                    Vr.Containers.Add("UNKNOWN");
                                    return;
                                }
                        }
                    }
                // Same labels and codes as model 9, including the SegVar2 split of code '3'.
                case 19:  // Mazatrol TPlusH
                    {
                        switch (SegCode)
                        {
                            case '1':
                                {
                                    Vr.Containers.Add("TOOL DATA");
                                    return;
                                }
                            case '2':
                                {
                                    Vr.Containers.Add("TOOL FILE");
                                    return;
                                }
                            case '3':
                                {
                                    if (Vr.SegVar2 == '1')
                                    {
                                        Vr.Containers.Add("UPARM");
                                        return;
                                    }
                                    else
                                    {
                                        Vr.Containers.Add("MPARM");
                                        return;
                                    }
                                }
                            case '4':
                                {
                                    Vr.Containers.Add("TOOL-OFS");
                                    return;
                                }
                            case '5':
                                {
                                    Vr.Containers.Add("WORK SHEET");
                                    return;
                                }
                            case '6':
                                {
                                    Vr.Containers.Add("CHUCK");
                                    return;
                                }
                            case '7':
                                {
                                    Vr.Containers.Add("CCOND");
                                    return;
                                }
                            case 'A':
                                {
                                    Vr.Containers.Add("TOOL LIFE");
                                    return;
                                }
                            case '8':
                                {
                                    Vr.Containers.Add("MACRO");
                                    return;
                                }
                            default:
                                {
                                    Vr.Containers.Add("UNKNOWN");
                                    return;
                                }
                        }
                    }
                // These models list no labels, so only type-'0' records add entries for them.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 20:  // Mazatrol Matrix T - Special
                case 21:  // Mazatrol Matrix M - Special
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Classifies one record by its fourth character: '0' marks a record carrying a work
        /// number, any other character goes to SegTypes for a label. The flags are saved before
        /// branching because SegTypes reads them from Vr rather than from the record.
        /// </summary>
        public static void SegmentAction(char[] Nd, char[] Sd)                //  As sorted in the above procedure.
        {
            // Positions 3, 9 and 13 are fixed offsets within the 16-character record, so Sd must
            // hold at least 14 characters.
            Vr.SegType = Sd[3];  // The Standard position for SofTech packets.
            Vr.SegVar1 = Sd[9];  // For ToolDataFile use.
            Vr.SegVar2 = Sd[13]; // For M-Plus use.
            if (Vr.SegType == '0')
            {
                // An entry is added only when HexxyConvert returns non-zero, and its text is
                // Vr.Total as it stands after that call; a zero return adds nothing, so that
                // record takes no slot in Containers.
                if (Routines.HexxyConvert(Nd) != 0)
                {
                    Vr.Containers.Add(Vr.Total.ToString());
                }
            }
            else
            {
                SegTypes(Vr.SegType);
            }
        }

        /// <summary>
        /// Decodes a description from pairs of characters starting at Posn: the first character's
        /// HexConvert value times 16 plus the second's gives one character code, so values 4 and 1
        /// give 65, 'A'. The result is joined to the entry at Vr.DescCount and DescCount then moves
        /// on, pairing the n-th description with the n-th Containers entry.
        /// </summary>
        public static void GetDescription(int Posn, int Count)  // This deals with the uncrumbling of a description.
        {
            ulong Top;
            ulong Bottom;
            ulong Total;         // Returns the correct ASCII code.
            int Counter = 1;

            Vr.DescStr = "";     // Clear the desc string.

            // Decoding stops at the first pair totalling 0, and only codes above 31 are kept, so
            // control codes are dropped. A line with no zero pair runs off its end; ExtractHandler
            // catches the index error and no description is added.
            if (Count == 0)       // Zero is for a gap after the "1100" introduction.
            {
                do
                {
                    Top = Routines.HexConvert(Vr.MazakStr[Posn]) * 16;
                    Posn++;
                    Bottom = Routines.HexConvert(Vr.MazakStr[Posn]);
                    Total = Top + Bottom;
                    Posn++;
                    if (Total > 31)
                    {
                        Vr.DescStr = Vr.DescStr + Convert.ToChar(Total);
                    }
                }
                while (Total > 0);
            }
            else                  // Variable gap after "1100".
            {
                // Counter starts at 1 and rises by 2 per pair, stopping when it equals Count+1, so
                // Count/2 characters are read: Count 22 reads 11 pairs. Counter stays odd, so
                // Count must be even; an odd Count is never matched and the loop ends only when
                // indexing past the line throws. Every code is kept here, including zeros and
                // control codes.
                do
                {
                    Top = Routines.HexConvert(Vr.MazakStr[Posn]) * 16;
                    Posn++;
                    Counter++;
                    Bottom = Routines.HexConvert(Vr.MazakStr[Posn]);
                    Total = Top + Bottom;
                    Posn++;
                    Counter++;
                    Vr.DescStr = Vr.DescStr + Convert.ToChar(Total);
                }
                while (Counter != (Count + 1));
            }
            AddToList(Vr.DescCount);  // Add the new desc at the end of the Containers Array.
            // Advancing only after AddToList succeeds keeps DescCount equal to the number of
            // descriptions actually joined; a failed join leaves it unchanged.
            Vr.DescCount++;           // We need this for sorting the destination files.
        }

        /// <summary>
        /// Appends " - " and Vr.DescStr to the Containers entry at Vr.DescCount, replacing it in
        /// place. The index read comes from Vr.DescCount and the index removed from the parameter,
        /// so callers must pass Vr.DescCount itself, as both callers do. Example: ["1234",
        /// "TOOL-1"] with DescCount 0 and DescStr "BRACKET" becomes ["1234 - BRACKET", "TOOL-1"].
        /// </summary>
        public static void AddToList(int DescCount)  // A routine to match up the descriptions with the work numbers.
        {
            int Poz = Vr.DescCount;

            // If DescCount is not below Containers.Count this read throws and the description is
            // lost, so the entries a description belongs to must already be in Containers when its
            // line is read.
            string TempDesc = Vr.Containers[Poz].ToString();
            TempDesc = TempDesc + " - " + Vr.DescStr;

            Vr.Containers.RemoveAt(DescCount);
            Vr.Containers.Insert(Poz, TempDesc);
        }
    }
}
