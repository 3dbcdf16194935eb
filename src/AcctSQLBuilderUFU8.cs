/*
 * Produces SQL text for an accounting database. It covers account sets, the chart of accounts
 * (Code), the sub-ledger classes P, C, S, D and item classes, and balances and postings in
 * GL_AccSum, GL_AccAss and GL_AccVouch. Most members only return strings for a caller to run.
 * GetAcctSubName, used by GetAcctName, is the one member that runs a query itself, through
 * SQLServerLib.GetSingleValueFromDB. The version name given to the constructor sets IsU8, and IsU8
 * chooses between two schema layouts. In the IsU8 layout, account databases come from
 * UA_AccountDatabase and many queries gain an iYear filter. The year is read from the account-set
 * code (e.g. "001-Y" gives "Y"). In the other layout, database names are composed as 'UFDATA_' +
 * code + '_' + year and no year filters are added.
 */
using System;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Overrides every query the base builder declares, using the version switch held in IsU8.
    /// </summary>
    class AcctSQLBuilderUFU8:AcctSQLBuilder
    {
        /// <summary>
        /// Returns the version name exactly as it was passed to the constructor, so its value is
        /// not limited to "UFU8".
        /// </summary>
        public override string BuilderName
        {
            get { return this.vUFVerName; }
        }
        private string vUFVerName = "";
        /// <summary>
        /// Its initializer is always overwritten by the constructor, so after construction it
        /// reflects only the version name.
        /// </summary>
        private bool IsU8 = true;

        public AcctSQLBuilderUFU8(string VerName)
        {
            vUFVerName = VerName;
            // The comparison is an exact, case-sensitive string match, so "ufu8" or " UFU8"
            // selects the non-IsU8 layout.
            if( BuilderName == "UFU8")
            {
                this.IsU8 = true;
            }
            else
            {
                this.IsU8 = false;
            }

        }


        //获取账套
        public override string GetAcctSets()
        {
            string sqlStr;
            // The derived table c finds the largest iBeginYear per account. Joining on it leaves
            // one row per account, whose cDatabase is its latest database. For example, rows with
            // begin years Y1 < Y2 keep only Y2.
            if( this.IsU8)
            {
                sqlStr = "SELECT iSysID, a.cAcc_ID, cAcc_Name , cDatabase,  'SQLSERVER'  " +
                         " FROM UA_Account a, UA_AccountDatabase b ,   " +
                         " (SELECT cAcc_ID, Max(iBeginYear) as iBeginYear " + 
                         "    FROM UA_AccountDatabase GROUP BY cAcc_ID) c " +  
                         "  WHERE b.cAcc_ID = a.cAcc_ID AND b.cAcc_ID = c.cAcc_ID AND b.iBeginYear = c.iBeginYear " + 
                         " ORDER BY a.cAcc_ID ";
            }
            else
            {
                // The name is computed in SQL from each account's largest UA_Period.iYear. Account
                // 001 with latest year Y yields 'UFDATA_001_Y'. Convert(varchar(4)) keeps at most
                // four characters of the year.
                string dbNameExp = "'UFDATA_' + a.cAcc_ID + '_' + Convert(varchar(4), b.iYear)";
                sqlStr =
                    " SELECT iSysID, a.cAcc_ID, cAcc_Name, " + dbNameExp +
                    ", 'SQLSERVER' " +
                    "    FROM UA_Account a, " +
                    "    (SELECT cAcc_ID, Max(iYear) as iYear FROM UA_Period GROUP BY cAcc_ID) b " +
                    "    WHERE b.cAcc_ID = a.cAcc_ID " +
                    " ORDER BY a.cAcc_ID";

            }

               
            return sqlStr;
        }

        public override string GetAcctSetName(string AcctSetCode)
        {
            // Returns a one-column query. The account-set code is placed between quotes verbatim.
            return "SELECT cAcc_Name FROM UA_Account WHERE cAcc_ID = '" + AcctSetCode + "'";
        }

        public override string GetAcctSetDBName(string AcctSetCode, string YearStr)
        {
            string sqlStr;
            // Chooses the database whose year span covers YearStr. A NULL iEndYear counts as
            // open-ended, so the current database matches any year at or after its begin year.
            if( IsU8)
            {
                sqlStr =    "SELECT cDatabase FROM UA_AccountDatabase WHERE cAcc_ID = '" + AcctSetCode + "'" +
                          "   AND iBeginYear <= '" + YearStr + "' AND ((iEndYear IS NULL) OR (iEndYear >= '" + YearStr + "')) ";
            }
            else
            {
                // No table is read here. The query just selects the composed name, e.g. code 001
                // and YearStr Y give 'UFDATA_001_Y'.
                sqlStr =    "SELECT 'UFDATA_' + '" + AcctSetCode + "' + '_' + '" + YearStr + "'";

            }

            return sqlStr;
        }

        public override string GetAcctSetYear(string AcctSetCode)
        {
            // The same text is used in both layouts. DISTINCT with ORDER BY gives each year once,
            // ascending.
            return " SELECT distinct iYear FROM UA_Period WHERE cAcc_ID = '" + AcctSetCode + "' ORDER BY iYear ";
        }




        public override string GetSubClass()
        {
            string sqlStr;

            // Four fixed rows precede the item classes from FItem, and class '98' is excluded.
            // Sorting on Descripton puts ' P', ' C', ' S' and ' D' ahead of item class codes that
            // start with a character sorting after a space.
            sqlStr =
                      "SELECT 'P', '个人', ' P' AS Descripton " +
                      "  UNION SELECT 'C', '客户', ' C' AS Descripton " +  
                      "  UNION SELECT 'S', '供应商', ' S' AS Descripton " +  
                      "  UNION SELECT 'D', '部门', ' D' AS Descripton " +  
                      "  UNION SELECT cItem_Class, cItem_Name, cItem_Class  AS Descripton FROM FItem WHERE cItem_Class <> '98' " +
                      " ORDER BY Descripton ";
            return sqlStr;

        }


        public override string GetAcctSubClass(string Acct, string AcctSetCode)
        {
            string sqlStr;
            // Template with :Acct and :PeriodExp placeholders. Each fixed row appears only when
            // the account's flag column equals 1. An item-class row appears only when the
            // account's cAss_Item equals that class.
            var fstr =
                    "SELECT 'P', '个人', 'P' FROM Code WHERE cCode = ':Acct' AND :PeriodExp bPerson = 1 " +
                    "   UNION SELECT 'C', '客户', 'C' FROM Code WHERE cCode = ':Acct' AND :PeriodExp bCus = 1  " +
                    "   UNION SELECT 'S', '供应商', 'S' FROM Code WHERE cCode = ':Acct' AND :PeriodExp bSup = 1  " +
                    "   UNION SELECT 'D', '部门', 'D' FROM Code WHERE cCode = ':Acct' AND :PeriodExp bDept = 1  " +
                    "   UNION SELECT cItem_Class, cItem_Name, cItem_Class AS Descripton FROM Code a, FItem b " +
                    "                 WHERE a.cCode = ':Acct' AND b.cItem_Class <> '98' " +
                    " AND :PeriodExp b.cItem_Class = a.cAss_Item ";
            
            // Stays empty outside IsU8 or when the account-set code carries no year, which removes
            // the placeholder and leaves the search spanning all years.
            string periodStr = "";
            if(IsU8)
            {
                periodStr = this.GetYear(AcctSetCode);
                if( periodStr != "")
                {
                    // The trailing AND is needed because :PeriodExp sits directly before the next
                    // condition in every branch of the template.
                    periodStr = " iYear = '" + periodStr + "' AND ";
                }
            }


            // Example: Acct "1001" and code "001-Y" in IsU8 give "WHERE cCode = '1001' AND  iYear
            // = 'Y' AND  bPerson = 1" in the first branch.
            sqlStr = fstr.Replace(":Acct", Acct).Replace(":PeriodExp", periodStr);
            return sqlStr;
        }


        public override string GetAcctUseSub(string SubCode, string AcctSetCode)
        {

            string fstr;

            string sVal;
            // The four fixed classes test a flag column for 1. Any other code is treated as an
            // item class, matched against the account's cAss_Item.
            switch (SubCode)
            {
                case "P":
                    fstr = "bPerson";
                    sVal = "1";
                    break;
                case "C":
                    fstr = "bCus";
                    sVal = "1";
                    break;
                case "S":
                    fstr = "bSup";
                    sVal = "1";
                    break;
                case "D":
                    fstr = "bDept";
                    sVal = "1";
                    break;
                default:
                    fstr = "cAss_Item";
                    sVal = SubCode;
                    break;
            }

            // Inner set e holds the accounts that use the sub class. Outer d keeps every account
            // whose code is a prefix of one of them, so parent accounts are listed too. For
            // example, if 100101 qualifies, then 1001 and 100101 are both returned, and DISTINCT
            // removes repeats.
            string sqlStr =
                    "SELECT distinct d.cCode, d.cCode_Name FROM Code d,    " +
                    "    (SELECT c.cCode, c.cCode_Name FROM Code c WHERE  :PeriodExpC " + fstr + " = '" + sVal + "') e " +
                    "    WHERE :PeriodExpD e.cCode LIKE d.cCode + '%'   ORDER BY d.cCode";

            string periodStr = "";
            string periodExpD = "";
            if (IsU8)
            {
                periodStr = this.GetYear(AcctSetCode);
                if (periodStr != "")
                {
                    // Needs a separate expression because the inner and outer queries use
                    // different aliases. It must be built before the next line overwrites
                    // periodStr with the alias-c form.
                    periodExpD = "d.iYear = '" + periodStr + "' AND ";
                    periodStr = "c.iYear = '" + periodStr + "' AND ";
                }
            }


            sqlStr = sqlStr.Replace(":PeriodExpC", periodStr).Replace(":PeriodExpD", periodExpD);
            return sqlStr;
        }

        public override string GetAcctSub(string ItemClassID, int Level)
        {
            string sqlstr="";
            // Level is used only for departments, limiting them to grades up to Level. Any other
            // unrecognised code names a table, e.g. "01" reads FItemSS01.
            switch (ItemClassID)
            {
                case "P":
                    sqlstr = "SELECT cPersonCode, cPersonName " +
                           " FROM Person ORDER BY cPersonCode";
                    break;
                case "C":
                    sqlstr = "SELECT cCusCode, cCusName " +
                           " FROM Customer ORDER BY cCusCode";
                   break;
                case "S":
                   sqlstr = "SELECT cVenCode, cVenName " +
                          " FROM Vendor ORDER BY cVenCode";
                  break;
                case "D":
                  sqlstr = "SELECT cDepCode, cDepName " +
                         " FROM Department WHERE iDepGrade <= " + Level.ToString() + " ORDER BY cDepCode";
                 break;
                default:
                    sqlstr = "SELECT cItemCode, cItemName" +
                          " FROM FItemSS" + ItemClassID + " ORDER BY cItemCode";
                    break;

            }

            return sqlstr;
        }

        public override string GetCurrency()
        {
            // The empty second column keeps the code-and-name pair shape used by the other lookup
            // queries.
            return  "SELECT cExch_Name, '' FROM ForeignCurrency ORDER BY cExch_Name";
        }

        public override string GetCurrencyName(string CurrencyCode, string AcctSetCode)
        {
            // No table is read. The currency code itself comes back as its name.
            return "SELECT '" + CurrencyCode + "' ";
        }

        /// <summary>
        /// Extracts the year part of an account-set code. After trimming, an empty code returns "".
        /// Otherwise the second '-'-separated part is taken, e.g. "001-Y" gives "Y". A code without
        /// '-' makes the index fail, and the catch turns that into "". A null code throws at Trim.
        /// </summary>
        private string GetYear(string AcctSetCode)
        {
            AcctSetCode = AcctSetCode.Trim();
            if (AcctSetCode == "")
            {
                return "";
            }
            string[] arrAcctInfo = AcctSetCode.Split('-');
            string year = "";
            try{
                year = arrAcctInfo[1];
            }catch(Exception){}

            return year;
        }

        public override string GetAccounts(string AcctSetCode)
        {
            // Detailed is 1 when the account uses at least one auxiliary class flag.
            string sqlstr = 
                @"SELECT cCode, cCode_Name, iGrade, 
                          case when (bPerson = 1 or bCus = 1 or bSup = 1 or bDept = 1 or bItem = 1) then 1 else 0 end as Detailed 
                          FROM Code ";
     
            if(this.IsU8)
            {
                string year = GetYear(AcctSetCode);
                if (year != "")
                {
                    // The year is compared as a quoted literal, and the filter is only added in
                    // IsU8 with a non-empty year.
                    sqlstr = sqlstr + " WHERE iYear = '" + year + "'";
                }
            }

            sqlstr = sqlstr + " ORDER BY cCode";
            return sqlstr;
        }

        /// <summary>
        /// Runs a query and returns "&lt;label&gt;-&lt;name&gt;" for one sub-ledger member. For
        /// example, P with code X selects the label literal + '-' + cPersonName from Person where
        /// cPersonCode = 'X'. No year filter is applied.
        /// </summary>
        private string GetAcctSubName(string SubClass, string SubCode)
        {
            string viewName = "";
            string mainName = "";
            string subExp = "";
            string tableOth = "";
            string colName;
            string colCode;

            switch (SubClass)
            {
                case "P":
                    mainName = "个人";
                    tableOth = "Person";
                    colName = "cPersonName";
                    colCode = "cPersonCode";
                    break;
                case "C":
                    mainName = "客户";
                    tableOth = "Customer";
                    colName = "cCusName";
                    colCode = "cCusCode";
                    break;
                case "S":
                    mainName = "供应商";
                    tableOth = "Vendor";
                    colName = "cVenName";
                    colCode = "cVenCode";
                    break;
                case "D":
                    mainName = "部门";
                    tableOth = "Department";
                    colName = "cDepName";
                    colCode = "cDepCode";
                    break;
                default:
                    viewName = "FItem b ";
                    // This value closes and reopens the SQL string literal around it. The SELECT
                    // therefore becomes '' + cItem_Name +'' + '-' + c.cItemName, so the label
                    // comes from FItem for the class filtered by subExp.
                    mainName = "' + cItem_Name +'";
                    subExp = "  b.cItem_Class = '" + SubClass + "' AND ";
                    tableOth = ", FItemSS" + SubClass;
                    colName = "cItemName";
                    colCode = "cItemCode";
                    break;
            }
            return SQLServerLib.GetSingleValueFromDB(
                "SELECT '" + mainName + "' + '-'  + c." + colName + " FROM " + viewName + tableOth + " c WHERE  " +
                subExp + "  c." + colCode + "= '" + SubCode + "'");
        }


        /// <summary>
        /// Acct may be plain ("1001"), carry one sub-ledger ("1001-P-X"), or add extra parts after
        /// '#' ("1001-P-X#C-Y#01-Z"). The first sub-ledger is joined in SQL, and each extra part is
        /// resolved now by GetAcctSubName. That name is appended as literal text, so the extra
        /// lookups run before the returned query does.
        /// </summary>
        public override string GetAcctName(string Acct, string AcctSetCode, bool NeedFullName)
        {
            string sAcct = "";
            string sSubClass = "";
            string sSubCode = "";
            string sAcctSubName = "";
            string viewName;
            string mainName ;
            string subExp;
            string classExp;
            string tableOth ;
            string nameCol;
            string keyCol;


            // A '-' at position 0 is not counted, so such a value is treated as a plain account
            // code.
            if (Acct.IndexOf("-") > 0)
            {
                if (Acct.IndexOf("#") > 0)
                {
                    string[] arrAccts = Acct.Split('#');
                    Acct = arrAccts[0];

                    // Each extra part must be "class-code". A part without '-' makes arrSubInfo[1]
                    // throw, and nothing here catches it.
                    for (var i = 1; i < arrAccts.Length; ++i)
                    {
                        string[] arrSubInfo = arrAccts[i].Split('-');
                        // Builds a text such as "#<label1>-<name1>#<label2>-<name2>", one segment
                        // per extra part.
                        sAcctSubName = sAcctSubName + "#" + GetAcctSubName(arrSubInfo[0], arrSubInfo[1]);
                    }
                }

                // After '#' parts are removed, the first part must have three '-' segments, or
                // arrAcctInfo[2] throws.
                string[] arrAcctInfo = Acct.Split('-');
                sAcct = arrAcctInfo[0];
                sSubClass = arrAcctInfo[1];
                sSubCode = arrAcctInfo[2];
            }
            else
            {
                sAcct = Acct;
            }





            subExp = "";
            string topAcctJoinExp = "";

            string codeName;
            if (NeedFullName)
            {
                // For a full name, derived table e holds the grade-1 accounts and is joined by
                // code prefix. A grade-1 account therefore shows only its own name, and a lower
                // one shows "top-own". For example, 1001 named A with child 100101 named B gives
                // "A-B".
                codeName = "CASE iGrade WHEN 1 THEN a.cCode_Name ELSE e.cCode_Name + '-' +  a.cCode_Name END ";
                // Here subExp holds the join to e rather than a class filter. It is empty when no
                // full name is needed.
                subExp = ", (select cCode, cCode_Name from code where iGrade = 1) e ";
                topAcctJoinExp = " AND a.cCode like e.cCode + '%' ";
            }
            else
            {
                codeName = "a.cCode_Name";
            }



            string sqlstr;
            if (sSubClass == "")
            {
                sqlstr = "SELECT " + codeName + " FROM Code a "
                    + subExp
                    + " WHERE a.cCode = '" + sAcct + "'" + topAcctJoinExp;
            }
            else
            {
                switch (sSubClass)
                {
                    case "P":
                        viewName = "";
                        mainName = "个人";
                        classExp = "";
                        tableOth = ", Person";
                        nameCol = "cPersonName";
                        keyCol = "cPersonCode";
                        break;
                    case "C":
                        viewName = "";
                        mainName = "客户";
                        classExp = "";
                        tableOth = ", Customer";
                        nameCol = "cCusName";
                        keyCol = "cCusCode";
                        break;
                    case "S":
                        viewName = "";
                        mainName = "供应商";
                        classExp = "";
                        tableOth = ", Vendor";
                        nameCol = "cVenName";
                        keyCol = "cVenCode";
                        break;
                    case "D":
                        viewName = "";
                        mainName = "部门";
                        classExp = "";
                        tableOth = ", Department";
                        nameCol = "cDepName";
                        keyCol = "cDepCode";
                        break;
                    default:
                        viewName = ", FItem b ";
                        mainName = "' + cItem_Name +'";
                        classExp = " AND b.cItem_Class = '" + sSubClass + "'";
                        tableOth = ", FItemSS" + sSubClass;
                        nameCol = "cItemName";
                        keyCol = "cItemCode";
                        break;
                }

                // Produces the account name + '-label-' + the sub-ledger name + the pre-resolved
                // extra names. For example, P with code X gives a.cCode_Name + '-<label>-' +
                // c.cPersonName + ''. viewName and tableOth start with commas because they extend
                // the FROM list after Code a.
                sqlstr = "SELECT " + codeName
                         + " + '-" + mainName + "-'  + c." + nameCol + " + '" + sAcctSubName + "' " +
                         "FROM Code a " + subExp
                         + viewName
                         + tableOth + " c WHERE a.cCode = '" + sAcct + "'"
                         + topAcctJoinExp
                         + classExp + " AND c." + keyCol + "= '" + sSubCode + "'";
            }

            // The year is taken inline like GetYear but without trimming. A code without '-'
            // leaves year empty, and GetDataYearExp then adds nothing.
            if (this.IsU8)
            {
                string[] arrAcctInfo = AcctSetCode.Split('-');
                string year = "";
                try
                {
                    year = arrAcctInfo[1];
                }
                catch (Exception) { }

                // Appends an unquoted " and iYear = Y" to the end of whichever WHERE was built
                // above.
                sqlstr = sqlstr + GetDataYearExp(year);
            }
                    
            return sqlstr;
        }


        public override string GetAcctInfo(string Acct, string InfoName, string AcctSetCode)
        {
            string sqlstr;
            string colName;
            // "LEVEL", mapped to iGrade, is the only accepted item name. Any other name throws
            // before SQL is built.
            if (InfoName == "LEVEL")
            {
                colName = "iGrade";
            }
            else{
                throw new Exception("错误的数据项");
            }


            sqlstr = "SELECT " + colName + " FROM Code WHERE cCode = '" + Acct + "'";

            if (this.IsU8)
            {
                string[] arrAcctInfo = AcctSetCode.Split('-');
                string year = "";
                try
                {
                    year = arrAcctInfo[1];
                }
                catch (Exception) { }

                sqlstr = sqlstr + GetDataYearExp(year);
            }

            return sqlstr;
        }


        /// <summary>
        /// Maps a data-item code to a column expression. NC and QC both read the opening balance
        /// MB. The J and D variants of QC and QM return the balance only when the direction column
        /// equals '借' or '贷', and 0 otherwise. W and L codes are SUM aggregates for grouped
        /// queries. Codes ending in 0 map to the same expressions over the _F columns. Unknown
        /// codes throw with the code in the message.
        /// </summary>
        public override string GetFieldName(string DataItem)
        {
            string accField = "";
            switch (DataItem)
            {
                case "NC":
                    accField = "MB";
                    break;
                case "QC":
                    accField = "MB";
                    break;
                case "QCJ":
                   accField = "CASE cBeginD_C WHEN '借' THEN MB ELSE 0 END";
                    break;
                case "QCD":
                   accField = "CASE cBeginD_C WHEN '贷' THEN MB ELSE 0 END";
                   break;
                case "JF":
                   accField = "MD";
                   break;
                case "DF":
                   accField = "MC";
                   break;
                case "JFW":
                   accField = "SUM(MD)";
                   break;
                case "DFW":
                   accField = "SUM(MC)";
                   break;
                case "QM":
                    accField = "ME";
                    break;
                case "QMJ":
                    accField = "CASE cEndD_C WHEN '借' THEN ME ELSE 0 END";
                    break;
                case "QMD":
                    accField = "CASE cEndD_C WHEN '贷' THEN ME ELSE 0 END";
                    break;
                case "JL":
                    accField = "SUM(MD)";
                    break;
                case "DL":
                    accField = "SUM(MC)";
                    break;
                case "NC0":
                    accField = "MB_F";
                    break;
                case "QC0":
                    accField = "MB_F";
                    break;
                case "QCJ0":
                    accField = "CASE cBeginD_C WHEN '借' THEN MB_F ELSE 0 END";
                    break;
                case "QCD0":
                    accField = "CASE cBeginD_C WHEN '贷' THEN MB_F ELSE 0 END";
                    break;
                case "JF0":
                    accField = "MD_F";
                    break;
                case "DF0":
                    accField = "MC_F";
                    break;
                case "JFW0":
                    accField = "SUM(MD_F)";
                    break;
                case "DFW0":
                    accField = "SUM(MC_F)";
                    break;
                case "QM0":
                    accField = "ME_F";
                    break;
                case "QMJ0":
                    accField = "CASE cEndD_C WHEN '借' THEN ME_F ELSE 0 END";
                    break;
                case "QMD0":
                    accField = "CASE cEndD_C WHEN '贷' THEN ME_F ELSE 0 END";
                    break;
                case "JL0":
                    accField = "SUM(MD_F)";
                    break;
                case "DL0":
                    accField = "SUM(MC_F)";
                    break;
                default:
                    throw new Exception("错误的数据项:" + DataItem);
            }
            return accField;
        }

        /// <summary>
        /// Splits data items into three comma-separated lists by prefix, keeping their input order.
        /// Items starting with NC, JFW or DFW go to Extra. Those starting with JL or DL go to
        /// Special. All others go to Regular. For example, ["QC","JF","JL","NC0"] gives Regular
        /// "QC,JF", Special "JL" and Extra "NC0".
        /// </summary>
        public override void ParseDataItem(string[] DataItems, out string RegularDataItem, out string SpecialDataItem, out string ExtraDataItem)
        {
            RegularDataItem = "";
            SpecialDataItem = "";
            ExtraDataItem = "";

            foreach (var dataItem in DataItems)
            {
                // The prefix test also catches the suffix-0 forms, e.g. "NC0" and "JFW0" land in
                // Extra.
                if (dataItem.IndexOf("NC") == 0
                    || dataItem.IndexOf("JFW") == 0 || dataItem.IndexOf("DFW") == 0)
                {
                    if (ExtraDataItem == "")
                    {
                        ExtraDataItem = dataItem;
                    }
                    else
                    {
                        ExtraDataItem = ExtraDataItem + "," + dataItem;
                    }
                }
                else
                {
                    if (dataItem.IndexOf("JL") == 0 || dataItem.IndexOf("DL") == 0
                        || dataItem.IndexOf("JFW") == 0 || dataItem.IndexOf("DFW") == 0)
                    {
                        if (SpecialDataItem == "")
                        {
                            SpecialDataItem = dataItem;
                        }
                        else
                        {
                            SpecialDataItem = SpecialDataItem + "," + dataItem;
                        }
                    }
                    else
                    {
                        if (RegularDataItem == "")
                        {
                            RegularDataItem = dataItem;
                        }
                        else
                        {
                            RegularDataItem = RegularDataItem + "," + dataItem;
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Returns a fragment with a leading " and" so it can follow an existing condition. The
        /// year is compared unquoted. An empty year, or the non-IsU8 layout, adds nothing, so the
        /// query spans all years.
        /// </summary>
        private string GetDataYearExp(string dataYear)
        {
            if (dataYear == "")
            {
                return "";
            }

            if (IsU8)
            {
                return " and iYear = " + dataYear;
            }
            else
            {
                return "";
            }

        }



        /// <summary>
        /// Adds a class filter only for item classes, e.g. "01" gives " and cItem_Class = '01'".
        /// The test checks for a substring of "PCSD#", so P, C, S, D, "#" and the empty string all
        /// add nothing.
        /// </summary>
        private string GetSubClassExp(string SubClass)
        {
            string result = "";
            if ("PCSD#".IndexOf(SubClass) < 0)
            {
                result = " and cItem_Class = '" + SubClass + "'";
            }
            return result;
        }

        /// <summary>
        /// The derived table d pairs each requested department with every leaf department (bDepEnd
        /// = 1) whose code starts with it. Balances kept on leaves can then be summed per requested
        /// department. For example, a request for '01' with leaves 0101 and 0102 gives rows (01,
        /// 0101) and (01, 0102). subCodeExp must be a quoted list such as "'01','02'".
        /// </summary>
        private string GetEndDeptExp(string subCodeExp)
        {
            return 
                " (SELECT a.cDepCode, b.cDepCode AS EndDepCode  " +
                "FROM Department a, " +
                "(select cDepCode from Department where bDepEnd = 1) b " +
                "WHERE a.cDepCode IN (" + subCodeExp + ") " +
                "      and   b.cDepCode LIKE a.cDepCode + '%') d ";
        
        
        }



        /// <summary>
        /// Item codes are matched within their class, e.g. class 01 with code Z gives " AND
        /// cItem_Class = '01' AND cItem_ID = 'Z'". Other classes compare only the id column, e.g. "
        /// AND cPerson_ID = 'X'".
        /// </summary>
        private string GetCrossFieldExp(string SubFieldName, string SubClass, string SubCode)
        {
            string result = "";
            if (SubFieldName == "cItem_ID")
            {
                result = " AND cItem_Class = '" + SubClass + "' AND " + SubFieldName + " = '" + SubCode + "'";
            }
            else
            {
                result = " AND " + SubFieldName + " = '" + SubCode + "'";
            }
            return result;
        }

        /// <summary>
        /// Reads one period of account-level totals. acctExp must already be a comma list of quoted
        /// codes. Without GROUP BY, fieldExp is expected to be plain columns such as those of the
        /// Regular items.
        /// </summary>
        public override string BuildSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result =
                 "SELECT cCode, " + fieldExp + " FROM GL_AccSum " +
                " WHERE  cCode IN (" + acctExp + ") " +
                      GetDataYearExp(dataYear) +
                " and iPeriod = " + dataMonth;
            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }
            return result;
        }

        /// <summary>
        /// A subClass of "D" rolls departments up through GetEndDeptExp using the subCodeExp list.
        /// "#" means subCodeExp is a cross combination such as "P-X#D-Y#01-Z". Each non-D part adds
        /// an equality filter and sets groupFields, so the last one wins. A D part switches to the
        /// department roll-up for that single code. Any other class groups by its id column and
        /// filters it with IN.
        /// </summary>
        public override string BuildSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result;
            string groupFields = "";
            string crossSubExp = "";

            bool IsDept = false;
            string deptCodeExp = "";

            if (subClass == "D")
            {
                IsDept = true;
                deptCodeExp = subCodeExp;
            }
            else
            {
                if (subClass == "#")
                {
                    string[] arrSubExp = subCodeExp.Split('#');
                    foreach (string subClassExp in arrSubExp)
                    {
                        string[] subs = subClassExp.Split('-');
                        if (subs[0] == "D")
                        {
                            IsDept = true;
                            deptCodeExp = "'" + subs[1] + "'";
                        }
                        else
                        {
                            groupFields = GetSubFieldName(subs[0]);
                            crossSubExp = crossSubExp + GetCrossFieldExp(groupFields, subs[0], subs[1]);
                        }
                    }
                }
                else
                {
                    groupFields = GetSubFieldName(subClass);
                }

            }



            if (IsDept)
            {
                // Groups by the requested department rather than the leaf, so all leaves under it
                // collapse into one row. This replaces any grouping column chosen from a cross
                // combination.
                groupFields = "d.cDepCode";
                result =
                    "SELECT " + groupFields + ", " + fieldExp +
                    " FROM GL_AccAss c, " + GetEndDeptExp(deptCodeExp) +
                    "  WHERE cCode LIKE '" + account + "%' " +
                    GetDataYearExp(dataYear) +
                    "          and iPeriod = " + dataMonth + GetSubClassExp(subClass) + crossSubExp +
                    "          and d.EndDepCode = c.cDept_ID ";
            }
            else
            {
                result =
                      "SELECT " + groupFields + ", " + fieldExp +
                      " FROM GL_AccAss " +
                      " WHERE  cCode LIKE '" + account + "%' " +
                            GetDataYearExp(dataYear) + " and iPeriod = " + dataMonth + GetSubClassExp(subClass) + crossSubExp;
                // For "#" the codes are already fixed by crossSubExp, so no IN list is added.
                if (subClass != "#")
                {
                    result = result + " and " + groupFields + " IN  (" + subCodeExp + ")";
                }
            }


            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }

            // Because of this GROUP BY, every column in fieldExp must be an aggregate.
            result = result + "   GROUP BY " + groupFields;


            return result;
    
        }


        private string GetSubFieldName(string subClass)
        {
            string groupFields = "";
            switch (subClass)
            {
                case "P":
                    groupFields = "cPerson_ID";
                    break;
                case "C":
                    groupFields = "cCus_ID";
                    break;
                case "S":
                    groupFields = "cSup_ID";
                    break;
                case "D":
                    groupFields = "cDept_ID";
                    break;
                default:
                    groupFields = "cItem_ID";
                    break;

            }

            return groupFields;
        }



        /// <summary>
        /// Uses iPeriod &lt;= month, so month 3 sums periods 1 to 3 for each account, grouped by
        /// cCode. This suits the SUM-based W and L expressions.
        /// </summary>
        public override string BuildSpecialSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result = "";

            result = "SELECT cCode, " + fieldExp + " FROM GL_AccSum " +
                " WHERE  cCode IN (" + acctExp + ") " +
                      GetDataYearExp(dataYear) +
                " and iPeriod <= " + dataMonth;
            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }
            result = result + " GROUP BY cCode";
            return result;
        }

        /// <summary>
        /// Follows the same class and cross-combination rules as the sub-ledger BuildSQLStr. The
        /// only difference is that it sums every period up to dataMonth.
        /// </summary>
        public override string BuildSpecialSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result;
            string groupFields = "";
            string crossSubExp = "";
            bool IsDept = false;
            string deptCodeExp = "";

            if (subClass == "D")
            {
                IsDept = true;
                deptCodeExp = subCodeExp;
            }
            else
            {
                if (subClass == "#")
                {
                    string[] arrSubExp = subCodeExp.Split('#');
                    foreach (string subClassExp in arrSubExp)
                    {
                        string[] subs = subClassExp.Split('-');
                        if (subs[0] == "D")
                        {
                            IsDept = true;
                            deptCodeExp = "'" + subs[1] + "'";
                        }
                        else
                        {
                            groupFields = GetSubFieldName(subs[0]);
                            crossSubExp = crossSubExp + GetCrossFieldExp(groupFields, subs[0], subs[1]);
                        }
                    }
                }
                else
                {
                    groupFields = GetSubFieldName(subClass);
                }

            }



            if (IsDept)
            {
                groupFields = "d.cDepCode";
                result =
                    "SELECT " + groupFields + ", " + fieldExp +
                    " FROM GL_AccAss c, " + GetEndDeptExp(deptCodeExp) +
                    "  WHERE cCode LIKE '" + account + "%' " +
                    GetDataYearExp(dataYear) +
                    "          and iPeriod <= " + dataMonth + GetSubClassExp(subClass) + crossSubExp +
                    "          and d.EndDepCode = c.cDept_ID ";
            }
            else
            {
                result =
                      "SELECT " + groupFields + ", " + fieldExp +
                      " FROM GL_AccAss " +
                      " WHERE  cCode LIKE '" + account + "%' " +
                            GetDataYearExp(dataYear) + " and iPeriod <= " + dataMonth + GetSubClassExp(subClass) + crossSubExp;
                if (subClass != "#")
                {
                    result = result + " and " + groupFields + " IN  (" + subCodeExp + ")";
                }
            }


            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }

            result = result + " GROUP BY " + groupFields;


            return result;
        }


        /// <summary>
        /// Fixes iPeriod to 1 and takes no month, so fieldExp should be the opening-balance columns
        /// of the first period.
        /// </summary>
        public override string BuildYearStartSQLStr(string acctExp, string fieldExp, string dataYear, string CurrencyCode)
        {
            string result = "";

            result = "SELECT cCode,  " + fieldExp + " FROM GL_AccSum " +
                "    WHERE cCode IN (" + acctExp + ") " +
                      GetDataYearExp(dataYear) +
                "                 and iPeriod = 1 ";
            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }
            return result;
        }

        /// <summary>
        /// Follows the same rules as the sub-ledger BuildSQLStr, restricted to period 1 and grouped
        /// by the chosen column.
        /// </summary>
        public override string BuildYearStartSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string CurrencyCode)
        {
            string result;
            string groupFields = "";
            string crossSubExp = "";

            bool IsDept = false;
            string deptCodeExp = "";

            if (subClass == "D")
            {
                IsDept = true;
                deptCodeExp = subCodeExp;
            }
            else
            {
                if (subClass == "#")
                {
                    string[] arrSubExp = subCodeExp.Split('#');
                    foreach (string subClassExp in arrSubExp)
                    {
                        string[] subs = subClassExp.Split('-');
                        if (subs[0] == "D")
                        {
                            IsDept = true;
                            deptCodeExp = "'" + subs[1] + "'";
                        }
                        else
                        {
                            groupFields = GetSubFieldName(subs[0]);
                            crossSubExp = crossSubExp + GetCrossFieldExp(groupFields, subs[0], subs[1]);
                        }
                    }
                }
                else
                {
                    groupFields = GetSubFieldName(subClass);
                }

            }



            if (IsDept)
            {
                groupFields = "d.cDepCode";
                result =
                    "SELECT " + groupFields + ", " + fieldExp +
                    " FROM GL_AccAss c, " + GetEndDeptExp(deptCodeExp) +
                    "  WHERE cCode LIKE '" + account + "%' " +
                    GetDataYearExp(dataYear) +
                    "          and iPeriod = 1" + GetSubClassExp(subClass) + crossSubExp +
                    "          and d.EndDepCode = c.cDept_ID ";
            }
            else
            {
                result =
                      "SELECT " + groupFields + ", " + fieldExp +
                      " FROM GL_AccAss " +
                      " WHERE  cCode LIKE '" + account + "%' " +
                            GetDataYearExp(dataYear) + " and iPeriod = 1 " + GetSubClassExp(subClass) + crossSubExp;
                if (subClass != "#")
                {
                    result = result + " and " + groupFields + " IN  (" + subCodeExp + ")";
                }
            }


            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }

            result = result + " GROUP BY " + groupFields;


            return result;
        }

        /// <summary>
        /// Reads voucher lines with iBook != 1. Each comma-separated part of acctExp must be a
        /// quoted literal, because it is used both as the first output column and as the LIKE
        /// prefix. "'1001','1002'" thus yields two SELECTs joined by UNION. Empty parts, such as
        /// from a trailing comma, are skipped. An empty acctExp returns "".
        /// </summary>
        public override string BuildUnpostSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result = "";

            foreach (string subAcctExp in acctExp.Split(','))
            {
                if (subAcctExp != "")
                {
                    if (result != "")
                    {
                        result = result + " UNION ";
                    }
                    // The inner query has no GROUP BY, so aggregate field expressions give one row
                    // per account. The * then adds those results after the account code.
                    result = result + " SELECT " + subAcctExp + ",  * FROM (SELECT " + fieldExp +
                        " FROM GL_AccVouch " +
                        " WHERE iBook != 1 and  cCode LIKE " + subAcctExp + " + '%' " +
                              GetDataYearExp(dataYear) +
                        " and iPeriod = " + dataMonth;
                    if (CurrencyCode != "")
                    {
                        result = result + " and cExch_Name = '" + CurrencyCode + "'";
                    }
                    // Closes the derived table only after the optional currency filter, so the
                    // filter applies inside it.
                    result = result + " ) a ";
                }
            }
            return result;

   
        }




        /// <summary>
        /// Mirrors the sub-ledger BuildSQLStr over GL_AccVouch with iBook != 1, so the same D, "#"
        /// and item-class rules and the same GROUP BY requirement apply.
        /// </summary>
        public override string BuildUnpostSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            string result = "";
            string groupFields = "";
            string crossSubExp = "";
            bool IsDept = false;
            string deptCodeExp = "";

            if (subClass == "D")
            {
                IsDept = true;
                deptCodeExp = subCodeExp;
            }
            else
            {
                if (subClass == "#")
                {
                    string[] arrSubExp = subCodeExp.Split('#');
                    foreach (string subClassExp in arrSubExp)
                    {
                        string[] subs = subClassExp.Split('-');
                        if (subs[0] == "D")
                        {
                            IsDept = true;
                            deptCodeExp = "'" + subs[1] + "'";
                        }
                        else
                        {
                            groupFields = GetSubFieldName(subs[0]);
                            crossSubExp = crossSubExp + GetCrossFieldExp(groupFields, subs[0], subs[1]);
                        }
                    }
                }
                else
                {
                    groupFields = GetSubFieldName(subClass);
                }

            }



            if (IsDept)
            {
                groupFields = "d.cDepCode";
                result =
                    "SELECT " + groupFields + ", " + fieldExp +
                    " FROM GL_AccVouch c, " + GetEndDeptExp(deptCodeExp) +
                    "  WHERE  iBook != 1 and cCode LIKE '" + account + "%' " +
                    GetDataYearExp(dataYear) +
                    "          and iPeriod = " + dataMonth + GetSubClassExp(subClass) + crossSubExp +
                    "          and d.EndDepCode = c.cDept_ID ";
            }
            else
            {
                result =
                      "SELECT " + groupFields + ", " + fieldExp +
                      " FROM GL_AccVouch " +
                      " WHERE iBook != 1 and  cCode LIKE '" + account + "%' " +
                            GetDataYearExp(dataYear) + " and iPeriod = " + dataMonth + GetSubClassExp(subClass) + crossSubExp;
                if (subClass != "#")
                {
                    result = result + " and " + groupFields + " IN  (" + subCodeExp + ")";
                }
            }


            if (CurrencyCode != "")
            {
                result = result + " and cExch_Name = '" + CurrencyCode + "'";
            }

            result = result + " GROUP BY " + groupFields;

            return result;
        }
    }
}
