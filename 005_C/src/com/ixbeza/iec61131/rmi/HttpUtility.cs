using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// Http Utility
    /// </summary>
    public class HttpUtility
    {
        protected const string CRLF_ = "\r\n";
        /// <summary>
        /// Boundary prefix. UpdateBoundary appends the clock ticks in hex to it.
        /// </summary>
        protected const string DASHES_ = "---------------------------";
        protected const string CONTENT_DISPOSITION_PREFIX_ = "Content-Disposition: form-data; name=";
        /// <summary>
        /// Null until UpdateBoundary runs. CreatePostRequest and the builders below need it set
        /// first.
        /// </summary>
        protected string boundary_;

        /// <summary>
        /// Constructor
        /// </summary>
        public HttpUtility()
        {
            // Limit the number of simultaneous connections to 10.  This is a
            // workaround for a C# bug.
            ServicePointManager.DefaultConnectionLimit = 10;

            // Set the MaxServicePointIdleTime.  This is a workaround for a
            // C# bug.
            ServicePointManager.MaxServicePointIdleTime = 5000;


            // Set Expect100Continue to false.  This is a work around because
            // of a bug in the C# compiler that causes it to place an extra CR
            // (\r) near the end of an HttpPostWebRequest.
            ServicePointManager.Expect100Continue = false;
        }

        /// <summary>
        /// Create a POST request
        /// </summary>
        protected HttpWebRequest CreatePostRequest(string uri)
        {
            HttpWebRequest r = (HttpWebRequest)WebRequest.Create(uri);
            r.Method = "POST";
            r.ContentType =
                "multipart/form-data; boundary=" + boundary_.Substring(2);
            r.Headers.Add("Cache-Control", "no-cache");
            return r;
        }

        protected void UpdateBoundary()
        {
            // The hex tick count changes between calls, so each upload gets its own boundary.
            // Ticks of 255 would give a suffix of "FF".
            boundary_ = DASHES_ + string.Format("{0:X}", DateTime.Now.Ticks);
        }

        /// <summary>
        /// Create record boundary for HTTPPost message as determined by
        /// RFC2388.
        /// </summary>
        protected string CreateBoundaryPostDataString()
        {
            return boundary_ + CRLF_;
        }

        /// <summary>
        /// Create Non-Method Post Record
        /// </summary>
        protected string CreateNonMethodPostDataString()
        {
            StringBuilder p = new StringBuilder();
            p.Append(CreateBoundaryPostDataString());
            p.Append("--");
            p.Append(CRLF_);
            p.Append(CRLF_);

            return p.ToString();

        }

        /// <summary>
        /// Create Method Data String
        /// </summary>
        protected string CreateMethodPostDataString(string[] functions, string[] data)
        {
            StringBuilder p = new StringBuilder();

            p.Append(CreateBoundaryPostDataString());
            p.Append(CONTENT_DISPOSITION_PREFIX_ + "\"method_invocation\"");
            p.Append(CRLF_ + CRLF_);

            // Functions and data are paired by index, so data needs at least as many entries as
            // functions.
            for (int i = 0; i < functions.Length; i++)
            {
                p.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                p.Append("<webPost function=\"" + functions[i] + "\">");
                p.Append(data[i]);
                p.Append("</webPost>" + CRLF_);
            }

            p.Append(CRLF_);

            return p.ToString();

        }

        /// <summary>
        /// Create file data chunk
        /// </summary>
        protected string CreateFilePostDataString(string filePath,
            string contentType)
        {
            StringBuilder p = new StringBuilder();
            p.Append(CreateBoundaryPostDataString());
            p.Append(CONTENT_DISPOSITION_PREFIX_ + "\"file\"; ");
            // The full local path, not just the name, is sent as the filename.
            p.Append("filename=\"" + filePath + "\"" + CRLF_);
            p.Append("Content-Type: " + contentType + CRLF_ + CRLF_);
            return p.ToString();
        }

        /// <summary>
        /// Read XML Document
        /// </summary>
        protected string ReadXmlFile(string uri)
        {
            XmlDocument xml_doc = new XmlDocument();
            try // Prevent crash if file doesn't exist
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are skipped rather than rejected, so a document with a DOCTYPE still loads.
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(uri, settings))
                {
                    xml_doc.Load(reader);
                }
            }
            catch
            {
                // ignored
            }
            // After any failure the document is still empty and an empty string is returned. A
            // missing file and an empty one look the same to the caller.
            return xml_doc.OuterXml;
        }
    }

}
