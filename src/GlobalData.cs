/*
 * Holds process-wide settings: result markers, display formats, a batch size, the shared Excel
 * application and file paths under one fixed directory.
 */
using System;
using System.IO;

namespace Ralratix.AcctAddIn {
	class GlobalData {
		public const string SUPPORT_FUNCTION = ",ACCTDATA,ACCTNAME,ACCTINFO,ACCTSETNAME,CURRENCYNAME,ACCTMONTH,CTODAY,CMONTHEND,";
		public static string DATE_FORMAT = "yyyy.MM.dd";
		public static string NUMBER_FORMAT = "0.00;-0.00;;";
		public static string NOT_LOGIN_IN = "$";
		public static string NO_DATA_FOUND = "0";
		public static string NO_STRDATA_FOUND = "-";
		public static string ERROR_RESULT = "?";
		public static int BATCH_MAX = 500;
		public static Microsoft.Office.Interop.Excel.Application gbExcelApp;
		public static bool DataItemOrdered = false;
		/// <summary>
		/// Field initializers run in textual order, so this must stay above the paths built from
		/// it; placed below them, they would start from null and give "\Ralratix.config".
		/// </summary>
		public static string ADDIN_DIRECTORY = GetApplicationPath();
		public static string CONFIG_FILE = GetConfigFileName();
		public static string FAVORITE_FILE = (ADDIN_DIRECTORY + @"\Favorite.xml").Replace('\\', Path.DirectorySeparatorChar);
		public static string ACCTDEMO_FILE = ADDIN_DIRECTORY + @"\AcctDemo.txt";

		static string GetApplicationPath() {
			string sPath = @"c:\Ralratix\AcctAddIn";
			return sPath.TrimEnd(new char[] { '\\' });
		}

		static string GetConfigFileName() {
			string sConfigFileName = ADDIN_DIRECTORY + @"\Ralratix.config";
			if (!File.Exists(sConfigFileName)) {
				try {
					// A missing config is seeded from a copy whose name has a trailing "0"; copy
					// failures are swallowed and the path is returned regardless.
					File.Copy(sConfigFileName + "0", sConfigFileName);
				} catch { }
			}
			return sConfigFileName;
		}
	}
}
