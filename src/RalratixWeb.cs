/*
 * Talks to the configured web server: it reads the remote version key, downloads files and posts
 * registration requests. Each call joins the server address and a relative path with exactly one
 * slash, and opens its own WebClient, which it disposes in a finally block. Network and server
 * errors are not caught here and reach the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Update and registration client for the server at XMLTextHelper.GetWebServer().
    /// </summary>
    class RalratixWeb
    {
        private static string GetUrl(string RemotePath)
        {
            // Slashes are trimmed on both sides of the join, so "srv/" and "/a.xml" give
            // "srv/a.xml".
            return XMLTextHelper.GetWebServer().TrimEnd('/') + "/" + RemotePath.TrimStart('/');
        }

        /// <summary>
        /// The key of the server's RalratixVer.xml, laid out like the local file.
        /// </summary>
        public static string ReadWebVersion()
        {
            WebClient client = new WebClient();
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                // With a null resolver, the loader fetches no external DTD or entity that the
                // downloaded XML refers to.
                XmlDoc.XmlResolver = null;
                using (Stream stream = client.OpenRead(GetUrl("RalratixVer.xml")))
                {
                    XmlDoc.Load(stream);
                }
                XmlNode root = XmlDoc.SelectSingleNode("//Version");
                // Throws if the document has no Version element or that element has no key
                // attribute.
                return root.Attributes["key"].Value;
            }
            finally
            {
                client.Dispose();
            }
        }

        public static void DownloadFile(string RemotePath, string LocalPath)
        {
            // Creates the target folder first, because WebClient.DownloadFile does not; a bare
            // file name (pos -1) or one with only a leading separator (pos 0) skips this step.
            int pos = LocalPath.LastIndexOfAny(new char[] { '\\', '/' });
            if (pos > 0)
                Directory.CreateDirectory(LocalPath.Substring(0, pos).Replace('\\', Path.DirectorySeparatorChar));

            WebClient client = new WebClient();
            try
            {
                client.DownloadFile(GetUrl(RemotePath), LocalPath);
            }
            finally
            {
                client.Dispose();
            }
        }

        public static void AddClient(string ProductId, string RalratixID)
        {
            PostClient("AddClient", ProductId, RalratixID);
        }

        public static void ValidClient(string ProductId, string RalratixID)
        {
            PostClient("ValidClient", ProductId, RalratixID);
        }

        /// <summary>
        /// Throws when the server refuses or cannot be reached.
        /// </summary>
        private static void PostClient(string Action, string ProductId, string RalratixID)
        {
            WebClient client = new WebClient();
            try
            {
                System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection();
                data.Add("ProductId", ProductId);
                data.Add("RalratixID", RalratixID);
                // Posts both values as a form to Register/AddClient or Register/ValidClient; an
                // HTTP error status throws a WebException.
                client.UploadValues(GetUrl("Register/" + Action), data);
            }
            finally
            {
                client.Dispose();
            }
        }
    }
}
