/*
 * Parses text messages that arrive over the network. It stores meter readings in the SQLite file
 * history.ldb, or it updates the settings XML. dataReceived first checks that the three-digit
 * prefix equals the message length plus 4. It then dispatches on the four-character code at offset
 * 3: MH01 rows go to table history1, MS06 rows go to history2, and IPRQ rewrites the "equiment"
 * entry of sett_program.xml. The static lastStoredKey is shared by every instance and skips an
 * MS06 message whose timestamp repeats the last one stored. Each database write opens its own
 * connection and wraps its insert between BeginTran and CommitTran.
 */
using System;
using System.Linq;

//---XML函式--------------------------
using System.Xml;

//---網路連線通訊函式-----------------
using System.Net.Sockets;
//---公用函式--------------------------
using System.Data;
using Form_DatePicker;
//執行緒------

using System.Data.SQLite;




namespace Energe_Demand_PC_Software
{
    class Class_Xml_rxmsg
    {
        private XmlDocument oXmlDoc_file = null;
        private XmlNodeList oXmlList = null;
        private XmlNodeList oXmlList_tmpr = null;

        private string url_realxml = System.Environment.CurrentDirectory + @"\report_real.xml";
        /// <summary>
        /// The path is built from the process's current directory when the object is created, not
        /// from the executable's folder.
        /// </summary>
        private string url_settxml = System.Environment.CurrentDirectory + @"\sett_program.xml";

        /// <summary>
        /// Holds the 12-character timestamp of the last MS06 row that was inserted. It is static,
        /// so every instance shares it, and it is lost when the process ends.
        /// </summary>
        static string lastStoredKey = "";

        /***
         * 說明：檢查來源電錶代號、電錶編碼。若屬本系統即時力則存檔
         * 輸入：（網路）接收到的字串
         * 輸出：-----
         * ****/
        public byte dataReceived(ref bool wizardconnt, string str,ref bool nonedone)//str代表傳入信為文字列格式(網路)
        {
            bool isRepeat = false;//重複資料時為true
            //---------------------------------------------------------------S
            if (str.Length >= 7 && str.Substring(0, 3) == (str.Count() + 4).ToString("000"))//000：電文一定有三個字元
            {
                // The prefix check passed: the message has at least 7 characters and starts with
                // its own length plus 4 as three digits. For example, a 96-character message must
                // start with "100". A message of 996 or more characters needs a 4-digit value and
                // never matches.
                wizardconnt = true;
                //----------------------------------------------------------E
                if (str.Substring(3, 4) == "MH01")
                {
                    // A payload starting with NONE or TIMEOUT means no reading. Nothing is stored,
                    // and the method falls through to return 0.
                    if (str.Substring(7).StartsWith("NONE", StringComparison.Ordinal) || str.Substring(7).StartsWith("TIMEOUT", StringComparison.Ordinal))
                    {
                        nonedone = false;//没有数据
                    }
                    else
                    {
                        //-------------儲存功率用電（機房）檔案--------------------------
                        if (str.Length < 77)
                        {
                            // MH01 needs 77 characters, because ten 6-character channels start at
                            // offset 17 and the last one ends at 71+6.
                            return (0);
                        }
                        // Offsets 7 to 16 hold yyyyMMddHH, so "2024031509" becomes "2024-03-15
                        // 09:00" for parsing.
                        string dtetime = str.Substring(7, 4) + "-" + str.Substring(11, 2) + "-" + str.Substring(13, 2) + " " + str.Substring(15, 2) + ":00";
                        DateTime dtetime1;
                        // TryParse uses the current culture. A timestamp that does not parse drops
                        // the message with 0 returned.
                        if (!DateTime.TryParse(dtetime, out dtetime1))
                        {
                            return (0);
                        }

                        // The raw 10-character key is stored; the Excel export formats it through
                        // its 10-character dt_date branch.
                        string dt_date = str.Substring(7, 10);
                        string year = dtetime1.Year.ToString();
                        string month = dtetime1.Month.ToString();
                        // Integer division of (DayOfYear+1) by 7: 1 January gives 0, 6 January
                        // gives 1, and 31 December of a non-leap year gives 366/7 = 52.
                        string week = ((dtetime1.DayOfYear + 1) / 7).ToString();
                        string day = dtetime1.Day.ToString();

                        // Channels are fixed 6-character fields stored as raw text: ch1 at 17,
                        // each next one 6 further on, ch10 at 71.
                        string ch1 = str.Substring(17, 6);
                        string ch2 = str.Substring(23, 6);
                        string ch3 = str.Substring(29, 6);
                        string ch4 = str.Substring(35, 6);

                        string ch5 = str.Substring(41, 6);
                        string ch6 = str.Substring(47, 6);
                        string ch7 = str.Substring(53, 6);
                        string ch8 = str.Substring(59, 6);
                        //----------------
                        string ch9 = str.Substring(65, 6);
                        string ch10 = str.Substring(71, 6);

                        //-------------------------------------寫入資料VER1
                        using (var cnn = new SQLiteConnection("Data Source=history.ldb"))
                        {
                            cnn.Open();
                            // An explicit BEGIN is issued on this connection, so the insert stays
                            // open until CommitTran issues COMMIT.
                            BeginTran(cnn);
                            try
                            {
                                using (var cmd = cnn.CreateCommand())
                                {
                                    // INSERT OR REPLACE swaps out an existing row only when one of
                                    // the table's constraints reports a conflict; otherwise it
                                    // adds a row.
                                    cmd.CommandText = "INSERT OR REPLACE INTO history1 (dt_date, int_year, int_month, int_week, int_day, ch1, ch2, ch3, ch4, ch5, ch6, ch7, ch8, ch9, ch10 ) VALUES (@dt_date, @int_year, @int_month, @int_week, @int_day, @ch1, @ch2, @ch3, @ch4, @ch5, @ch6, @ch7, @ch8, @ch9, @ch10)";
                                    cmd.Parameters.AddWithValue("@dt_date", dt_date);
                                    cmd.Parameters.AddWithValue("@int_year", year);
                                    cmd.Parameters.AddWithValue("@int_month", month);
                                    cmd.Parameters.AddWithValue("@int_week", week);
                                    cmd.Parameters.AddWithValue("@int_day", day);
                                    cmd.Parameters.AddWithValue("@ch1", ch1);
                                    cmd.Parameters.AddWithValue("@ch2", ch2);
                                    cmd.Parameters.AddWithValue("@ch3", ch3);
                                    cmd.Parameters.AddWithValue("@ch4", ch4);
                                    cmd.Parameters.AddWithValue("@ch5", ch5);
                                    cmd.Parameters.AddWithValue("@ch6", ch6);
                                    cmd.Parameters.AddWithValue("@ch7", ch7);
                                    cmd.Parameters.AddWithValue("@ch8", ch8);
                                    cmd.Parameters.AddWithValue("@ch9", ch9);
                                    cmd.Parameters.AddWithValue("@ch10", ch10);
                                    
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            finally
                            {
                                // The commit runs in finally. If the insert throws, the commit and
                                // close still run, and the exception then leaves dataReceived.
                                CommitTran(cnn);
                                cnn.Close();
                            }
                        }
                        return (6);
                    }//--------------else 
                }//--------------------------------END if(str.MH01)
                //------以下為讀取功率再執行資料--------------------------------------------
                else if (str.Substring(3, 4) == "MS06")//------電力檔案（判斷電錶代號）
                {
                    // MS06 needs 82 characters: tmpr at 7 to 9, yyyyMMddHHmm at 10 to 21, and ten
                    // channels from 22 with the last ending at 76+6.
                    if (str.Length < 82)
                    {
                        return (0);
                    }
                    // The duplicate check compares the raw timestamp before any parsing, so a
                    // repeated message is skipped without touching the database.
                    if (str.Substring(10, 12) == lastStoredKey)////當重複時就不儲存
                    {
                        isRepeat = true;
                    }

                    if (isRepeat == false)
                    {
                        //-------------儲存功率用電（機房）檔案--------------------------
                        string dtetime = str.Substring(10, 4) + "-" + str.Substring(14, 2) + "-" + str.Substring(16, 2) + " " + str.Substring(18, 2) + ":" + str.Substring(20, 2);
                        DateTime dtetime1;
                        if (!DateTime.TryParse(dtetime, out dtetime1))
                        {
                            return (0);
                        }

                        string dt_date1 = str.Substring(10, 12);
                        string year1 = dtetime1.Year.ToString();
                        string month1 = dtetime1.Month.ToString();
                        string week1 = ((dtetime1.DayOfYear + 1) / 7).ToString();
                        string day1 = dtetime1.Day.ToString();
                        string hour1 = dtetime1.Hour.ToString();

                        // Same 6-character channel layout as MH01, shifted 5 further on. The three
                        // characters at offset 7 are stored as tmpr.
                        string ch1 = str.Substring(22, 6);
                        string ch2 = str.Substring(28, 6);
                        string ch3 = str.Substring(34, 6);
                        string ch4 = str.Substring(40, 6);

                        string ch5 = str.Substring(46, 6);
                        string ch6 = str.Substring(52, 6);
                        string ch7 = str.Substring(58, 6);
                        string ch8 = str.Substring(64, 6);
                        string ch9 = str.Substring(70, 6);
                        string ch10 = str.Substring(76, 6);
                        //-------------
                        string tmpr3 = str.Substring(7, 3);

                        //-------------------------------------寫入資料VER1
                        using (var cnn = new SQLiteConnection("Data Source=history.ldb"))
                        {
                            cnn.Open();
                            BeginTran(cnn);
                            try
                            {
                                using (var cmd = cnn.CreateCommand())
                                {
                                    cmd.CommandText = "INSERT OR REPLACE INTO history2 (tmpr, dt_date, int_year, int_month, int_week, int_day, int_hour, ch1, ch2, ch3, ch4, ch5, ch6, ch7, ch8, ch9, ch10 ) VALUES (@tmpr, @dt_date, @int_year, @int_month, @int_week, @int_day, @int_hour, @ch1, @ch2, @ch3, @ch4, @ch5, @ch6, @ch7, @ch8, @ch9, @ch10)";
                                    // tmpr is stored as three raw characters; the Excel export
                                    // turns "253" into "25.3".
                                    cmd.Parameters.AddWithValue("@tmpr", tmpr3);
                                    cmd.Parameters.AddWithValue("@dt_date", dt_date1);
                                    cmd.Parameters.AddWithValue("@int_year", year1);
                                    cmd.Parameters.AddWithValue("@int_month", month1);
                                    cmd.Parameters.AddWithValue("@int_week", week1);
                                    cmd.Parameters.AddWithValue("@int_day", day1);
                                    cmd.Parameters.AddWithValue("@int_hour", hour1);
                                    cmd.Parameters.AddWithValue("@ch1", ch1);
                                    cmd.Parameters.AddWithValue("@ch2", ch2);
                                    cmd.Parameters.AddWithValue("@ch3", ch3);
                                    cmd.Parameters.AddWithValue("@ch4", ch4);
                                    cmd.Parameters.AddWithValue("@ch5", ch5);
                                    cmd.Parameters.AddWithValue("@ch6", ch6);
                                    cmd.Parameters.AddWithValue("@ch7", ch7);
                                    cmd.Parameters.AddWithValue("@ch8", ch8);
                                    cmd.Parameters.AddWithValue("@ch9", ch9);
                                    cmd.Parameters.AddWithValue("@ch10", ch10);

                                    cmd.ExecuteNonQuery();
                                }
                                
                                // The key is recorded only after ExecuteNonQuery returns. A failed
                                // insert therefore does not block a later message with the same
                                // timestamp.
                                lastStoredKey = str.Substring(10, 12);
                                
                                //--最終讀取
                                CommitTran(cnn);
                                cnn.Close();
                            }
                            catch
                            {
                                // Any failure is swallowed after the transaction is committed and
                                // the connection is closed, and the method still returns 0.
                                CommitTran(cnn);
                                cnn.Close();
                            }
                        }//------最終讀取
                        //-----------------------寫入資料End V1
                    }

                    // MS06 returns 0 whether the row was stored, repeated or failed, so a caller
                    // cannot tell these apart by the result.
                    return (0);
                }//---------------END: MS06

                //-----------------------------------------------
                else if (str.Substring(3, 4) == "IPRQ" && str.Length >= 64)
                {
                    // IPRQ needs at least 64 characters, because its payload is the 57 characters
                    // from offset 7.
                    DataSet Ds = new DataSet();
                    Ds.ReadXml(url_settxml);

                    int row_num = 0;

                    // row_num counts alongside the foreach, so every row whose _key is "equiment"
                    // gets the new _value by index.
                    foreach (DataRow dr in Ds.Tables[0].AsEnumerable())
                    {
                        if (dr.Field<string>("_key") == "equiment")
                        {
                            Ds.Tables[0].Rows[row_num]["_value"] = str.Substring(7, 57);
                        }
                        row_num++;
                    }

                    Ds.AcceptChanges();
                    // WriteXml writes the whole DataSet back, replacing the settings file.
                    Ds.WriteXml(url_settxml);
                }//--------------if(IPRQ)
            }
            // Unknown codes, a failed prefix check and IPRQ all end here with 0.
            return (0);
        }

        /// <summary>
        /// Sends a raw BEGIN; it must be paired with CommitTran on the same open connection.
        /// </summary>
        private void BeginTran(SQLiteConnection conn)
        {
            SQLiteCommand cmd = new SQLiteCommand("Begin", conn);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Sends a raw COMMIT, which ends whatever BeginTran opened on this connection.
        /// </summary>
        private void CommitTran(SQLiteConnection conn)
        {
            SQLiteCommand cmd = new SQLiteCommand("Commit", conn);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
    }
}
