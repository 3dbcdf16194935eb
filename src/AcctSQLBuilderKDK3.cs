/*
 * Builds SQL text for an accounting add-in: account sets, item classes, items, currencies, account
 * names, and balance or unposted-voucher amounts for one period and currency. Most methods only
 * return a query string. GetAcctSubName and GetCrossSQL run a query at once through SQLServerLib,
 * so building some statements already touches the database. ParseDataItem sorts data item codes
 * into three groups by prefix, and GetFieldName turns each code into a column expression. The
 * builders then put that expression into a query on T_Balance, T_ProfitAndLoss or the voucher
 * tables. Item hierarchies come from GetSubCodeStr, and ItemAlias keeps derived-table aliases
 * matching between the builders and GetCrossSQL.
 */
using System;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Overrides the base builder for one ledger schema. It declares no fields, so every value
    /// arrives as an argument and the public methods do not depend on call order.
    /// </summary>
    class AcctSQLBuilderKDK3 : AcctSQLBuilder
    {
        public override string BuilderName => "KDK3";

        public override string GetAcctSets()
        {
            return "SELECT FAcctID, FAcctNumber, FAcctName, FDBName, FDBType FROM t_ad_kdAccount_gl ORDER BY FAcctNumber";
        }

        public override string GetAcctSetName(string AcctSetCode)
        {
            return "SELECT FAcctName FROM t_ad_kdAccount_gl WHERE FAcctNumber = '" + SqlLiteral(AcctSetCode) + "'";
        }

        private static string SqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal: ab'c becomes
            // ab''c. A null stays null, and string concatenation then turns it into empty text,
            // giving ''.
            return value?.Replace("'", "''");
        }

        private static string ItemAlias(string itemClass)
        {
            // Wraps the class number in brackets behind an "e" and doubles any ] so it stays
            // inside the brackets: class 01 gives [e01], and null gives [e]. The "#" builders name
            // their derived tables with it and GetCrossSQL refers to them with it, so both sides
            // must build the alias the same way.
            return "[e" + (itemClass ?? "").Replace("]", "]]") + "]";
        }

        public override string GetSubClass()
        {
            // The FItemClassID > 0 filter leaves out class id 0 and any negative ids.
            return "SELECT FNumber, FName, FItemClassID FROM t_itemclass WHERE FItemClassID > 0 ORDER BY FNumber";
        }

        public override string GetAcctSubClass(string Acct, string AcctSetCode)
        {
            // Goes from the account's FDetailID through the t_itemdetailv rows to the item classes
            // that detail uses. The result is one row per class attached to the account.
            return "SELECT c.FNumber, c.FName, c.FItemClassID FROM t_account a, t_itemdetailv b, t_itemclass c " +
                " WHERE a.fnumber = '" + SqlLiteral(Acct) + "' " +
                "       and b.fdetailid = a. fdetailid " +
                "        and c.FItemClassID = b. FItemClassID ORDER BY c.FNumber";
        }

        public override string GetAcctUseSub(string SubID, string AcctSetCode)
        {
            // The inner table e lists accounts whose detail uses class SubID. The outer LIKE keeps
            // every account d whose number is a prefix of one of those, so parent accounts appear
            // too. If 1122.01 uses the class, both 1122 and 1122.01 are returned, and DISTINCT
            // drops the repeats when several children share a parent.
            return "SELECT distinct d.FNumber, d.FName from t_account d,   " +
                    "(SELECT c.FNumber, c.FName FROM T_ItemClass a, T_ItemDetailV b, T_Account c " +
                    "         WHERE a.FItemClassID = '" + SqlLiteral(SubID) + "' " +
                    "\t             and b.FItemClassID = a. FItemClassID and c.FDetailID = b. FDetailID) e " +
                    "    WHERE e.FNumber LIKE d.FNumber + '%'  " +
                    "  ORDER BY d.FNumber";
        }

        public override string GetAcctSub(string ItemClassID, int Level)
        {
            // The literal's closing quote is left open here and supplied by whichever branch
            // follows, so both branches must begin with a quote.
            string sql = "SELECT FNumber, FName "
                        + " FROM t_item WHERE FItemClassID = '" + SqlLiteral(ItemClassID);

            // A Level of -1 asks for detail items only. Any other value caps the level: class 3
            // with Level 2 gives FItemClassID = '3' and FLevel <= 2, while Level 0 keeps only
            // items at level 0 or below.
            if (Level == -1)
            {
                sql += "' and FDetail = 1 ";
            }
            else
            {
                sql += "' and FLevel <= " + Level.ToString();
            }
            sql += " ORDER BY FNumber";
            return sql;
        }

        public override string GetCurrency()
        {
            return "SELECT FNumber, FName FROM t_Currency ORDER BY FNumber";
        }

        public override string GetCurrencyName(string CurrencyCode, string AcctSetCode)
        {
            return "SELECT FName FROM t_Currency " + " WHERE FNumber = '" + SqlLiteral(CurrencyCode) + "'";
        }

        public override string GetAccounts(string AcctSetCode)
        {
            return "SELECT FNumber, FName, FLevel,FDetailID FROM t_Account ORDER BY FNumber";
        }

        private string GetAcctSubName(string SubClass, string SubCode)
        {
            // Unlike most members, this runs its query immediately and returns a single value: the
            // class name and the item name joined by '-'. GetAcctName calls it once for each extra
            // '#' segment.
            return SQLServerLib.GetSingleValueFromDB(
                "SELECT b.FName + '-'  + c.FName "
                + " FROM T_ItemClass b, T_Item c WHERE b.FNumber = '" + SqlLiteral(SubClass) + "'"
                + " AND c.FItemClassID = b.FItemClassID AND c.FNumber = '" + SqlLiteral(SubCode) + "'");
        }

        /// <summary>
        /// Accepts "main", "main-class", "main-class-item" or "main-class-item#class-item#...". For
        /// 1122-01-001#02-005, the '#' split leaves 1122-01-001 and sets subName to "#" plus the
        /// names for class 02 and item 005. The '-' split then yields main 1122, class 01 and item
        /// 001, which selects the third query below.
        /// </summary>
        public override string GetAcctName(string Acct, string AcctSetCode, bool NeedFullName)
        {
            string sMainAcct = "";
            string sSubClass = "";
            string sSubCode = "";
            string subName = "";
            string sql;
            string fieldExp;

            // A '-' or '#' at position 0 fails these > 0 tests, so such text is used whole as the
            // main account number.
            if (Acct.IndexOf("-") > 0)
            {
                if (Acct.IndexOf("#") > 0)
                {
                    string[] exps = Acct.Split('#');
                    Acct = exps[0];
                    for (int i = 1; i < exps.Length; i++)
                    {
                        // Each extra segment needs a '-'. Without one, items[1] is out of range
                        // and an exception is thrown.
                        string[] items = exps[i].Split('-');
                        subName = subName + "#" + GetAcctSubName(items[0], items[1]);
                    }
                }
                string[] acctSubItems = Acct.Split('-');
                sMainAcct = acctSubItems[0];
                sSubClass = acctSubItems[1];
                if (acctSubItems.Length > 2)
                    sSubCode = acctSubItems[2];
            }
            else
            {
                sMainAcct = Acct;
            }


            if (NeedFullName)
            {
                // FFullName replaces FName for the account and, in the three-part query, also for
                // the item. The class part always uses FName.
                fieldExp = "FFullName";
            }
            else
            {
                fieldExp = "FName";
            }

            if (sSubClass == "")
            {
                sql = "SELECT " + fieldExp + " FROM T_Account WHERE FNumber = '" + SqlLiteral(sMainAcct) + "'";
            }
            else if (sSubCode == "")
            {
                // The class name is appended after the account name. Names fetched from '#'
                // segments are used only in the three-part query, so they are dropped here.
                sql = "SELECT a." + fieldExp + " + '-'  + b.FName FROM T_Account a, T_ItemClass b "
                        + " WHERE a.FNumber = '" + SqlLiteral(sMainAcct) + "' AND b.FNumber = '" + SqlLiteral(sSubClass) + "'";
            }
            else
            {
                // subName is database text placed inside a quoted literal, so it is escaped like
                // the user-supplied numbers.
                sql = "SELECT a." + fieldExp + " + '-'  + b.FName + '-'  + c." + fieldExp + " + '" + SqlLiteral(subName) + "' "
                    + " FROM T_Account a, T_ItemClass b, T_Item c WHERE a.FNumber = '" + SqlLiteral(sMainAcct) + "'"
                    + " AND b.FNumber = '" + SqlLiteral(sSubClass) + "'"
                    + " AND c.FItemClassID = b.FItemClassID AND c.FNumber = '" + SqlLiteral(sSubCode) + "'";
            }

            return sql;
        }

        public override string GetAcctInfo(string Acct, string InfoName, string AcctSetCode)
        {
            string Field;
            // Only the exact, case-sensitive name LEVEL is mapped. Any other name throws, so no
            // SQL is returned for it.
            if (InfoName == "LEVEL")
            {
                Field = "FLevel";
            }
            else
            {
                throw new Exception("错误的数据项");
            }

            return "SELECT " + Field + " FROM T_Account WHERE FNumber = '" + SqlLiteral(Acct) + "'";
        }

        /// <summary>
        /// Maps a data item code to an SQL expression over balance columns. Codes ending in 0 read
        /// the matching ...For columns and otherwise have the same shape. CASE a.FDC WHEN 1 keeps
        /// the sign when FDC is 1 and negates it otherwise. The J variants keep only the FDC = 1
        /// case and the D variants only the other case. For an account whose FDC is not 1 and whose
        /// FEndBalance is -500, QM gives 500, QMJ gives 0 and QMD gives 500.
        /// </summary>
        public override string GetFieldName(string DataItem)
        {
            string fieldExp = "";
            switch (DataItem)
            {
                case "NC":
                    // Backs the year's movements out of the end balance: with FDC 1, an end
                    // balance of 1000, a year-to-date debit of 300 and a credit of 100 give 1000 -
                    // 300 + 100 = 800.
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalance -  FYtdDebit + FYtdCredit "
                        + " ELSE - FEndBalance +  FYtdDebit - FYtdCredit END";
                    break;
                case "QC":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FBeginBalance ELSE - FBeginBalance END";
                    break;
                case "QCJ":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FBeginBalance ELSE 0 END";
                    break;
                case "QCD":
                    fieldExp = "CASE a.FDC WHEN 1 THEN 0 ELSE - FBeginBalance END";
                    break;
                case "JF":
                    fieldExp = "FDebit";
                    break;
                case "DF":
                    fieldExp = "FCredit";
                    break;
                case "JFW":
                    // JFW and DFW map to the same aggregate. It is the only aggregate in this map,
                    // so it sums the rows of the query it is placed in rather than reading one
                    // stored balance.
                    fieldExp = "SUM(FAmount)";
                    break;
                case "DFW":
                    fieldExp = "SUM(FAmount)";
                    break;
                case "QM":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalance ELSE - FEndBalance END";
                    break;
                case "QMJ":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalance ELSE 0 END";
                    break;
                case "QMD":
                    fieldExp = "CASE a.FDC WHEN 1 THEN 0 ELSE - FEndBalance END";
                    break;
                case "JL":
                    fieldExp = "FYtdDebit";
                    break;
                case "DL":
                    fieldExp = "FYtdCredit";
                    break;
                case "SY":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FAmount ELSE - FAmount END";
                    break;
                case "SYL":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FYtdAmount ELSE - FYtdAmount END";
                    break;

                case "NC0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalanceFor -  FYtdDebitFor + FYtdCreditFor "
                        + " ELSE  - FEndBalanceFor +  FYtdDebitFor - FYtdCreditFor END";
                    break;
                case "QC0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FBeginBalanceFor ELSE - FBeginBalanceFor END";
                    break;
                case "QCJ0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FBeginBalanceFor ELSE 0 END";
                    break;
                case "QCD0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN 0 ELSE - FBeginBalanceFor END";
                    break;
                case "JF0":
                    fieldExp = "FDebitFor";
                    break;
                case "DF0":
                    fieldExp = "FCreditFor";
                    break;
                case "JFW0":
                    fieldExp = "SUM(FAmountFor)";
                    break;
                case "DFW0":
                    fieldExp = "SUM(FAmountFor)";
                    break;
                case "QM0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalanceFor ELSE - FEndBalanceFor END";
                    break;
                case "QMJ0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FEndBalanceFor ELSE 0 END";
                    break;
                case "QMD0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN 0 ELSE - FEndBalanceFor END";
                    break;
                case "JL0":
                    fieldExp = "FYtdDebitFor";
                    break;
                case "DL0":
                    fieldExp = "FYtdCreditFor";
                    break;
                case "SY0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FAmountFor ELSE - FAmountFor END";
                    break;
                case "SYL0":
                    fieldExp = "CASE a.FDC WHEN 1 THEN FYtdAmountFor ELSE - FYtdAmountFor END";
                    break;
                // An unknown code, including a lowercase form of a valid one, throws instead of
                // yielding an expression.
                default:
                    throw new Exception("错误的数据项");
            }
            return fieldExp;
        }

        /// <summary>
        /// Sorts codes into three comma-separated lists. JFW/DFW prefixes are tested first, so JFW0
        /// is extra and not regular. SY, SYL, SY0 and SYL0 go to special, and everything else goes
        /// to regular. ["QM","SY","JFW","QC0"] gives regular "QM,QC0", special "SY" and extra
        /// "JFW". An empty array leaves all three empty, and duplicates are kept.
        /// </summary>
        public override void ParseDataItem(string[] DataItems,
            out string RegularDataItem,
            out string SpecialDataItem,
            out string ExtraDataItem)
        {
            // Out parameters must be set before returning. Starting them empty also lets the first
            // item go in without a leading comma.
            RegularDataItem = "";
            SpecialDataItem = "";
            ExtraDataItem = "";

            foreach (string item in DataItems)
            {
                if (item.IndexOf("JFW") == 0
                    || item.IndexOf("DFW") == 0)//额外数据
                {
                    if (ExtraDataItem == "")
                        ExtraDataItem = item;
                    else
                    {
                        ExtraDataItem += "," + item;
                    }
                }

                else if (item.IndexOf("SY") == 0)//特殊数据
                {
                    if (SpecialDataItem == "")
                        SpecialDataItem = item;
                    else
                    {
                        SpecialDataItem += "," + item;
                    }
                }
                else//常规数据
                {
                    if (RegularDataItem == "")
                        RegularDataItem = item;
                    else
                    {
                        RegularDataItem += "," + item;
                    }
                }
            }
        }


        /// <summary>
        /// Reads stored balances from T_Balance for a list of accounts.
        /// </summary>
        public override string BuildSQLStr(string acctExp,
            string fieldExp,
            string dataYear,
            string dataMonth,
            string CurrencyCode)
        {
            return BuildSQLDataStr(acctExp,
                 fieldExp,
                 dataYear,
                 dataMonth,
                 CurrencyCode, false);
        }

        /// <summary>
        /// acctExp goes straight into IN (...), so it must already be a list of quoted numbers such
        /// as '1001','1002'. dataYear and dataMonth are inserted as bare numerals. b.FDetailID = 0
        /// keeps only balance rows with no item detail, so the figures are account totals.
        /// IsProfitOrLoss swaps the table to T_ProfitAndLoss.
        /// </summary>
        private string BuildSQLDataStr(string acctExp,
            string fieldExp,
            string dataYear,
            string dataMonth,
            string CurrencyCode, bool IsProfitOrLoss)
        {
            string balanceTable = "T_Balance";
            if (IsProfitOrLoss)
                balanceTable = "T_ProfitAndLoss";

            return "SELECT a.FNumber, " + fieldExp +
                " FROM T_Account a, " + balanceTable + "  b, T_Currency c" +
                " WHERE  a.FNumber IN (" + acctExp + ") " +
                " and b.FAccountID = a.FAccountID and b.FYear =" + dataYear +
                " and b.FPeriod = " + dataMonth +
                " and b.FDetailID = 0" +
                " and c.FNumber = '" + SqlLiteral(CurrencyCode) + "'" +
                " and c.FCurrencyID = b.FCurrencyID";
        }

        public override string BuildSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return BuildSQLDataStr(account,
                subClass,
                subCodeExp,
                fieldExp,
                dataYear,
                dataMonth,
                CurrencyCode, false);
        }

        /// <summary>
        /// When subClass is "#", subCodeExp holds '#'-separated class-item pairs such as
        /// 01-001#02-005. Otherwise subCodeExp is an IN list of item numbers within the single
        /// class subClass. In both modes the account number is matched as a prefix with LIKE, so
        /// child accounts count too.
        /// </summary>
        private string BuildSQLDataStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode, bool IsProfitOrLoss)
        {
            string balanceTable = "T_Balance";
            if (IsProfitOrLoss)
                balanceTable = "T_ProfitAndLoss";

            String sql;
            if (subClass == "#")
            {
                string acctTable = "";
                string acctlist = "";

                // A leading, trailing or doubled '#' gives an empty part with no '-', and items[1]
                // then throws.
                string[] exps = subCodeExp.Split('#');

                foreach (string exp in exps)
                {
                    string[] items = exp.Split('-');
                    if (acctTable != "")
                        acctTable += ",";
                    // For 01-001#02-005, acctTable becomes "(...) [e01],(...) [e02]" and acctlist
                    // becomes '01','02'. Each derived table holds one item together with its
                    // descendants.
                    acctTable += "(" + GetSubCodeStr(items[0], "'" + SqlLiteral(items[1]) + "'")
                        + ") " + ItemAlias(items[0]);
                    if (acctlist != "")
                        acctlist += ",";
                    acctlist += "'" + SqlLiteral(items[0]) + "'";
                }

                // GetCrossSQL runs its lookup now and ties each alias to the T_ItemDetail column
                // for that class. A balance row therefore counts only if its detail matches every
                // listed item. Results are summed per account number.
                sql = "SELECT  a.FNumber, " + fieldExp +
                    " FROM T_Account a, " + balanceTable + " b, T_Currency c"
                    + ", T_ItemDetail d,  " + acctTable + "   WHERE a.FNumber LIKE '" + SqlLiteral(account) + "%' "
                    + " and b.FAccountID = a.FAccountID and b.FYear =" + dataYear
                    + "\t\t\tand b.FPeriod = " + dataMonth
                    + " and d.FDetailID = b.FDetailID and " + GetCrossSQL(acctlist)
                    + "\t\t\tand c.FNumber = '" + SqlLiteral(CurrencyCode) + "'"
                    + " and c.FCurrencyID = b.FCurrencyID"
                    + "   GROUP BY a.FNumber ";
            }
            else
            {
                // Here the result is keyed by e.FNumber from GetSubCodeStr, not by account. A
                // detail row for a child item is summed under the reported number that its item
                // maps to.
                sql = "SELECT e.FNumber, " + fieldExp +
                    " FROM T_Account a, " + balanceTable + "  b, T_Currency c"
                    + ", T_ItemDetailV d,  (" + GetSubCodeStr(subClass, subCodeExp) + ") e "
                   + "   WHERE a.FNumber LIKE '" + SqlLiteral(account) + "%' "
                    + " and b.FAccountID = a.FAccountID and b.FYear =" + dataYear
                    + "\t\t\tand b.FPeriod = " + dataMonth
                    + " and d.FDetailID = b.FDetailID and e.FChildID  = d.FItemID "
                    + "\t\t\tand c.FNumber = '" + SqlLiteral(CurrencyCode) + "'"
                    + " and c.FCurrencyID = b.FCurrencyID"
                    + "   GROUP BY e.FNumber ";
            }

            return sql;

        }

        /// <summary>
        /// Runs a query immediately. ItemClassList must be a quoted list, such as the acctlist
        /// built above. Each class found adds a condition like [e01].FChildID = d.F3001, built from
        /// its number and id and joined with AND. A class number in the list that matches no row
        /// adds nothing.
        /// </summary>
        private string GetCrossSQL(string ItemClassList)
        {
            string sSql = "";
            using (System.Data.SqlClient.SqlDataReader dr = SQLServerLib.GetSQLDataReader(
                "SELECT FItemClassID, FNumber "
                + " FROM T_ItemClass WHERE FNumber IN (" + ItemClassList + ")"))
            {
                while (dr.Read())
                {
                    if (sSql != "")
                        sSql += " AND ";
                    sSql += ItemAlias(SQLServerLib.Field2Str(dr[1])) + ".FChildID = d.F" + SQLServerLib.Field2Str(dr[0]);
                }
                dr.Close();
            }
            return sSql;
        }

        /// <summary>
        /// Returns rows pairing a reported number with a covered item, across three levels. For
        /// requested item 01 with child 01.01 and grandchild 01.01.01, the rows are (01,01),
        /// (01,01.01) and (01.01,01.01.01). Grandchildren are reported under their own parent, and
        /// deeper levels are not included. UNION removes duplicate rows. subCodeExp is inserted raw
        /// into every IN list.
        /// </summary>
        private string GetSubCodeStr(string subClass, string subCodeExp)
        {
            // Escaped once here because the class number appears in three places below.
            subClass = SqlLiteral(subClass);
            return "    SELECT FNumber, FItemID as FChildID, FNumber as FChildNumber from T_Item    "
                    + "\t\t\tWHERE FItemClassID = (SELECT FItemClassID FROM T_ItemClass "
                    + "                                                WHERE FNumber = '" + subClass + "')"
                    + "  and FNumber IN (" + subCodeExp + ")"
                    + "        UNION "
                    + "       SELECT bb.FNumber, aa.FItemID as FChildID, aa.FNumber as FChildNumber from T_Item aa, T_Item bb  "
                    + "\t\t\tWHERE aa.FParentID in (SELECT FItemID from T_Item    "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE FItemClassID = (SELECT FItemClassID FROM T_ItemClass "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE FNumber = '" + subClass + "') "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t   and FNumber IN (" + subCodeExp + ")) "
                    + "\t\t\t\t  and bb.FItemID = aa.FParentID "
                    + "        UNION "
                    + "       SELECT bbb.FNumber, aaa.FItemID as FChildID, aaa.FNumber as FChildNumber from T_Item aaa, T_Item bbb  "
                    + "\t\t\tWHERE aaa.FParentID in " + " (SELECT aa.FItemID from T_Item aa, T_Item bb  "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE aa.FParentID in (SELECT FItemID from T_Item    "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE FItemClassID = (SELECT FItemClassID FROM T_ItemClass "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE FNumber = '" + subClass + "') "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t   and FNumber IN (" + subCodeExp + ")) "
                    + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t   and bb.FItemID = aa.FParentID)   "
                    + "\t\t\t\t  and bbb.FItemID = aaa.FParentID  ";
        }

        /// <summary>
        /// Same as the list BuildSQLStr, but it reads T_ProfitAndLoss.
        /// </summary>
        public override string BuildSpecialSQLStr(string acctExp,
            string fieldExp,
            string dataYear,
            string dataMonth,
            string CurrencyCode)
        {
            return BuildSQLDataStr(acctExp,
                 fieldExp,
                 dataYear,
                 dataMonth,
                 CurrencyCode, true);
        }

        /// <summary>
        /// Same as the sub-item BuildSQLStr, but it reads T_ProfitAndLoss.
        /// </summary>
        public override string BuildSpecialSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return BuildSQLDataStr(account,
                subClass,
                subCodeExp,
                fieldExp,
                dataYear,
                dataMonth,
                CurrencyCode, true);
        }

        /// <summary>
        /// Checks whether the text contains JFW anywhere, not only as a prefix. In the voucher
        /// queries b is T_VoucherEntry, so this filters entries on their FDC. JFW0 gives b.FDC = 1,
        /// while DFW or any other text gives b.FDC != 1.
        /// </summary>
        private string GetAmountDirection(string fieldExp)
        {
            if (fieldExp.IndexOf("JFW") >= 0)
            {
                return "b.FDC = 1";
            }
            else
            {
                return "b.FDC != 1";
            }
        }

        /// <summary>
        /// Covers unposted vouchers only (FPosted = 0). Empty pieces, such as one left by a
        /// trailing comma, are skipped, and an empty acctExp returns "". Each piece is inserted raw
        /// both as the selected value and as the LIKE prefix, with '%' appended in SQL, so it must
        /// already be a quoted literal like '1001'. The per-account selects are joined with UNION.
        /// </summary>
        public override string BuildUnpostSQLStr(string acctExp,
            string fieldExp,
            string dataYear,
            string dataMonth,
            string CurrencyCode)
        {
            string sqlStr = "";
            string[] accts = acctExp.Split(',');
            foreach (string acct in accts)
            {
                if (acct != "")
                {
                    if (sqlStr != "")
                    {
                        sqlStr += " UNION ";
                    }
                    sqlStr += " SELECT " + acct + ",  " + fieldExp + " FROM T_Voucher a" +
                        ", T_VoucherEntry b, T_Account c, T_Currency d" +
                        "         WHERE a.FYear =" + dataYear +
                        " and a.FPeriod = " + dataMonth +
                        "        and a.FPosted = 0 and " + GetAmountDirection(fieldExp) +
                        "        and b.FVoucherID = a.FVoucherID " +
                        "         and c.FAccountID = b.FAccountID " +
                        "         and c.FNumber LIKE " + acct + " + '%' " +
                        "         and d.FNumber = '" + SqlLiteral(CurrencyCode) + "'" +
                        " and d.FCurrencyID = b.FCurrencyID";
                }
            }
            return sqlStr;
        }

        public override string BuildUnpostSQLStr(string account, string subClass, string subCodeExp,
                                                 string fieldExp,
                                                 string dataYear,
                                                 string dataMonth,
                                                 string CurrencyCode)
        {
            // An empty account returns "" rather than a query, so callers must handle empty text.
            if (account == "")
            {
                return "";
            }

            string sql = "";

            if (subClass == "#")
            {
                string acctTable = "";
                string acctlist = "";

                string[] exps = subCodeExp.Split('#');

                foreach (string exp in exps)
                {
                    string[] items = exp.Split('-');
                    if (acctTable != "")
                        acctTable += ",";
                    acctTable += "(" + GetSubCodeStr(items[0], "'" + SqlLiteral(items[1]) + "'")
                        + ") " + ItemAlias(items[0]);
                    if (acctlist != "")
                        acctlist += ",";
                    acctlist += "'" + SqlLiteral(items[0]) + "'";
                }

                // The currency table is aliased cur because c is already T_Account. The item
                // matching works as in the balance version, and the result is grouped by the
                // matched account's own number, so prefix-matched child accounts come back as
                // separate rows.
                sql += " SELECT c.FNumber, " + fieldExp + " FROM T_Voucher a" +
                    ", T_VoucherEntry b, T_Account c, T_Currency cur, T_ItemDetail d" +
                    ", " + acctTable +
                      " WHERE a.FYear =" + dataYear +
                    " and a.FPeriod = " + dataMonth +
                    "        and a.FPosted = 0 and " + GetAmountDirection(fieldExp) +
                    "        and b.FVoucherID = a.FVoucherID " +
                    "         and c.FAccountID = b.FAccountID " +
                    "         and c.FNumber LIKE '" + SqlLiteral(account) + "' + '%' " +
                    "         and cur.FNumber = '" + SqlLiteral(CurrencyCode) + "'" +
                    " and cur.FCurrencyID = b.FCurrencyID" +
                    "         and d.FDetailID = b.FDetailID and  " + GetCrossSQL(acctlist) +
                    "  GROUP BY c.FNumber ";

            }
            else
            {
                // Grouped by g.FNumber, so amounts roll up to the reported numbers from
                // GetSubCodeStr, as in the single-class balance query.
                sql += " SELECT g.FNumber, " + fieldExp + " FROM T_Voucher a" +
                    ", T_VoucherEntry b, T_Account c, T_Currency cur, T_ItemDetailV d"
                    + ", (" + GetSubCodeStr(subClass, subCodeExp)
                    + ") g" +
                      " WHERE a.FYear =" + dataYear +
                    " and a.FPeriod = " + dataMonth +
                    "        and a.FPosted = 0 " +
                    " and " + GetAmountDirection(fieldExp) +
                    "        and b.FVoucherID = a.FVoucherID " +
                    "         and c.FAccountID = b.FAccountID " +
                    "         and c.FNumber LIKE '" + SqlLiteral(account) + "' + '%' " +
                    "         and cur.FNumber = '" + SqlLiteral(CurrencyCode) + "'" +
                    " and cur.FCurrencyID = b.FCurrencyID" +
                    "        and d.FDetailID = b.FDetailID and g.FChildID  = d.FItemID   " +
                    "  GROUP BY g.FNumber ";
            }

            return sql;
        }
    }
}
