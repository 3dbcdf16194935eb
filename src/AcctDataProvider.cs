using System;
using System.Data.SqlClient;
using System.Collections;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Every member is static, so the whole process shares one provider, one SQL builder, one
    /// result cache and one connection map.
    /// </summary>
    class AcctDataProvider
    {
        /// <summary>
        /// Set by SetAcctSysProvider. It is compared literally with the simulated-data name "模拟数据",
        /// and a substring search on it decides whether set codes are resolved per year.
        /// </summary>
        public static string AcctSysProvider = "";
        /// <summary>
        /// Holds the authorized set codes. Lookups search for ",code,", so a code is only found if
        /// commas surround it, as in ",001,002,". An empty string turns the check off.
        /// </summary>
        public static string SelectedAcctSets = "";
        /// <summary>
        /// Connection string template with the placeholder :DBName. The SetDBConnection overloads
        /// that take a server name build it, and AddDBConnection fills in a database name.
        /// </summary>
        public static string DBConnectionBase = "";
        /// <summary>
        /// Connection to the catalog database that lists account sets. It is empty until a
        /// SetDBConnection overload runs, and GetAcctSets throws or returns empty while it is.
        /// </summary>
        public static string DBConnectionMain = "";

        /// <summary>
        /// Maps an upper-cased formula key to its result string. Entries are added but never
        /// overwritten until ClearCache empties the table.
        /// </summary>
        private static Hashtable vFormulaResult = new Hashtable();
        /// <summary>
        /// Maps a set code, or a "set-year" key for the per-year providers, to a full connection
        /// string. An empty value marks a set whose database could not be resolved.
        /// </summary>
        private static Hashtable vAcctConnectionList = new Hashtable();
        /// <summary>
        /// Chosen by SetAcctSysProvider and null until that call, so every method that reads
        /// BuilderName or builds SQL needs it to have run.
        /// </summary>
        private static AcctSQLBuilder SQLBuilder;

        /// <summary>
        /// Clears only cached formula results. The connection map stays; ClearDBConnectionList
        /// empties that separately.
        /// </summary>
        public static void ClearCache()
        {
            vFormulaResult.Clear();
        }

        /// <summary>
        /// Trims and upper-cases the key the same way Save2Cache does, so lookups match stored
        /// entries. On a miss Value is left unchanged, and callers rely on their own initial value
        /// in that case.
        /// </summary>
        private static bool CheckCache(string FormulaKey, ref string Value)
        {
            if (FormulaKey == string.Empty)
                return false;

            FormulaKey = FormulaKey.Trim().ToUpper();
            if (vFormulaResult.ContainsKey(FormulaKey))
            {
                Value = vFormulaResult[FormulaKey].ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// NOT_LOGIN_IN results are not stored, so they are computed again next time. The first
        /// value stored for a key wins and later values are ignored, and any exception from the
        /// table is swallowed.
        /// </summary>
        private static void Save2Cache(string FormulaKey, string Value)
        {
            if (FormulaKey == string.Empty)
                return;

            if (Value != GlobalData.NOT_LOGIN_IN)
            {
                try
                {
                    FormulaKey = FormulaKey.Trim().ToUpper();
                    if (!vFormulaResult.ContainsKey(FormulaKey))
                        vFormulaResult.Add(FormulaKey, Value);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Two names map to the same KDK3 builder, and two map to the UFU8 builder with different
        /// arguments. Any other name, including the simulated-data name, falls back to
        /// AcctSQLBuilderDemo.
        /// </summary>
        public static void SetAcctSysProvider(string ProviderName)
        {
            AcctSysProvider = ProviderName;

            if (ProviderName == "金蝶K3")
                SQLBuilder = new AcctSQLBuilderKDK3();
            else if (ProviderName == "金蝶KIS专业版")
                SQLBuilder = new AcctSQLBuilderKDK3();
            else if (ProviderName == "用友U8")
                SQLBuilder = new AcctSQLBuilderUFU8("UFU8");
            else if (ProviderName == "用友通")
                SQLBuilder = new AcctSQLBuilderUFU8("UFT3");
            else
                SQLBuilder = new AcctSQLBuilderDemo();
        }

        public static void ClearDBConnectionList()
        {
            vAcctConnectionList.Clear();
        }

        /// <summary>
        /// Fills the :DBName placeholder in DBConnectionBase. For example, DBName "X" turns
        /// "Initial Catalog=:DBName" into "Initial Catalog=X".
        /// </summary>
        public static void AddDBConnection(string AcctSetCode, string DBName)
        {
            string strDBName;
            if (DBName == "")
                strDBName = "";    // 连接用友U8账套失败，使用空连接串，以免再次尝试
            else
                strDBName = DBConnectionBase.Replace(":DBName", DBName);

            // Hashtable.Add throws if the code is already in the map. The two-argument
            // SetAcctDBConnection checks ContainsKey before calling this.
            vAcctConnectionList.Add(AcctSetCode, strDBName);
        }

        /// <summary>
        /// Points SQLServerLib.gbConnectionString at the account set and returns true when it is
        /// usable. Authorization against SelectedAcctSets is checked before any lookup. If the
        /// entry is missing or empty, this throws, except for the simulated-data provider, which
        /// gets false and an empty connection string.
        /// </summary>
        public static bool SetAcctDBConnection(string AcctSetCode)
        {
            if (AcctSysProvider.IndexOf("用友") >= 0)
            {
                // For the per-year providers, a code such as "001-2006" splits into set "001" and
                // year "2006". The pair goes to the two-argument overload, and any further dash
                // segments are dropped.
                string[] SetCode = AcctSetCode.Split(new char[] { '-' });
                if (SetCode.Length >= 2)
                {
                    if (SelectedAcctSets != "" && SelectedAcctSets.IndexOf(@"," + SetCode[0] + @",") == -1)
                        throw new Exception("账套未获授权: " + AcctSetCode);

                    return SetAcctDBConnection(SetCode[0], SetCode[1]);
                }
            }

            // Codes with no dash, and every other provider, fall through to a direct lookup of the
            // whole code in the map.
            if (SelectedAcctSets != "" && SelectedAcctSets.IndexOf(@"," + AcctSetCode + @",") == -1)
                throw new Exception("账套未获授权: " + AcctSetCode);
            
            try
            {
                // The Hashtable indexer returns null for a missing key, and calling ToString on it
                // throws. That exception lands in the catch below, so an unknown set is handled
                // like an empty one.
                SQLServerLib.gbConnectionString = vAcctConnectionList[AcctSetCode].ToString();

                if (SQLServerLib.gbConnectionString == "")
                {
                    if (AcctSysProvider != "模拟数据")
                        throw new Exception("无法连接到账套 " + AcctSetCode);
                    else
                        return false;
                }
                else
                    return true;
            }
            catch
            {
                // Clears the shared connection string so later queries do not silently run against
                // the previous set's database.
                SQLServerLib.gbConnectionString = "";

                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + AcctSetCode);
                else
                    return false;
            }
        }

        /// <summary>
        /// For the per-year providers, finds the database for a set and year by querying the
        /// catalog once, then caches it under "set-year". Other providers ignore Year and use the
        /// one-argument overload.
        /// </summary>
        public static bool SetAcctDBConnection(string AcctSetCode, string Year)
        {
            if (AcctSysProvider.IndexOf("用友") < 0)
                return SetAcctDBConnection(AcctSetCode);

            // Only the part before the first dash counts as the set code. For example, AcctSetCode
            // "001-2005" with Year "2006" gives UFKey "001-2006".
            string[] SetCode = AcctSetCode.Split(new char[] { '-' });

            if (SelectedAcctSets != "" && SelectedAcctSets.IndexOf(@"," + SetCode[0] + @",") == -1)
                throw new Exception("账套未获授权: " + SetCode[0]);

            string UFKey = SetCode[0] + "-" + Year;
            try
            {
                // The catalog is queried only once per key. A lookup that returns an empty name
                // stores "", so later calls for that key go straight to the failure path without
                // reconnecting.
                if (!vAcctConnectionList.ContainsKey(UFKey))
                {
                    // This temporary connection to the catalog is opened here and closed in the
                    // finally block, even if the query or AddDBConnection throws.
                    SqlConnection conn = SQLServerLib.GetDBConnection(DBConnectionMain);
                    try
                    {
                        conn.Open();
                        string sqlstr = SQLBuilder.GetAcctSetDBName(SetCode[0], Year);
                        string strRslt = SQLServerLib.GetSingleValueFromDB(conn, sqlstr);
                        AddDBConnection(UFKey, strRslt);
                    }
                    finally
                    {
                        conn.Close();
                    }
                }

                SQLServerLib.gbConnectionString = vAcctConnectionList[UFKey].ToString();

                if (SQLServerLib.gbConnectionString == "")
                {
                    if (AcctSysProvider != "模拟数据")
                        throw new Exception("无法连接到账套 " + UFKey);
                    else
                        return false;
                }
                else
                    return true;
            }
            catch
            {
                // Same reset as in the one-argument overload, so a failed switch never leaves the
                // previous set active.
                SQLServerLib.gbConnectionString = "";

                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + UFKey);
                else
                    return false;
            }
        }

        /// <summary>
        /// Uses the given string as both the active query connection and the catalog connection.
        /// DBConnectionBase is not touched, so per-set connections keep the template from the last
        /// server-name overload.
        /// </summary>
        public static void SetDBConnection(string ConnectionString)
        {
            SQLServerLib.gbConnectionString = ConnectionString;
            DBConnectionMain = ConnectionString;
        }

        public static void SetDBConnection(string ServerName, string DBName)
        {
            // Keeps the template with its placeholder in DBConnectionBase for AddDBConnection, and
            // fills it in right away for the catalog connection.
            DBConnectionBase = @"Data Source=" + ServerName + @";Initial Catalog=:DBName;Persist Security Info=True; Integrated Security=True";
            SetDBConnection(DBConnectionBase.Replace(":DBName", DBName));
        }

        public static void SetDBConnection(string ServerName, string DBName, string UserID, string Password)
        {
            // Same as the integrated-security overload, except the credentials are written into
            // the template, so every per-set connection derived from it reuses them.
            DBConnectionBase = @"Data Source=" + ServerName + @";Initial Catalog=:DBName;Persist Security Info=True; User ID=" + UserID + @";Password=" + Password;
            SetDBConnection(DBConnectionBase.Replace(":DBName", DBName));
        }

        /// <summary>
        /// Reads the set list from the catalog connection, not the per-set one. Each row's first
        /// five columns are joined by '^' and followed by '|', so a non-empty result ends in '|'.
        /// No rows gives "".
        /// </summary>
        public static string GetAcctSets()
        {
            string strRslt, strRow;

            // The demo builder supplies the list itself, without any database.
            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctSets();

            strRslt = "";
            // With no catalog connection this throws, except for the simulated-data provider,
            // which gets an empty list.
            if (DBConnectionMain == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套目录数据库 ");
                else
                    return strRslt;
            }

            SqlConnection conn = SQLServerLib.GetDBConnection(DBConnectionMain);

            // The reader is created on conn and closed in the finally block below.
            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAcctSets(), conn);
            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]) + "^" +
                        SQLServerLib.Field2Str(reader[2]) + "^" +
                        SQLServerLib.Field2Str(reader[3]) + "^" +
                        SQLServerLib.Field2Str(reader[4]) ;

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 名称1^编码1^账期1^最早制单日期1^最近制单日期1|名称2^编码2^账期2^最早制单日期^最近制单日期2|...|名称n^编码n^账期n^最早制单日期n^最近制单日期n|
        }

        /// <summary>
        /// Opens its own catalog connection for one scalar query and closes it even if the query
        /// throws.
        /// </summary>
        public static string GetAcctSetName(string AcctSetCode)
        {
            string strRslt;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctSetName(AcctSetCode);

            strRslt = "";

            SqlConnection conn = SQLServerLib.GetDBConnection(DBConnectionMain);
            try
            {
                conn.Open();

                string sqlstr = SQLBuilder.GetAcctSetName(AcctSetCode);

                strRslt = SQLServerLib.GetSingleValueFromDB(conn, sqlstr);
            }
            finally
            {
                conn.Close();
            }

            return strRslt;
        }

        /// <summary>
        /// Returns each first-column value followed by '|'. Unlike its neighbours it has no DEMO
        /// shortcut, so it always queries DBConnectionMain through the builder.
        /// </summary>
        public static string GetAcctSetYear(string AcctSetCode)
        {
            string strRslt;

            strRslt = "";

            SqlConnection conn = SQLServerLib.GetDBConnection(DBConnectionMain);
            try
            {
                SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAcctSetYear(AcctSetCode), conn);

                try
                {
                    while (reader.Read())
                    {
                        strRslt = strRslt + SQLServerLib.Field2Str(reader[0]) + "|";
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                conn.Close();
            }

            return strRslt;
        }

        /// <summary>
        /// Takes no set code, so it relies on gbConnectionString already pointing at an account
        /// set. The demo builder gets a fixed row of three blank fields.
        /// </summary>
        public static string GetSubClass()
        {
            string strRslt, strRow;

            if (SQLBuilder.BuilderName == "DEMO")
                return " ^ ^ ";

            strRslt = "";
            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套数据库 ");
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetSubClass());

            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]) + "^" +
                        SQLServerLib.Field2Str(reader[2]);

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 辅助类别1^编码1^名称1|辅助类别2^编码2^名称2|...|辅助类别n^编码n^名称n|
        }


        /// <summary>
        /// AcctSetCode is only passed to the builder and used in the error text. The connection is
        /// not switched here, so the caller must already have selected the set. The demo builder
        /// gets an empty list.
        /// </summary>
        public static string GetAcctUseSub(string SubClass, string AcctSetCode)
        {
            string strRslt, strRow;

            if (SQLBuilder.BuilderName == "DEMO")
                return "";

            strRslt = "";
            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + AcctSetCode);
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAcctUseSub(SubClass, AcctSetCode));
            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]);

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 辅助类别编码1^名称1|辅助类别编码2^名称2|...
        }

        /// <summary>
        /// Like GetSubClass but filtered by account. It returns three '^'-joined fields per row and
        /// runs on the connection that is already selected.
        /// </summary>
        public static string GetAcctSubClass(string Acct, string AcctSetCode)
        {
            string strRslt, strRow;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctSubClass(Acct, AcctSetCode);

            strRslt = "";
            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + AcctSetCode);
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAcctSubClass(Acct, AcctSetCode));

            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]) + "^" +
                        SQLServerLib.Field2Str(reader[2]);

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 辅助类别1^编码1^名称1|辅助类别2^编码2^名称2|...|辅助类别n^编码n^名称n|
        }

        /// <summary>
        /// Calls the two-argument overload with Level fixed at 9.
        /// </summary>
        public static string GetAcctSub(string ItemClassID)
        {
            return GetAcctSub(ItemClassID, 9);
        }

        /// <summary>
        /// Returns two '^'-joined fields per row, from the builder's query for the given item class
        /// and level, on the connection that is already selected.
        /// </summary>
        public static string GetAcctSub(string ItemClassID, int Level)
        {
            string strRslt, strRow;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctSub(ItemClassID, Level);

            strRslt = "";
            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套数据库 ");
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAcctSub(ItemClassID, Level));
            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]);

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 辅助类别编码1^名称1|辅助类别编码2^名称2|...
        }

        /// <summary>
        /// The two-field rows come from the currently selected connection.
        /// </summary>
        public static string GetCurrency()
        {
            string strRslt, strRow;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetCurrency();

            strRslt = "";
            // Builders whose BuilderName contains "UF" get a leading entry with an empty code and
            // a blank name, "^ |", before the database rows. When there is no connection and the
            // provider is the simulated one, that entry is all that is returned.
            if (SQLBuilder.BuilderName.IndexOf("UF") >= 0)
                strRslt = "^ |";

            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套数据库 ");
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetCurrency());
            try
            {
                while (reader.Read())
                {
                    strRow = SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]);

                    strRslt = strRslt + strRow + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 币别编码1^名称1|币别编码2^名称2|...
        }

        /// <summary>
        /// Switches the connection to the account set first, and returns an empty name if the
        /// switch reports false. A database value of "*" is reported as the base-currency label.
        /// </summary>
        public static string GetCurrencyName(string CurrencyCode, string AcctSetCode)
        {
            string strRslt;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetCurrencyName(CurrencyCode, AcctSetCode);

            strRslt = "";
            if (!SetAcctDBConnection(AcctSetCode))
                return "";

            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + AcctSetCode);
                else
                    return strRslt;
            }

            strRslt = SQLServerLib.GetSingleValueFromDB(SQLBuilder.GetCurrencyName(CurrencyCode, AcctSetCode));

            if (strRslt == "*")
                strRslt = "本位币";

            return strRslt;
        }

        /// <summary>
        /// Each row becomes "code^name". Column 2 picks a prefix: 1 gives '#', 2 '*', 3 '&amp;', 4
        /// '$', and any other value no prefix. A column 3 value other than "0" adds four spaces and
        /// '&gt;' before the '|'. For example, row ("1001","Cash","2","1") gives "*1001^Cash
        /// &gt;|".
        /// </summary>
        public static string GetAccounts(string AcctSetCode)
        {
            string strRslt, strIdentifier;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAccounts(AcctSetCode);

            strRslt = "";
            if (SQLServerLib.gbConnectionString == "")
            {
                if (AcctSysProvider != "模拟数据")
                    throw new Exception("无法连接到账套 " + AcctSetCode);
                else
                    return strRslt;
            }

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(SQLBuilder.GetAccounts(AcctSetCode));

            try
            {
                strIdentifier = "";

                while (reader.Read())
                {
                    strIdentifier = SQLServerLib.Field2Str(reader[2]);

                    if (strIdentifier == "1")
                        strRslt = strRslt + "#";
                    else if (strIdentifier == "2")
                        strRslt = strRslt + "*";
                    else if (strIdentifier == "3")
                        strRslt = strRslt + "&";
                    else if (strIdentifier == "4")
                        strRslt = strRslt + "$";

                    strRslt = strRslt + SQLServerLib.Field2Str(reader[0]) + "^" +
                        SQLServerLib.Field2Str(reader[1]);

                    if (SQLServerLib.Field2Str(reader[3]) != "0")
                        strRslt = strRslt + "    >|";
                    else
                        strRslt = strRslt + "|";
                }
            }
            finally
            {
                reader.Close();
            }

            return strRslt;	// 科目代码1^名称1|科目代码2^名称2|...
        }

        public static string GetAcctFullName(string Acct, string AcctSetCode)
        {
            return GetAcctName(Acct, AcctSetCode, true);
        }

        public static string GetAcctName(string Acct, string AcctSetCode)
        {
            return GetAcctName(Acct, AcctSetCode, false);
        }

        /// <summary>
        /// Only 1 asks for the full name; every other integer gives the short name.
        /// </summary>
        public static string GetAcctName(string Acct, string AcctSetCode, int NeedFullName)
        {
            if (NeedFullName == 1)
                return GetAcctName(Acct, AcctSetCode, true);
            else
                return GetAcctName(Acct, AcctSetCode, false);
        }

        /// <summary>
        /// Switches to the set's database, then returns the single value from the builder's name
        /// query. The demo builder answers directly without a connection.
        /// </summary>
        private static string GetAcctName(string Acct, string AcctSetCode, bool NeedFullName)
        {
            string strSql;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctName(Acct, AcctSetCode, NeedFullName);

            if (!SetAcctDBConnection(AcctSetCode))
                return "";

            if (SQLServerLib.gbConnectionString == "" && AcctSysProvider != "模拟数据")
                throw new Exception("无法连接到账套 " + AcctSetCode);

            strSql = SQLBuilder.GetAcctName(Acct, AcctSetCode, NeedFullName);

            return SQLServerLib.GetSingleValueFromDB(strSql);
        }

        /// <summary>
        /// Follows the same switch-then-scalar pattern as GetAcctName. Which attribute is read is
        /// left to the builder's handling of InfoName.
        /// </summary>
        public static string GetAcctInfo(string Acct, string InfoName, string AcctSetCode)
        {
            string strSql;

            if (SQLBuilder.BuilderName == "DEMO")
                return SQLBuilder.GetAcctInfo(Acct, InfoName, AcctSetCode);

            if (!SetAcctDBConnection(AcctSetCode))
                return "";

            if (SQLServerLib.gbConnectionString == "" && AcctSysProvider != "模拟数据")
                throw new Exception("无法连接到账套 " + AcctSetCode);

            strSql = SQLBuilder.GetAcctInfo(Acct, InfoName, AcctSetCode);

            return SQLServerLib.GetSingleValueFromDB(strSql);
        }

        /// <summary>
        /// Values up to 1000 are taken as a month offset from today, so "0" is the current month
        /// and "-1" the previous one, written as yyyyMM. Larger values are taken as a yyyyMM period
        /// and returned unchanged. Running it again on its own output changes nothing, which lets
        /// GetFormulaKey re-normalize periods that were already normalized. Non-numeric input makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private static string FormatPeriod(string Period)
        {
            int nMonths;

            nMonths = Convert.ToInt32(Period);

            if (nMonths <= 1000)
            {
                DateTime dtRslt = System.DateTime.Now;
                dtRslt = dtRslt.AddMonths(nMonths);
                Period = dtRslt.ToString("yyyyMM");
            }

            return Period;
        }

        /// <summary>
        /// Normalizes first so relative offsets split correctly too. For example, "200601" gives
        /// Year "2006" and Month "01". A result shorter than six characters makes Substring throw.
        /// </summary>
        private static void ParsePeriod(ref string Period, ref string Year, ref string Month)
        {
            // 格式: 200601    

            Period = FormatPeriod(Period);

            Year = Period.Substring(0, 4);
            Month = Period.Substring(4, 2);
        }

        private static string GetFieldName(string DataItem)
        {
            return SQLBuilder.GetFieldName(DataItem);
        }

        /// <summary>
        /// Matches case-sensitively; the "0"-suffixed codes are the original-currency variants. An
        /// unknown code throws rather than returning an empty label.
        /// </summary>
        public static string GetDataName(string DataItem)
        {
            string strRslt;

            strRslt = "";

            switch (DataItem)
            {
                case "QC":
                    strRslt = "期初余额";
                    break;
                case "QCJ":
                    strRslt = "期初借方余额";
                    break;
                case "QCD":
                    strRslt = "期初贷方余额";
                    break;
                case "JF":
                    strRslt = "借方发生额";
                    break;
                case "DF":
                    strRslt = "贷方发生额";
                    break;
                case "NC":
                    strRslt = "年初余额";
                    break;
                case "QM":
                    strRslt = "期末余额";
                    break;
                case "QMJ":
                    strRslt = "期末借方余额";
                    break;
                case "QMD":
                    strRslt = "期末贷方余额";
                    break;
                case "JL":
                    strRslt = "借方累计发生额";
                    break;
                case "DL":
                    strRslt = "贷方累计发生额";
                    break;
                case "SY":
                    strRslt = "损益本期发生额";
                    break;
                case "SYL":
                    strRslt = "损益累计发生额";
                    break;
                case "QC0":
                    strRslt = "期初余额（原币）";
                    break;
                case "QCJ0":
                    strRslt = "期初借方余额（原币）";
                    break;
                case "QCD0":
                    strRslt = "期初贷方余额（原币）";
                    break;
                case "JF0":
                    strRslt = "借方发生额（原币）";
                    break;
                case "DF0":
                    strRslt = "贷方发生额（原币）";
                    break;
                case "NC0":
                    strRslt = "年初余额（原币）";
                    break;
                case "QM0":
                    strRslt = "期末余额（原币）";
                    break;
                case "QMJ0":
                    strRslt = "期末借方余额（原币）";
                    break;
                case "QMD0":
                    strRslt = "期末贷方余额（原币）";
                    break;
                case "JL0":
                    strRslt = "借方累计发生额（原币）";
                    break;
                case "DL0":
                    strRslt = "贷方累计发生额（原币）";
                    break;
                case "SY0":
                    strRslt = "损益本期发生额（原币）";
                    break;
                case "SYL0":
                    strRslt = "损益累计发生额（原币）";
                    break;
                default:
                    throw new Exception("错误的数据项");
            }

            return strRslt;
        }

        /// <summary>
        /// Answers one formula. Inputs are trimmed and the period is normalized before the key is
        /// built, so "-1" and its yyyyMM form share one cache entry. An empty period returns ""
        /// without touching the cache.
        /// </summary>
        public static string GetAcctData(string Acct, string DataItem, string Period, string AcctSetCode, string CurrencyCode)
        {
            string strFormulaKey, strRslt;

            Acct = Acct.Trim();
            DataItem = DataItem.Trim();
            Period = Period.Trim();
            AcctSetCode = AcctSetCode.Trim();
            CurrencyCode = CurrencyCode.Trim();

            if (Period == "")
                return "";

            Period = FormatPeriod(Period);

            strRslt = "";
            strFormulaKey = GetFormulaKey(Acct, DataItem, Period, AcctSetCode, CurrencyCode);

            strFormulaKey = strFormulaKey.ToUpper();
            if (!CheckCache(strFormulaKey, ref strRslt))
            {
                // The simulated-data provider gets a value seeded with the period times the
                // incremented counter. It is returned directly and never cached.
                if (AcctSysProvider == "模拟数据")
                {
                    vSingleCalc++;
                    return GetRandomData(Convert.ToInt32(Period) * vSingleCalc);
                }

                // 单条公式计算
                // 10秒内连续计算的单条公式超过100条时, 提前计算整个工作簿的公式

                bool bPrepared = false;

                // Tracks the rate of cache misses. A miss within 10 seconds of the previous one
                // increments vSingleCalc, and a slower one resets it to 0. Past 100 quick misses,
                // and at most once per 60 seconds, the whole workbook is prefetched. For example,
                // misses one second apart trigger PrepareWorkbook on the 101st, provided the last
                // prefetch was over a minute ago.
                if (AcctDataProvider.AllowPrepareWorkbook)
                {
                    if (vLastSingleCalcTime.AddSeconds(10) > System.DateTime.Now)
                    {
                        vSingleCalc++;
                        if (vSingleCalc > 100 && vLastPrepareTime.AddSeconds(60) < System.DateTime.Now)
                        {
                            vLastPrepareTime = System.DateTime.Now;
                            AcctDataProvider.PrepareWorkbook();
                            bPrepared = true;
                        }
                    }
                    else
                        vSingleCalc = 0;

                    // Updated on every miss, so the 10-second window is measured between
                    // consecutive misses, not from the start of a burst.
                    vLastSingleCalcTime = System.DateTime.Now;
                }

                bool bExec = true;

                if (bPrepared)
                {
                    // After a prefetch, the single query below runs only if the prefetch did not
                    // cache this key.
                    bExec = !CheckCache(strFormulaKey, ref strRslt);
                }

                if (bExec)
                {
                    try
                    {
                        // Reuses the batch path with one account and one item. The answer comes
                        // back through the cache, and if neither a row nor a NO_DATA_FOUND marker
                        // was stored, strRslt stays "".
                        PrepareBatchData(new string[] { Acct }, new string[] { DataItem }, Period, AcctSetCode, CurrencyCode);

                        CheckCache(strFormulaKey, ref strRslt);
                    }
                    catch
                    {
                        // Any failure, including authorization and connection exceptions, becomes
                        // ERROR_RESULT, and that value is not cached.
                        strRslt = GlobalData.ERROR_RESULT;
                    }
                }
            }

            return strRslt;
        }

        private static string GetRandomData(int Seed)
        {
            return RalratixUtil.GetRandomDouble(Seed).ToString();
        }

        private static string Field2Str(object Fd)
        {
            return SQLServerLib.Field2Str(Fd);
        }

        /// <summary>
        /// For example, ("1001","QM","200601","001","USD") gives "1001|QM|200601|001|USD".
        /// CheckCache and Save2Cache then upper-case it.
        /// </summary>
        private static string GetFormulaKey(string Acct, string DataItem, string Period, string AcctSetCode, string CurrencyCode)
        {
            Period = FormatPeriod(Period);

            return Acct + "|" + DataItem + "|" +
                Period + "|" + AcctSetCode + "|" + CurrencyCode;
        }

        /// <summary>
        /// Sub-ledger form: account, class and code are joined by '-' in the first segment. For
        /// example, ("1001","01","A","QM",…) gives "1001-01-A|QM|…".
        /// </summary>
        private static string GetFormulaKey(string Acct, string SubClassCode, string SubCode, string DataItem, string Period, string AcctSetCode, string CurrencyCode)
        {
            Period = FormatPeriod(Period);

            return Acct + "-" + SubClassCode + "-" + SubCode + "|" + DataItem + "|" +
                Period + "|" + AcctSetCode + "|" + CurrencyCode;
        }

        /// <summary>
        /// Does nothing when LicenseStatus is negative. Otherwise it walks every worksheet's used
        /// range and keeps formulas whose parsed, upper-cased text contains ACCTDATA. It sends them
        /// to PrepareBatch in '|'-joined groups of at most BATCH_MAX. An error skips only the cell
        /// or sheet where it happened.
        /// </summary>
        public static void PrepareWorkbook()
        {
            if (ValidationHelper.LicenseStatus < 0)
                return;

            string Formulas, strF, strSheet;
            int nCount;

            Formulas = "";
            nCount = 0;

            foreach (Microsoft.Office.Interop.Excel.Worksheet Sheet in GlobalData.gbExcelApp.ActiveWorkbook.Worksheets)
            {
                try
                {
                    strSheet = Sheet.Name;
                    // Formula on a multi-cell range is a two-dimensional array of formula strings.
                    // Any cast or parse error is absorbed by the catch blocks below.
                    foreach (string F in (Array)Sheet.UsedRange.Formula)
                    {
                        try
                        {
                            if (F.Trim() == string.Empty)
                                continue;

                            // Cells whose text has no '=' anywhere are skipped before parsing.
                            if (F.IndexOf("=") < 0)
                                continue;

                            strF = FormulaBuilder.ParseFormula(F.Trim());
                            strF = strF.ToUpper();

                            if (strF != string.Empty)
                            {
                                if (strF.IndexOf("ACCTDATA") < 0)
                                    continue;

                                if (Formulas == "")
                                    Formulas = Formulas + strF;
                                else
                                    Formulas = Formulas + "|" + strF;
                                nCount++;

                                // Flushes a full group right away, so no batch string holds more
                                // than BATCH_MAX formulas.
                                if (nCount >= GlobalData.BATCH_MAX)
                                {
                                    string _Formulas = Formulas;
                                    nCount = 0;
                                    Formulas = "";
                                    PrepareBatch(_Formulas);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }

            // Sends whatever is left after the last full group. Errors here are swallowed like the
            // ones above.
            if (nCount >= 0 && Formulas.Trim() != "")
            {
                try
                {
                    PrepareBatch(Formulas);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Groups decoded ACCTDATA formulas by "period|set|currency", so each group turns into one
        /// PrepareBatchData call. Within a group, account codes and data items are each
        /// de-duplicated into comma lists. Because the query covers every account with every item,
        /// a group can fetch more combinations than the sheet asked for.
        /// </summary>
        private static void PrepareBatch(string Formulas)
        {
            Formulas = Formulas.Trim();
            if (Formulas == "")
                return;

            Hashtable BatchData = new Hashtable();

            string strKey = "";
            string Item, Period, AccountSetCode, AccountCode, DataItem, CurrencyCode;

            string[] FormulaList = Formulas.Split(new char[] { '|' });
            foreach (string Formula in FormulaList)
            {
                if (Formula.Trim() == "") continue;

                try
                {
                    // A formula that fails to decode is skipped by the catch below, and the rest
                    // of the batch continues.
                    FormulaBuilder.DecodeFunctionAcctData(Formula, out Item, out AccountCode, out DataItem, out Period, out AccountSetCode, out CurrencyCode);

                    FormulaBuilder.GetFormulaParam(Formula);

                    strKey = Period + "|" + AccountSetCode + "|" + CurrencyCode;

                    if (BatchData.ContainsKey(strKey))
                        BatchData[strKey] = BatchData[strKey] + "\n" + AccountCode + "|" + DataItem;
                    else
                        BatchData.Add(strKey, AccountCode + "|" + DataItem);
                }
                catch
                {
                }
            }

            foreach (DictionaryEntry Data in BatchData)
            {
                try
                {
                    strKey = (string)Data.Key;

                    string[] ConditionList = strKey.Split(new char[] { '|' });

                    // Removes double quotes left over from the formula's string arguments.
                    Period = ConditionList[0].Replace("\"", "").Trim();
                    AccountSetCode = ConditionList[1].Replace("\"", "").Trim();
                    CurrencyCode = ConditionList[2].Replace("\"", "").Trim();

                    string Accounts = "";
                    string DataItemText = "";

                    string[] AccountItemList = ((string)Data.Value).Split(new char[] { '\n' });
                    foreach (string AccountItem in AccountItemList)
                    {
                        if (AccountItem.Trim() == "") continue;

                        string[] AccountItemPair = AccountItem.Split(new char[] { '|' });

                        AccountCode = AccountItemPair[0].Replace("\"", "").Trim();

                        if (Accounts == "")
                            Accounts = AccountCode;
                        else if ((Accounts + ",").IndexOf(AccountCode + ",") < 0)
                            Accounts = Accounts + "," + AccountCode;

                        DataItem = AccountItemPair[1].Replace("\"", "").Trim();

                        if (DataItemText == "")
                            DataItemText = DataItem;
                        else if ((DataItemText + ",").IndexOf(DataItem + ",") < 0)
                            DataItemText = DataItemText + "," + DataItem;
                    }

                    string[] Codes = Accounts.Split(new char[] { ',' });

                    string[] DataItemList = DataItemText.Split(new char[] { ',' });

                    PrepareBatchData(Codes, DataItemList, Period, AccountSetCode, CurrencyCode);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The builder splits DataItems into three comma lists. The first is fetched with query
        /// type 0 and the second with type 1. Items in the third are fetched one at a time: those
        /// starting with NC use type 2, those starting with JFW or DFW use type 3, and anything
        /// else throws.
        /// </summary>
        public static void PrepareBatchData(string[] Accts, string[] DataItems, string Period, string AcctSetCode, string CurrencyCode)
        {
            string strDataAmount, strDataBalance, strDataCashFlow;
            string[] DataItemsEx;

            SQLBuilder.ParseDataItem(DataItems, out strDataAmount, out strDataBalance, out strDataCashFlow);

            if (strDataAmount.Trim() != "")
            {
                DataItemsEx = strDataAmount.Split(new char[] { ',' });
                GetBatchData(Accts, DataItemsEx, Period, AcctSetCode, CurrencyCode, 0);
            }

            if (strDataBalance.Trim() != "")
            {
                DataItemsEx = strDataBalance.Split(new char[] { ',' });
                GetBatchData(Accts, DataItemsEx, Period, AcctSetCode, CurrencyCode, 1);
            }

            if (strDataCashFlow.Trim() != "")
            {
                DataItemsEx = strDataCashFlow.Split(new char[] { ',' });

                foreach (string strData in DataItemsEx)
                {
                    if (strData.IndexOf("NC") == 0)  // 年初
                        GetBatchData(Accts, new string[] { strData }, Period, AcctSetCode, CurrencyCode, 2);
                    else if (strData.IndexOf("JFW") == 0 || // 借方未过账
                        strData.IndexOf("DFW") == 0) // 贷方未过账
                        GetBatchData(Accts, new string[] { strData }, Period, AcctSetCode, CurrencyCode, 3);
                    else
                        throw new Exception("错误的数据项:" + strData);
                }
            }
        }

        /// <summary>
        /// Splits accounts into plain codes and sub-ledger codes. Plain codes become one quoted,
        /// comma-joined list queried once. Dashed codes have the form account-class-code,
        /// optionally followed by a '#' condition, and run one query per group. SpecialType picks
        /// the builder method: 1 special, 2 year-start, 3 unposted, anything else the normal query.
        /// </summary>
        private static void GetBatchData(string[] Accts, string[] DataItems, string Period, string AcctSetCode, string CurrencyCode, int SpecialType)
        {
            string strAcctEx, strAcct, strAcctCodeEx, strAcctCode, strClass;
            string[] Codes;
            string strSQLFields, Years, Months, strSQL;

            Hashtable BatchData = new Hashtable();

            strAcctEx = "";
            strAcct = "";
            strClass = "";
            strAcctCode = "";
            foreach (string Acct in Accts)
            {
                if (Acct.Trim() == "")
                    continue;

                // IndexOf > 0 means a code that starts with a dash is treated as a plain code.
                if (Acct.IndexOf("-") > 0)
                {
                    int nPos;

                    nPos = Acct.IndexOf("#");
                    string Acct1 = Acct;
                    string AcctCond2 = "";
                    if (nPos > 0)
                    {
                        Acct1 = Acct.Substring(0, nPos);
                        AcctCond2 = Acct.Substring(nPos);
                    }

                    Codes = Acct1.Split(new char[] { '-' });
                    strAcct = Codes[0];

                    if (nPos > 0)
                    {
                        // For '#' forms the class slot is the literal "#", and the code text keeps
                        // class, code and condition unquoted. For example, "1001-01-A#x" gives
                        // account "1001" and code text "01-A#x".
                        strClass = "#";
                        strAcctCode = Codes[1] + "-" + Codes[2] + AcctCond2;
                    }
                    else
                    {
                        // Otherwise only the third segment is kept, quoted, with any single quotes
                        // doubled. For example, "1001-01-A" gives class "01" and code "'A'".
                        strClass = Codes[1];
                        strAcctCode = "'" + Codes[2].Replace("'", "''") + AcctCond2 + "'";
                    }

                    // '#' keys include the full code text, so each conditional formula is queried
                    // on its own. Other keys collect codes into a comma list, for example key
                    // "1001-01" holding "'A','B'".
                    string strKey = strAcct + "-" + strClass + (nPos > 0 ? "-" + strAcctCode : "");
                    if (BatchData.ContainsKey(strKey))
                    {
                        string strTmp = (string)BatchData[strKey];
                        if (strTmp != "")
                            strAcctCode = strTmp + "," + strAcctCode;

                        BatchData[strKey] = strAcctCode;
                    }
                    else
                        BatchData.Add(strKey, strAcctCode);
                }
                else
                {
                    if (strAcctEx == "")
                        strAcctEx = "'" + Acct.Replace("'", "''") + "'";
                    else
                        strAcctEx = strAcctEx + ",'" + Acct.Replace("'", "''") + "' ";
                }
            }

            // Each field gets the data item code as its column alias. CacheDataFromDB reads the
            // columns back by that name, so the alias must stay equal to the item code.
            strSQLFields = "";
            foreach (string strDataItem in DataItems)
            {
                string strFieldName = GetFieldName(strDataItem);

                if (strClass != "" && strFieldName.IndexOf("SUM") == -1)
                {
                    if (strSQLFields == "")
                        strSQLFields = @"SUM(" + strFieldName + @") AS " + strDataItem;
                    else
                        strSQLFields = strSQLFields + @", SUM(" + strFieldName + @") AS " + strDataItem;
                }
                else
                {
                    if (strSQLFields == "")
                        strSQLFields = strFieldName + @" AS " + strDataItem;
                    else
                        strSQLFields = strSQLFields + @"," + strFieldName + @" AS " + strDataItem;
                }
            }

            Years = "";
            Months = "";
            // ParsePeriod also normalizes Period, and that normalized value is what the cache keys
            // below use.
            ParsePeriod(ref Period, ref Years, ref Months);

            if (BatchData.Count > 0)
            {
                foreach (string strKey in BatchData.Keys)
                {
                    string[] Codes1 = strKey.Split(new char[] { '-' });
                    strAcct = Codes1[0];
                    strClass = Codes1[1];
                    strAcctCodeEx = (string)BatchData[strKey];

                    if (SpecialType == 1)
                        strSQL = SQLBuilder.BuildSpecialSQLStr(strAcct, strClass, strAcctCodeEx, strSQLFields, Years, Months, CurrencyCode);
                    else if (SpecialType == 2)
                        strSQL = SQLBuilder.BuildYearStartSQLStr(strAcct, strClass, strAcctCodeEx, strSQLFields, Years, CurrencyCode);
                    else if (SpecialType == 3)
                        strSQL = SQLBuilder.BuildUnpostSQLStr(strAcct, strClass, strAcctCodeEx, strSQLFields, Years, Months, CurrencyCode);
                    else 
                        strSQL = SQLBuilder.BuildSQLStr(strAcct, strClass, strAcctCodeEx, strSQLFields, Years, Months, CurrencyCode);

                    // Passes the normalized Period, so the stored keys match the ones GetAcctData
                    // builds.
                    CacheDataFromDB(strSQL, strAcct, strClass, strAcctCodeEx, DataItems, Period, AcctSetCode, CurrencyCode);
                }
            }

            if (strAcctEx != "")
            {
                if (SpecialType == 1)
                    strSQL = SQLBuilder.BuildSpecialSQLStr(strAcctEx, strSQLFields, Years, Months, CurrencyCode);
                else if (SpecialType == 2)
                    strSQL = SQLBuilder.BuildYearStartSQLStr(strAcctEx, strSQLFields, Years, CurrencyCode);
                else if (SpecialType == 3)
                    strSQL = SQLBuilder.BuildUnpostSQLStr(strAcctEx, strSQLFields, Years, Months, CurrencyCode);
                else
                    strSQL = SQLBuilder.BuildSQLStr(strAcctEx, strSQLFields, Years, Months, CurrencyCode);

                CacheDataFromDB(strSQL, strAcctEx, DataItems, Period, AcctSetCode, CurrencyCode);
            }
        }

        /// <summary>
        /// Switches to the set's database for the period's year (its first four characters), then
        /// stores each returned data column under its formula key. Column 0 is the returned sub
        /// code, and each code seen is removed from the requested list. Whatever remains is cached
        /// as NO_DATA_FOUND, and because Save2Cache keeps the first value, a marker never replaces
        /// a real value.
        /// </summary>
        private static void CacheDataFromDB(string sSQL, string Account, string SubClass,
            string SubCodeExp, string[] DataItems, string Period, string AcctSetCode, string CurrencyCode)
        {
            if (!SetAcctDBConnection(AcctSetCode, Period.Substring(0, 4)))
                return;

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(sSQL);
            try
            {
                while (reader.Read())
                {
                    string strCode;
                    string SubCode;

                    SubCode = Field2Str(reader[0]);
                    // '#' rows are keyed by the whole unquoted code text, to match the key
                    // GetAcctData builds for that formula. For example, account "1001" with
                    // "01-A#x" gives "1001-01-A#x".
                    if (SubClass == "#")
                        strCode = Account + "-" + SubCodeExp;
                    else
                        strCode = Account + "-" + SubClass + "-" + SubCode;

                    // For example, the list "'A','B'" with row A becomes ",'B'". The split below
                    // then gives an empty piece, which is skipped, and 'B'.
                    SubCodeExp = SubCodeExp.Replace("'" + SubCode + "'", "");

                    foreach (string DataItem in DataItems)
                    {
                        string strFormulaKey = GetFormulaKey(strCode, DataItem, Period, AcctSetCode, CurrencyCode);
                        // Reads the column by the alias GetBatchData gave it, which is the data
                        // item code.
                        string strData = Field2Str(reader[DataItem]);
                        Save2Cache(strFormulaKey, strData);
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            string[] SubCodes;
            string strSubCode;
            SubCodes = SubCodeExp.Split(new char[] { ',' });
            foreach (string sCode in SubCodes)
            {
                strSubCode = sCode.Replace("'", "").Trim();
                if (strSubCode == "")
                    continue;

                string strCode;
                if (SubClass == "#")
                    strCode = Account + "-" + SubCodeExp;
                else
                    strCode = Account + "-" + SubClass + "-" + strSubCode;

                foreach (string DataItem in DataItems)
                {
                    string strFormulaKey = GetFormulaKey(strCode, DataItem, Period, AcctSetCode, CurrencyCode);
                    string strData = GlobalData.NO_DATA_FOUND;
                    Save2Cache(strFormulaKey, strData);
                }
            }
        }

        /// <summary>
        /// Same as the sub-ledger variant, but for plain account codes. Column 0 is the account
        /// code, and it becomes the first part of each key.
        /// </summary>
        private static void CacheDataFromDB(string sSQL, string AcctExp,
            string[] DataItems, string Period, string AcctSetCode, string CurrencyCode)
        {
            if (!SetAcctDBConnection(AcctSetCode, Period.Substring(0, 4)))
                return;

            SqlDataReader reader = SQLServerLib.GetSQLDataReader(sSQL);
            try
            {
                while (reader.Read())
                {
                    string Code;

                    Code = Field2Str(reader[0]);

                    // Removes this code from the quoted request list. Codes still left after the
                    // loop are cached as NO_DATA_FOUND below.
                    AcctExp = AcctExp.Replace("'" + Code + "'", "");

                    foreach (string DataItem in DataItems)
                    {
                        string strFormulaKey = GetFormulaKey(Code, DataItem, Period, AcctSetCode, CurrencyCode);
                        string strData = Field2Str(reader[DataItem]);
                        Save2Cache(strFormulaKey, strData);
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            string[] Codes;
            string strCode;
            Codes = AcctExp.Split(new char[] { ',' });

            foreach (string Code1 in Codes)
            {
                strCode = Code1.Replace("'", "").Trim();
                if (strCode == "")
                    continue;

                foreach (string DataItem in DataItems)
                {
                    string strFormulaKey = GetFormulaKey(strCode, DataItem, Period, AcctSetCode, CurrencyCode);
                    string strData = GlobalData.NO_DATA_FOUND;
                    Save2Cache(strFormulaKey, strData);
                }
            }
        }

        // 为实现兼容不同版本, 增加一个是否允许使用这一特性的开关变量 
        public static bool AllowPrepareWorkbook = true;

        /// <summary>
        /// Shared between the quick-miss counter in GetAcctData and the seed for simulated values,
        /// so each use changes the other.
        /// </summary>
        private static int vSingleCalc = 0;
        /// <summary>
        /// Set when the type is first loaded. A miss within 10 seconds of that already counts as
        /// quick.
        /// </summary>
        private static System.DateTime vLastSingleCalcTime = System.DateTime.Now;
        /// <summary>
        /// Also set at type load, so a workbook prefetch cannot run during the first minute.
        /// </summary>
        private static System.DateTime vLastPrepareTime = System.DateTime.Now;

    }
}
