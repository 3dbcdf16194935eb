/*
 * Reads and writes settings kept as attributes of XML elements in the add-in's config file and its
 * version file, and reads and writes plain text files, including a size-capped log. Every method
 * opens its file anew on each call and the class holds no state, so calls can come in any order.
 * Each XML setter writes the whole document back in UTF-16. GetWebServer and WriteLog swallow
 * errors, while the other methods let them reach the caller.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;


namespace Ralratix.AcctAddIn
{
    class XMLTextHelper
    {
        public static string GetConfigItem(string SectionName, string ItemName)
        {
            XmlDocument XmlDoc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the file are not fetched while
            // loading.
            XmlDoc.XmlResolver = null;
            XmlDoc.Load(GlobalData.CONFIG_FILE);

            // The "//" path matches the first element with this name anywhere in the document; if
            // there is none, root is null and the next line throws, as it also does when the
            // attribute is missing.
            XmlNode root = XmlDoc.SelectSingleNode("//" + SectionName);
            return root.Attributes[ItemName].Value;
        }

        public static void SetConfigItem(string SectionName, string ItemName, string ItemValue)
        {
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.XmlResolver = null;
            // Keeps the file's original indentation and line breaks when it is written back.
            XmlDoc.PreserveWhitespace = true;
            XmlDoc.Load(GlobalData.CONFIG_FILE);

            XmlElement elemRoot = (XmlElement)XmlDoc.SelectSingleNode("//" + SectionName);
            // A missing section is added under the document element, so a later GetConfigItem for
            // it finds it.
            if (elemRoot == null)
            {
                elemRoot = XmlDoc.CreateElement(SectionName);
                XmlDoc.DocumentElement.AppendChild(elemRoot);
            }
            
            elemRoot.SetAttribute(ItemName, ItemValue);

            // Opening the writer truncates the file; finally closes it even if WriteTo throws.
            XmlTextWriter xmlwriter = new XmlTextWriter(GlobalData.CONFIG_FILE, System.Text.Encoding.Unicode);
            try
            {
                XmlDoc.WriteTo(xmlwriter);
            }
            finally
            {
                xmlwriter.Close();
            }
        }

        public static string GetLocalVersion()
        {
            string FileName;
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.XmlResolver = null;
            
            FileName = GlobalData.ADDIN_DIRECTORY + @"\RalratixVer.xml";
            XmlDoc.Load(FileName);

            XmlNode root = XmlDoc.SelectSingleNode("//Version");
            return root.Attributes["key"].Value;
        }

        public static void UpdateLocalVersion(string NewVersion)
        {
            string FileName;
            XmlDocument XmlDoc = new XmlDocument();

            FileName = GlobalData.ADDIN_DIRECTORY + @"\RalratixVer.xml";
            // The file is rebuilt instead of loaded, so anything else in it is lost; NewVersion
            // must be valid inside a double-quoted attribute, or setting InnerXml throws.
            XmlDoc.InnerXml = "<RalratixVersion><Version key=\"" + NewVersion + "\" /></RalratixVersion>";

            XmlDoc.PreserveWhitespace = true;

            XmlTextWriter xmlwriter = new XmlTextWriter(FileName, System.Text.Encoding.Unicode);
            try
            {
                XmlDoc.WriteTo(xmlwriter);
            }
            finally
            {
                xmlwriter.Close();
            }
        }

        public static string GetWebServer()
        {
            string webURL;
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(GlobalData.CONFIG_FILE);

                // A missing file, login element or serverURL attribute throws and lands in the
                // catch below, giving the same default as a blank value.
                XmlNode root = XmlDoc.SelectSingleNode("//login");
                webURL = root.Attributes["serverURL"].Value;
                if (webURL == "")
                {
                    webURL = "http://www.acctserver.example";
                }
            }
            catch
            {
                webURL = "http://www.acctserver.example";
            }
            return webURL;
        }

        
        public static string ReadFromTxtFile(string FileName)
        {
            string txtStr;

            // Uses UTF-8 unless a byte order mark says otherwise, so UTF-16 files written by the
            // setters still read correctly.
            StreamReader sr = new StreamReader(FileName);
            try
            {
                txtStr = sr.ReadToEnd();
            }
            finally
            {
                sr.Close();
            }            
            return txtStr;
        }

        public static void WriteToTxtFile(string FileName, string FileContent)
        {
            WriteToTxtFile(FileName, FileContent, false);
        }

        public static void WriteToTxtFile(string FileName, string FileContent, bool Append)
        {
            // With Append false the file is created or overwritten; with true it is created if
            // absent.
            StreamWriter sw = new StreamWriter(FileName, Append);
            try
            {
                sw.Write(FileContent);
            }
            finally
            {
                sw.Close();
            }
        }

        public static void WriteLineToTxtFile(string FileName, string FileContent, bool Append)
        {
            StreamWriter sw = new StreamWriter(FileName, Append);
            try
            {
                sw.WriteLine(FileContent);
            }
            finally
            {
                sw.Close();
            }
        }

        public static void WriteLog(string LogStr)
        {
            // The outer catch means logging never throws into the caller.
            try
            {
                string LogFileName;
                bool Append;

                LogFileName = GlobalData.ADDIN_DIRECTORY + @"\RalratixLog.txt";

                Append = true;
                try
                {
                    // If the log does not exist yet, Length throws, the empty catch keeps Append
                    // true and the writer creates the file.
                    FileInfo LogFile = new FileInfo(LogFileName);

                    // The limit is 2 × 1024 × 1000 = 2,048,000 bytes; a larger log is overwritten
                    // by this entry instead of appended to.
                    if (LogFile.Length > (2 * 1024 * 1000))	//2M
                    {
                        Append = false;
                    }
                }
                catch
                { }

                string DateTimeStr = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

                XMLTextHelper.WriteLineToTxtFile(LogFileName, DateTimeStr + "  " + LogStr, Append);
            }
            catch
            {
            }

        }
    }
}
