/*
 * Tracks the add-in's licence and trial state by reconciling a status record kept in three places:
 * a hidden file under local application data, a string value under HKCU\Software\Microsoft\Shared,
 * and a base64 config item read and written through XMLTextHelper. The record is a DES-encoded
 * '|'-joined list of install date, product id, ID, reference code, validation code and two online
 * flags; IsValidStatus decodes it into the public static fields and sets LicenseStatus.
 * ValidRalratix must run first: it settles the product id, picks the first valid store, calls
 * RalratixWeb when flags are unset, and rewrites any store that differs. Check later accepts a key
 * and saves the licensed state to all three stores.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Ralratix.AcctAddIn
{
    class ValidationHelper
    {
        /// <summary>
        /// Key used for every DESEncode and DESDecode of the status record and the stored product
        /// id.
        /// </summary>
        private const string DES_KEY = "DES_KEY_PLACEHOLDER";

        /// <summary>
        /// Registry value names under the Shared key: one for the status record, one for the
        /// encoded product id.
        /// </summary>
        private const string STATUS_KEY_NAME = "OfficeUIStatus";
        private const string PRODUCTID_KEY_NAME = "OfficeUICheck";

        /// <summary>
        /// Decoded status record fields, filled by IsValidStatus and by every CreateAppStatus call,
        /// and read back whenever the record is encoded again.
        /// </summary>
        public static string DateInstalled = "";
        public static string ProductId = "";
        public static string ReferenceCode = "";
        public static string RalratixID = "";
        public static string ValidCode = "";
        /// <summary>
        /// Set to 'Y' once the matching RalratixWeb call has succeeded; any other value makes
        /// ValidRalratix try again.
        /// </summary>
        public static string RegisterOnline = "";
        public static string ValidOnline = "";

        /// <summary>
        /// 1 when the code passes IsValidCode, 0 inside the 30-day trial window, -1 when the window
        /// has passed or the install date lies more than 30 days ahead.
        /// </summary>
        public static int LicenseStatus = 0;

        public static void ValidRalratix()
        {
            // Runs first because IsValidStatus accepts a record only when its second field equals
            // ProductId.
            ProductId = CheckProductID();

            string CheckMode = "Create";
            string StatusData = "";

            // Each store is read separately; a failure leaves that store's text empty, which
            // IsValidStatus treats as invalid.
            try
            {
                StatusData = GetStatusFileData();
            }
            catch { }

            string RegTmpStatusData = "";
            try
            {
                RegTmpStatusData = GetRegistryStatusData();
            }
            catch { }

            string IniStatusData = ""; 
            try
            {
                IniStatusData = EnDecode.DecodeBase64(XMLTextHelper.GetConfigItem("Data", "Status"));
            }
            catch { ;}
            
            // Stores are tried in the order file, registry, config. IsValidStatus loads the fields
            // and LicenseStatus as a side effect, so the first valid store wins and later ones are
            // not decoded.
            if (IsValidStatus(StatusData))
            {
                CheckMode = StatusData;
            }
            else if (IsValidStatus(RegTmpStatusData))
            {
                CheckMode = RegTmpStatusData;
            }
            else if (IsValidStatus(IniStatusData))
            {
                // When only the config copy is valid, its product id and ID are kept but
                // CreateAppStatus resets the install date to today, both codes to '00000' and the
                // online flags to empty; LicenseStatus keeps the value IsValidStatus set.
                CheckMode = CreateAppStatus();
            }
            else
            {
                // No valid record anywhere: a new ID is generated and a fresh trial record dated
                // today is built.
                RalratixID = CreateRalratixId();
                CheckMode = CreateAppStatus();
            }

            // A failed web call is swallowed and leaves its flag unset, so it is retried on the
            // next run; the record is encoded again afterwards so the flags are stored.
            if (RegisterOnline != "Y" || (LicenseStatus == 1 && ValidOnline != "Y"))
            {
                //4. 验证用户信息是否发送，如果没有则发送并修改注册表数据
                if (RegisterOnline != "Y")
                {
                    try
                    {
                        RalratixWeb.AddClient(ProductId, RalratixID);
                        RegisterOnline = "Y";
                    }
                    catch { }
                }

                //5. 验证用户密钥是否发送，如果没有则发送并修改注册表数据
                if (LicenseStatus == 1 && ValidOnline != "Y")
                {
                    try
                    {
                        RalratixWeb.ValidClient(ProductId, RalratixID);
                        ValidOnline = "Y";
                    }
                    catch { }
                }

                CheckMode = CreateAppStatus(DateInstalled, ProductId, RalratixID, ReferenceCode, ValidCode, RegisterOnline, ValidOnline);
            }

            //更新程序数据
            if (StatusData != CheckMode) StatusData = "";
            if (RegTmpStatusData != CheckMode) RegTmpStatusData = "";
            if (IniStatusData != CheckMode) IniStatusData = "";

            if (StatusData == "")
            {
                string fileName = GetStatusFileName();
                if (File.Exists(fileName))
                {
                    // The hidden attribute is cleared before writing and set again afterwards.
                    File.SetAttributes(fileName, FileAttributes.Normal);
                }

                XMLTextHelper.WriteToTxtFile(fileName, CheckMode);
                File.SetAttributes(fileName, FileAttributes.Hidden);
            }
            
            if (RegTmpStatusData == "")
                SetRegistryStatusData(CheckMode);
            
            if(IniStatusData == "")
                XMLTextHelper.SetConfigItem("Data", "Status", EnDecode.EncodeBase64(CheckMode));
        }

        /// <summary>
        /// Needs RalratixID already loaded by ValidRalratix. A matching key becomes ValidCode, sets
        /// LicenseStatus to 1 and is written to the file, registry and config; a wrong key changes
        /// nothing.
        /// </summary>
        public static bool Check(string Key)
        {
            if (IsValidCode(Key))
            {
                ValidCode = Key;
                LicenseStatus = 1;
                //修改Status.dat文件信息
                SaveAppStatus();
                return true;
            }
            else
                return false;
        }

        private static bool IsValidCode(string ValidCode)
        {
            string ValidationCode = GetValidCode(RalratixID);
            // Accepts the code from GetValidCode or the same code without its first character; if
            // GetValidCode gave '123456', both '123456' and '23456' pass.
            if (ValidCode == ValidationCode || ValidCode == ValidationCode.Substring(1))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns false, with no field changed, for empty text, a record with fewer than five
        /// fields, a product id mismatch or any decode failure; otherwise it copies the fields into
        /// the statics and sets LicenseStatus before returning true.
        /// </summary>
        private static bool IsValidStatus(string StatusData)
        {
            StatusData = StatusData.Trim();

            if (StatusData == "") return false;

            try
            {
                string[] InfoStr = EnDecode.DESDecode(StatusData, DES_KEY).Split('|');

                if (InfoStr.Length < 5) return false;

                if (InfoStr[1] == ProductId)
                {
                    DateInstalled = InfoStr[0];
                    RalratixID = InfoStr[2];
                    ReferenceCode = InfoStr[3];
                    ValidCode = InfoStr[4];

                    // Only a seven-field record carries the online flags; with five or six fields
                    // the current flag values stay as they were.
                    if (InfoStr.Length == 7)
                    {
                        RegisterOnline = InfoStr[5];
                        ValidOnline = InfoStr[6];
                    }

                    if (IsValidCode(ValidCode))
                    {
                        LicenseStatus = 1;
                    }
                    else
                    {
                        DateTime TargetDate = DateTime.Now;
                        TargetDate = TargetDate.AddDays(-30);

                        // Dates are compared as 'yyyyMMdd' strings, which order like dates because
                        // the width is fixed; an install date earlier than today minus 30 days
                        // ends the trial.
                        if (TargetDate.ToString("yyyyMMdd").CompareTo(DateInstalled) > 0) //验证用户安装时间是否超过了30天，如果超过则LicenseStatus=-1
                            LicenseStatus = -1;
                        else
                        {
                            TargetDate = DateTime.Now;
                            TargetDate = TargetDate.AddDays(+30);

                            // An install date later than today plus 30 days also gives -1.
                            if (TargetDate.ToString("yyyyMMdd").CompareTo(DateInstalled) < 0) //验证用户修改机器时钟神马的，还是LicenseStatus=-1
                                LicenseStatus = -1;
                            else
                                LicenseStatus = 0;
                        }
                    }

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the plain product id, which the file and registry keep DES-encoded. If both are
        /// empty a new GUID is made and saved to both; if they agree that value is used; if only
        /// the registry is empty the file copy is written there; otherwise the registry copy wins
        /// and overwrites the file.
        /// </summary>
        private static string CheckProductID()
        {
            string RalratixProdID = "";
            string TmpRalratixProdID = "";
            string FileProdID = GetFileProductID();
            string RegProdID = GetRegistryProductID();

            if (FileProdID == "" && RegProdID == "")
            {
                RalratixProdID = System.Guid.NewGuid().ToString();
                TmpRalratixProdID = EnDecode.DESEncode(RalratixProdID, DES_KEY);
                SaveFileProductID(TmpRalratixProdID);
                SetRegistryProductID(TmpRalratixProdID);
            }
            else
            {
                if (FileProdID == RegProdID)
                {
                    TmpRalratixProdID = FileProdID;
                }
                else if (RegProdID == "")
                {
                    TmpRalratixProdID = FileProdID;
                    SetRegistryProductID(TmpRalratixProdID);
                }
                else
                {
                    TmpRalratixProdID = RegProdID;
                    SaveFileProductID(TmpRalratixProdID);
                }

                RalratixProdID = EnDecode.DESDecode(TmpRalratixProdID, DES_KEY);
            }

            return RalratixProdID;
        }

        private static string GetProductIDFileName() 
        {
            // A fixed subfolder of the common application data folder, created when missing so the
            // file can be written.
            String targetDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                     + @"\Intel\SharedData";
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            return targetDir + "\\SClassId.dat";
        }        

        private static string GetFileProductID()
        {
            try
            {
                return XMLTextHelper.ReadFromTxtFile(GetProductIDFileName());
            }
            catch { return ""; }
        }

        private static void SaveFileProductID(string RalratixProdID)
        {
            XMLTextHelper.WriteToTxtFile(GetProductIDFileName(), RalratixProdID);
        }

        private static RegistryKey GetRegistryStatusKey(bool Writable)
        {
            RegistryKey HKCU = Registry.CurrentUser;
            // Writable applies only to the last OpenSubKey. If the Shared key is missing this
            // returns null, and the readers' GetValue call then throws inside their try.
            return HKCU.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Shared", Writable);
        }

        private static string GetRegistryStatusData()
        {
            string RegDataStatus = "";
            RegistryKey Key = GetRegistryStatusKey(false);

            try
            {
                // A missing value gives null and a non-string value fails the cast; both end as an
                // empty string.
                RegDataStatus = (string)Key.GetValue(STATUS_KEY_NAME);
                if (RegDataStatus == null)
                    RegDataStatus = "";
            }
            catch { }

            return RegDataStatus;
        }

        private static string GetRegistryProductID()
        {
            string RegProdID = "";
            RegistryKey Key = GetRegistryStatusKey(false);

            try
            {
                RegProdID = (string)Key.GetValue(PRODUCTID_KEY_NAME);
                if (RegProdID == null)
                    RegProdID = "";
            }
            catch { }

            return RegProdID;
        }

        private static void SetRegistryStatusData(string StatusData) 
        {
            GetRegistryStatusKey(true).SetValue(STATUS_KEY_NAME, StatusData, RegistryValueKind.String);
        }

        private static void SetRegistryProductID(string RalratixProdID)
        {
            GetRegistryStatusKey(true).SetValue(PRODUCTID_KEY_NAME, RalratixProdID, RegistryValueKind.String);
        }

        /// <summary>
        /// 读取状态文件的信息。
        /// </summary>
        private static string GetStatusFileData()
        {
            string DatDataStatus = "";
            string StatusFile = GetStatusFileName();
            // A missing status file gives empty text rather than an exception.
            if (File.Exists(StatusFile))
                DatDataStatus = XMLTextHelper.ReadFromTxtFile(StatusFile);
            return DatDataStatus;
        }

        //单用户, 杀毒软件不允许写入程序目录
        private static String GetStatusFileName() 
        {
            String fileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                                             + @"\Microsoft\Windows";
            if (!Directory.Exists(fileName))
            {
                Directory.CreateDirectory(fileName);
            }
                
            return fileName + "\\UsrClassLck.dat";
        }

        /// <summary>
        /// 保存注册表和Status.dat文件
        /// </summary>
        private static void SaveAppStatus()
        {
            // Unlike ValidRalratix, this writes all three stores every time with the current field
            // values.
            string StatusData = CreateAppStatus(DateInstalled, ProductId, RalratixID, ReferenceCode, ValidCode, RegisterOnline, ValidOnline);

            string StatusFile = GetStatusFileName();
            if (File.Exists(StatusFile))
            {
                File.SetAttributes(StatusFile, FileAttributes.Normal);
            }

            XMLTextHelper.WriteToTxtFile(StatusFile, StatusData);
            File.SetAttributes(StatusFile, FileAttributes.Hidden);

            SetRegistryStatusData(StatusData);
            XMLTextHelper.SetConfigItem("Data", "Status", EnDecode.EncodeBase64(StatusData));
        }

        /// <summary>
        /// Derives the expected key from the ID: dashes are removed and the digits read as an
        /// Int64, its logarithm in base 8.8 is formatted with 15 decimals, and five fraction digits
        /// from index 10 are read back; that number plus e is multiplied by pi and six characters
        /// from index 9 of the same format are returned. The same ID always gives the same code,
        /// and an ID that is not numeric after removing dashes throws.
        /// </summary>
        public static string GetValidCode(string pRalratixID)
        {
            pRalratixID = pRalratixID.Replace("-", "");
            double tmp = Math.Log(Convert.ToInt64(pRalratixID), 8.8);
            tmp = Convert.ToDouble(tmp.ToString("00.000000000000000").Substring(10, 5));
            tmp = (tmp + Math.E) * Math.PI;
            return tmp.ToString("00.000000000000000").Substring(9, 6);
        }

        public static string CreateRalratixId()
        {
            Int64 NumId = RalratixUtil.GetRandomKey(Convert.ToInt32(DateTime.Now.ToString("ffff")), 10000, 9000000);

            string Prefix = "003";
            try
            {
                // The prefix comes from Reference.txt in the add-in directory; a value outside
                // 0..999 falls back to '003'.
                Prefix = XMLTextHelper.ReadFromTxtFile(GlobalData.ADDIN_DIRECTORY + "\\Reference.txt");
                Prefix = Prefix.Trim();
                Int16 iPrefix = Convert.ToInt16(Prefix);
                if (iPrefix < 0 || iPrefix > 999) Prefix = "003";
            }
            catch { }

            // Example: prefix '003' and NumId 12345 give '003-001-2345', which GetValidCode reads
            // as 30012345.
            return Prefix + "-" + NumId.ToString("000-0000");
        }

        private static string CreateAppStatus()
        {
            // A fresh trial record: today's date, the current product id and ID, '00000' for
            // reference and code, and empty online flags.
            return CreateAppStatus(DateTime.Now.ToString("yyyyMMdd"), ProductId, RalratixID, "00000", "00000", "", "");
        }

        /// <summary>
        /// Copies every argument into the static fields before encoding, so calling it also changes
        /// the in-memory state. Fields are joined with '|' in the order IsValidStatus reads them,
        /// so no field may contain '|'.
        /// </summary>
        private static string CreateAppStatus(string pDateInstalled, string pProductId, string pRalratixID, string pReferenceCode, string pValidCode, string pRegisterOnline, string pValidOnline)
        {
            DateInstalled = pDateInstalled;
            ProductId = pProductId;
            RalratixID = pRalratixID;
            ReferenceCode = pReferenceCode;
            ValidCode = pValidCode;
            RegisterOnline = pRegisterOnline;
            ValidOnline = pValidOnline;
            return EnDecode.DESEncode(DateInstalled + "|" + pProductId + "|" + RalratixID + "|" + ReferenceCode + "|" + ValidCode + "|" + RegisterOnline + "|" + ValidOnline, DES_KEY);
        }
    }
}
