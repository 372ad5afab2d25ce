/*
 * Reads and writes a local SQLite database through one shared static connection, and copies
 * per-machine settings into lists and fields on Vr. The load methods open SqlConn with
 * MakeConnection, read every row of the MAZATROL or ISO table into parallel lists so that one
 * index picks one row across all of them, and then close the connection. The matching Actuate
 * method must run after its load method: it takes an index into those lists and converts that
 * row's strings into single current-machine settings. Other methods insert a job, delete all jobs,
 * update one master value, or fill data sets with the Job and Clients tables.
 */
using System.Windows.Forms;
using System.Data;
using Finisar.SQLite;

namespace CvrtJalmelio
{
    class dbase
    {
        /// <summary>
        /// Shared by every method here; MakeConnection replaces it with a new connection on each
        /// call, so the most recently opened connection is the one in use.
        /// </summary>
        public static SQLiteConnection SqlConn = null;
        /// <summary>
        /// Each method that runs SQL assigns a fresh command here, so parameters added in one call
        /// are not carried into the next.
        /// </summary>
        public static SQLiteCommand SqlCmd;
        /// <summary>
        /// Reused by FillDataStore and FillClientStore, and holds whichever of their queries ran
        /// last.
        /// </summary>
        public static SQLiteDataAdapter DB;
	    public static DataSet DSSand = new DataSet();
	    public static DataTable DTSand = new DataTable();
	    public static DataSet DSC = new DataSet();
	    public static DataTable DTC = new DataTable();
	    /// <summary>
	    /// DS and DT receive the Job table from FillDataStore, while DSC and DTC above receive the
	    /// Clients table from FillClientStore.
	    /// </summary>
	    public static DataSet DS = new DataSet();
	    public static DataTable DT = new DataTable();
	    public static string DbLocation;
	    public static string ModelStr;
        public static string CncTypeStr;
        public static bool ErrorOne;
        public static bool ErrorTwo;
        /// <summary>
        /// Set by ReturnIntOne to the parsed leading digit.
        /// </summary>
        public static int IntVal;

        /// <summary>
        /// Builds the connection string from Vr.DbaseLocn, with New=False so an existing database
        /// file is opened rather than a new one created. Returns true once the connection is open
        /// and false if creating or opening it throws.
        /// </summary>
        public static bool MakeConnection()
        {
            string connection = string.Format("Data Source={0};New=False;Version=3", Vr.DbaseLocn);
            try
            {
                SqlConn = new SQLiteConnection(connection);
                SqlConn.Open();
                return true;
            }
            catch
            {
                SqlConn.Close();
                return false;
            }
        }

        /// <summary>
        /// Any exception from Close is turned into a false result instead of being passed on.
        /// </summary>
        public static bool CloseConnection()
        {
            try
            {       
                SqlConn.Close();
                return true;
            }
            catch
            {
                return false;
            }     
        }

	    /// <summary>
	    /// Opens its own connection, sets TrickleConst to a fixed value on the Master row whose
	    /// AA_ID is 1, and closes the connection on both the success path and the failure path.
	    /// </summary>
	    public static bool SaveMasterTrickle()
	    {
	        MakeConnection();
		    try
		    {
			    SqlCmd = SqlConn.CreateCommand();
			    SqlCmd.CommandText = "Update Master Set TrickleConst = @TrickleConst where AA_ID = 1";
			    SqlCmd.Parameters.Add(new SQLiteParameter("@TrickleConst", DbType.Int16)).Value = 1966;
			    SqlCmd.ExecuteNonQuery();
			    SqlConn.Close();
			    return true;
		    }
		    catch
		    {
			    SqlConn.Close();
			    return false;
		    }
	    }

	    /// <summary>
	    /// Loads every row of Job into DS and points DT at the result. It uses SqlConn as an
	    /// earlier call left it and does not call MakeConnection itself.
	    /// </summary>
	    public static void FillDataStore() {
            SqlCmd = SqlConn.CreateCommand();
            DB = new SQLiteDataAdapter("select * from  Job", SqlConn);
             // Reset drops the tables from the previous fill, so Tables[0] is this query's result
             // and not an older one.
             DS.Reset();
            DB.Fill(DS);
            DT = DS.Tables[0];
        }

        /// <summary>
        /// Follows the same steps as FillDataStore, but reads the Clients table into DSC and DTC.
        /// </summary>
        public static void FillClientStore() {
            SqlCmd = SqlConn.CreateCommand();
            DB = new SQLiteDataAdapter("select * from  Clients", SqlConn);
            DSC.Reset();
            DB.Fill(DSC);
            DTC = DSC.Tables[0];
        }

        /// <summary>
        /// Parses only the first character; a string such as "4 stop" sets IntVal to 4. An empty
        /// string throws ArgumentOutOfRangeException and a non-digit first character throws
        /// FormatException.
        /// </summary>
        public static void ReturnIntOne(string Value)
        {                 
            IntVal = int.Parse(Value.Substring(0, 1));
        }

        /// <summary>
        /// Returns the first character parsed as an int, so "96" gives 9. The Actuate methods use
        /// it to read a one-digit code from the start of a stored string.
        /// </summary>
        public static int ReturnOne(string Value)
        {
            return int.Parse(Value.Substring(0, 1));
        }

        /// <summary>
        /// Works like ReturnOne but reads two characters, so "96" gives 96 and "7x" throws
        /// FormatException; a string shorter than two characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int ReturnTwo(string Value)
        {
            return int.Parse(Value.Substring(0, 2));
        }

	    /// <summary>
	    /// Deletes every row of Job over a connection opened by MakeConnection. Returns true when
	    /// the delete runs and false on any exception.
	    /// </summary>
	    public static bool ClearJobs()
        {
            MakeConnection();            
            try
            {
                SqlCmd = SqlConn.CreateCommand();
                SqlCmd.CommandText = "Delete From Job";
                SqlCmd.ExecuteNonQuery();   
                return true; 
            }
            catch
            {
                return false;
            }
	    }

	    /// <summary>
	    /// Fills the Mazatrol settings lists from the MAZATROL table, adding one entry per row to
	    /// each list, so any index is valid for all the lists at once. ReaderCnt and CncCount both
	    /// end equal to the row count. Returns false if the query or any column lookup throws, and
	    /// lists filled before the failure keep their partial rows.
	    /// </summary>
	    public static bool LoadMazatrolCnc()
	    {
		    // New lists are created before the query so that a second load does not append to the
		    // rows of the first.
		    Vr.CNC_ID = new System.Collections.ArrayList();
		    Vr.UserName = new System.Collections.ArrayList();
		    Vr.UserDesc = new System.Collections.ArrayList();
		    Vr.UserMachModel = new System.Collections.ArrayList();
            Vr.UserCncType = new System.Collections.ArrayList();
            Vr.UserPort = new System.Collections.ArrayList();
		    Vr.UserBaud = new System.Collections.ArrayList();
		    Vr.UserDevice = new System.Collections.ArrayList();
		    Vr.UserFolder = new System.Collections.ArrayList();
		    Vr.UserCncType = new System.Collections.ArrayList();
		    Vr.CncIndex = 0;
		    Vr.ReaderCnt = 0;
		    Vr.CncCount = 0;
		    Vr.UserExtn = new System.Collections.ArrayList();
		    Vr.UserSwitch = new System.Collections.ArrayList();
		    Vr.UserAutoPort = new System.Collections.ArrayList();
		    Vr.MachJulian = new System.Collections.ArrayList();
		    Vr.UserSaveFolder = new System.Collections.ArrayList();
		    Vr.UserCharDelay = new System.Collections.ArrayList();
		    Vr.UserLineDelay = new System.Collections.ArrayList();
		    // This method reads no delay columns into UserCharDelay or UserLineDelay, so those
		    // lists stay empty after a Mazatrol load.
		    Vr.UseExcel = new System.Collections.ArrayList();
		    MakeConnection();
		    try
		    {
			    SqlCmd = SqlConn.CreateCommand();
			    SqlCmd.CommandText = "SELECT * FROM MAZATROL";
			    SQLiteDataReader rdr = SqlCmd.ExecuteReader();
			    while (rdr.Read())
			    {
				    // GetOrdinal looks up each column by name, so column order does not matter,
				    // but a missing column throws and the load returns false. Every value is
				    // stored as a string, and ActuateMazatrol does the conversion.
				    Vr.CNC_ID.Add(rdr.GetValue(rdr.GetOrdinal("AA_CNC_ID")).ToString());
				    Vr.UserName.Add(rdr.GetValue(rdr.GetOrdinal("Nm")).ToString());
				    Vr.UserDesc.Add(rdr.GetValue(rdr.GetOrdinal("Dc")).ToString());
				    Vr.UserMachModel.Add(rdr.GetValue(rdr.GetOrdinal("Md")).ToString());
				    Vr.UserPort.Add(rdr.GetValue(rdr.GetOrdinal("Cp")).ToString());
				    Vr.UserBaud.Add(rdr.GetValue(rdr.GetOrdinal("Br")).ToString());
				    Vr.UserFolder.Add(rdr.GetValue(rdr.GetOrdinal("Bf")).ToString());
				    Vr.UserExtn.Add(rdr.GetValue(rdr.GetOrdinal("Extn")).ToString());
				    Vr.UserSwitch.Add(rdr.GetValue(rdr.GetOrdinal("Switch")).ToString());
				    Vr.UserAutoPort.Add(rdr.GetValue(rdr.GetOrdinal("AutoPort")).ToString());
				    Vr.MachJulian.Add(rdr.GetValue(rdr.GetOrdinal("ParaJulian")).ToString());
				    Vr.UserCncType.Add(rdr.GetValue(rdr.GetOrdinal("Tp")).ToString());
				    Vr.UserSaveFolder.Add(rdr.GetValue(rdr.GetOrdinal("SaveFolder")).ToString());
				    Vr.UseExcel.Add(rdr.GetValue(rdr.GetOrdinal("Excel")).ToString());
				    Vr.ReaderCnt++;
				    Vr.CncCount++;
			    }
			    rdr.Close();
			    SqlConn.Close();
			    return true;
		    }
		    catch
		    {
			    SqlConn.Close();
			    return false;
		    }
	    }

	    /// <summary>
	    /// Takes the Mazatrol row at Index from the lists that LoadMazatrolCnc filled and copies it
	    /// into the current-machine fields. The mode flags are set before the try block, so they
	    /// change even when a later conversion fails.
	    /// </summary>
	    public static bool ActuateMazatrol(int Index)
	    {
		    Vr.MazakMode = true;
		    Vr.TncMode = false;
		    Vr.IsoMode = false;
		    Vr.Usb = Vr.Lan = false;
		    try
		    {
			    // An Index outside the lists, a bad leading digit, or a value that fails to
			    // convert throws here and returns false, and fields assigned before the failing
			    // line keep their new values. Baud keeps only the first character and model the
			    // first two; a stored model of "38" gives MachModel 38.
			    Vr.PortBaud = ReturnOne(Vr.UserBaud[Index].ToString());               
			    Vr.MachModel = ReturnTwo(Vr.UserMachModel[Index].ToString());
                Vr.MachName = Vr.UserName[Index].ToString();	              		        
			    Vr.PortName = Vr.UserPort[Index].ToString();		
			    Vr.BaseFolder = Vr.UserFolder[Index].ToString();                
			    // ParaJulian must parse as a double and AutoPort as a byte from 0 to 255; "256" or
			    // text throws and the method returns false.
			    Vr.LastParam = System.Convert.ToDouble(Vr.MachJulian[Index].ToString());
			    Vr.MachPort = System.Convert.ToByte(Vr.UserAutoPort[Index].ToString());
			    Vr.SwitchNo = Vr.UserSwitch[Index].ToString();
			    Vr.Extn = Vr.UserExtn[Index].ToString();
			    Vr.Tp = Vr.UserCncType[Index].ToString();			    
			    Vr.SaveFolder = Vr.UserSaveFolder[Index].ToString();
			    Vr.Excel = Vr.UseExcel[Index].ToString();
			    return true;
		    }
		    catch
		    {
			    return false;
		    }
	    }

	    /// <summary>
	    /// Inserts one Job row from Vr.JDt, JDn and the other J-prefixed fields, with Pb and
	    /// Quarantine written as 0. Each call opens a connection, builds a fresh command so
	    /// parameters are not added twice, and closes the connection whether the insert succeeds or
	    /// throws.
	    /// </summary>
	    public static bool SaveNewJob()
	    {
	        MakeConnection();
            try
            {          
                SqlCmd = SqlConn.CreateCommand();
                SqlCmd.CommandText = "INSERT INTO Job( Dt,  Dn, Fn,  Mc,  Nm,  Pb,  Py,  Wn, Quarantine) VALUES(@Dt, @Dn, @Fn, @Mc, @Nm, @Pb,@Py, @Wn, @Quarantine)";
                SqlCmd.Parameters.Add(new SQLiteParameter("@Dt", DbType.String)).Value = Vr.JDt;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Dn", DbType.String)).Value = Vr.JDn;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Fn", DbType.String)).Value = Vr.JFn;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Mc", DbType.Int16)).Value = Vr.JMc;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Nm", DbType.String)).Value = Vr.JNm;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Pb", DbType.Int16)).Value = 0;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Py", DbType.Int16)).Value = Vr.JPy;                
                SqlCmd.Parameters.Add(new SQLiteParameter("@Wn", DbType.String)).Value = Vr.JWn;
                SqlCmd.Parameters.Add(new SQLiteParameter("@Quarantine", DbType.Int16)).Value = 0;
                SqlCmd.ExecuteNonQuery();
                SqlConn.Close();
                return true;
            }
            catch
            {
                SqlConn.Close();
                return false;
            }
	    }

	    /// <summary>
	    /// Replaces every list that Load_ISO_CncVr fills with an empty one and zeroes the counters,
	    /// so indexes match only the rows of the next load.
	    /// </summary>
	    public static void ClearIsoArrays()
	    {
            Vr.CNC_ID = new System.Collections.ArrayList();
            Vr.UserName = new System.Collections.ArrayList();
            Vr.UserDesc = new System.Collections.ArrayList();
            Vr.UserMachModel = new System.Collections.ArrayList();
            Vr.UserPort = new System.Collections.ArrayList();
            Vr.UserBaud = new System.Collections.ArrayList();
            Vr.UserPar = new System.Collections.ArrayList();
            Vr.UserStop = new System.Collections.ArrayList();
            Vr.UserData = new System.Collections.ArrayList();
            Vr.UserFlow = new System.Collections.ArrayList();
            Vr.UserFolder = new System.Collections.ArrayList();
            Vr.UserSaveFolder = new System.Collections.ArrayList();
            Vr.UserCharDelay = new System.Collections.ArrayList();
            Vr.UserLineDelay = new System.Collections.ArrayList();
            Vr.UserCncType = new System.Collections.ArrayList();
            Vr.UserFirst = new System.Collections.ArrayList();
            Vr.UserLeadIn = new System.Collections.ArrayList();
            Vr.UserLeadOut = new System.Collections.ArrayList();
            Vr.User_UseNs = new System.Collections.ArrayList();
            Vr.User_UseZeroes = new System.Collections.ArrayList();
            Vr.User_EOL = new System.Collections.ArrayList();
            Vr.UserLineEnd = new System.Collections.ArrayList();
            Vr.UserScan = new System.Collections.ArrayList();
            Vr.UserProbe = new System.Collections.ArrayList();
            Vr.UserExtn = new System.Collections.ArrayList();
            Vr.UserSwitch = new System.Collections.ArrayList();
            Vr.UserAutoPort = new System.Collections.ArrayList();
            Vr.MachJulian = new System.Collections.ArrayList();
            Vr.UseExcel = new System.Collections.ArrayList();
            Vr.CncIndex = 0;
            Vr.ReaderCnt = 0;
            Vr.CncCount = 0;
        }

        /// <summary>
        /// Uses the same pattern as LoadMazatrolCnc for the ISO table, adding the serial framing,
        /// delay, lead-in, lead-out and formatting columns. Each column is kept as a string in its
        /// own list at the row's index.
        /// </summary>
        public static bool Load_ISO_CncVr()
        {
            ClearIsoArrays();
            MakeConnection();
            try
            {              
                SqlCmd = SqlConn.CreateCommand();
                SqlCmd.CommandText = "SELECT * FROM ISO";
                SQLiteDataReader rdr = SqlCmd.ExecuteReader();
                while (rdr.Read())
                {
                    Vr.CNC_ID.Add(rdr.GetValue(rdr.GetOrdinal("AA_CNC_ID")).ToString());
                    Vr.UserName.Add(rdr.GetValue(rdr.GetOrdinal("Nm")).ToString());
                    Vr.UserDesc.Add(rdr.GetValue(rdr.GetOrdinal("Dc")).ToString());
                    Vr.UserMachModel.Add(rdr.GetValue(rdr.GetOrdinal("Md")).ToString());
                    Vr.UserPort.Add(rdr.GetValue(rdr.GetOrdinal("Cp")).ToString());
                    Vr.UserBaud.Add(rdr.GetValue(rdr.GetOrdinal("Br")).ToString());
                    Vr.UserData.Add(rdr.GetValue(rdr.GetOrdinal("Db")).ToString());
                    Vr.UserPar.Add(rdr.GetValue(rdr.GetOrdinal("Pr")).ToString());
                    Vr.UserStop.Add(rdr.GetValue(rdr.GetOrdinal("Sb")).ToString());
                    Vr.UserFolder.Add(rdr.GetValue(rdr.GetOrdinal("Bf")).ToString());
                    Vr.UserSaveFolder.Add(rdr.GetValue(rdr.GetOrdinal("SaveFolder")).ToString());
                    Vr.UserLineDelay.Add(rdr.GetValue(rdr.GetOrdinal("Ld")).ToString());
                    Vr.UserCharDelay.Add(rdr.GetValue(rdr.GetOrdinal("Cd")).ToString());
                    Vr.UserCncType.Add(rdr.GetValue(rdr.GetOrdinal("Tp")).ToString());
                    Vr.UserFlow.Add(rdr.GetValue(rdr.GetOrdinal("Fw")).ToString());
                    Vr.UserFirst.Add(rdr.GetValue(rdr.GetOrdinal("Fp")).ToString());
                    Vr.UserLeadIn.Add(rdr.GetValue(rdr.GetOrdinal("Li")).ToString());
                    Vr.UserLeadOut.Add(rdr.GetValue(rdr.GetOrdinal("Lo")).ToString());
                    Vr.User_UseNs.Add(rdr.GetValue(rdr.GetOrdinal("No")).ToString());
                    Vr.User_UseZeroes.Add(rdr.GetValue(rdr.GetOrdinal("Zo")).ToString());
                    Vr.User_EOL.Add(rdr.GetValue(rdr.GetOrdinal("El")).ToString());
                    Vr.UserLineEnd.Add(rdr.GetValue(rdr.GetOrdinal("Le")).ToString());
                    Vr.UserScan.Add(rdr.GetValue(rdr.GetOrdinal("Scan")).ToString());
                    Vr.UserProbe.Add(rdr.GetValue(rdr.GetOrdinal("Probe")).ToString());
                    Vr.UserExtn.Add(rdr.GetValue(rdr.GetOrdinal("Extn")).ToString());
                    Vr.UserSwitch.Add(rdr.GetValue(rdr.GetOrdinal("Switch")).ToString());
                    Vr.UserAutoPort.Add(rdr.GetValue(rdr.GetOrdinal("AutoPort")).ToString());
                    Vr.MachJulian.Add(rdr.GetValue(rdr.GetOrdinal("ParaJulian")).ToString());
                    Vr.UseExcel.Add(rdr.GetValue(rdr.GetOrdinal("Excel")).ToString());
                    // These flags are set inside the loop, so an empty ISO table leaves Lan, Usb
                    // and IsoMode as they were before the load.
                    Vr.Lan = Vr.Usb = false;
                    Vr.IsoMode = true;
                    Vr.ReaderCnt++;
                    Vr.CncCount++;
                }
                rdr.Close();
                SqlConn.Close();
                return true;
            }
            catch
            {
                SqlConn.Close();
                return false;
            }
        }

        /// <summary>
        /// Converts the ISO row at Index into the current-machine fields. It reads lists such as
        /// UserData and UserPar that the Mazatrol load does not fill, so Load_ISO_CncVr must run
        /// first. As in ActuateMazatrol, the flags are set before the try and stay set on failure,
        /// and any index or conversion error returns false.
        /// </summary>
        public static bool Actuate_ISO_Cnc(int Index)
        {
            Vr.MazakMode = false;
            Vr.TncMode = false;
            Vr.IsoMode = true;
            Vr.Lan = Vr.Usb = false;
            try
            {
                Vr.PortBaud = ReturnOne(Vr.UserBaud[Index].ToString());
                Vr.PortData = ReturnOne(Vr.UserData[Index].ToString());
                Vr.PortParity = ReturnOne(Vr.UserPar[Index].ToString());
                Vr.PortStop = ReturnOne(Vr.UserStop[Index].ToString());
                // Flow and model take two leading characters, while baud, data, parity and stop
                // take one; a stored flow of "12" gives PortFlow 12.
                Vr.PortFlow = ReturnTwo(Vr.UserFlow[Index].ToString());
                Vr.MachModel = ReturnTwo(Vr.UserMachModel[Index].ToString());
                Vr.MachName = Vr.UserName[Index].ToString();
                Vr.SaveFolder = Vr.UserSaveFolder[Index].ToString();
                Vr.PortName = Vr.UserPort[Index].ToString();		
		        Vr.BaseFolder = Vr.UserFolder[Index].ToString();
                Vr.LeadIn = Vr.UserLeadIn[Index].ToString();
                Vr.LeadOut = Vr.UserLeadOut[Index].ToString();
                // These columns must hold whole numbers within Int16 range, -32768 to 32767; text
                // or a larger value throws and the method returns false.
                Vr.FirstPerc = System.Convert.ToInt16(Vr.UserFirst[Index].ToString());
	            Vr.Extn = Vr.UserExtn[Index].ToString();
    		    Vr.UserN = System.Convert.ToInt16(Vr.User_UseNs[Index].ToString());
                Vr.Scan = System.Convert.ToInt16(Vr.UserScan[Index].ToString());
                Vr.Probe = System.Convert.ToInt16(Vr.UserProbe[Index].ToString());
                Vr.UserZeroes = System.Convert.ToInt16(Vr.User_UseZeroes[Index].ToString());
                Vr.CharDelay = System.Convert.ToInt16(Vr.UserCharDelay[Index].ToString());  
                Vr.LineDelay = System.Convert.ToInt16(Vr.UserLineDelay[Index].ToString());               
                Vr.LastParam = System.Convert.ToDouble(Vr.MachJulian[Index].ToString());
                Vr.MachPort = System.Convert.ToByte(Vr.UserAutoPort[Index].ToString());
                Vr.SwitchNo = Vr.UserSwitch[Index].ToString();
                Vr.Excel = Vr.UseExcel[Index].ToString();
                // The stored value is a flag, not the character itself: 0 becomes 10 and any other
                // number, for example 1, becomes 13, so after this block EOL holds the character
                // code.
                Vr.EOL = System.Convert.ToInt16(Vr.User_EOL[Index].ToString());
                if (Vr.EOL == 0)
                {
                    Vr.EOL = 0x0a;  //LineFeed
                }
                else
                {
                    Vr.EOL = 0x0d;  //CR
                }                               
                // Whatever NonTfer holds, IsoMode ends true, because it was already set at the top
                // of the method.
                if (!Vr.NonTfer)
                {
                    Vr.IsoMode = true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

    }    
}
