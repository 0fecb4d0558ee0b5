using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// Config Utility
    /// </summary>
    public class ConfigUtility : HttpUtility, IConfigUtility
    {
        protected const string SETUP_CONFIGURATION_PATH_ = "upload/config/setup/config.xml";

        #region hardcoded strings

        protected const string GET_URI_FORMAT_BASE_ = "http://{0}/{1}/{2}";
        protected const string SET_URI_FORMAT_BASE_ = "http://{0}/{1}";
        protected const string SET_URI_USER_DIRECTORY_FORMAT_BASE_ =
            "http://{0}/upload/{1}/";
        protected const string GET_USER_DIRECTORY_FORMAT_BASE_ = "{0}";

        // Directories relative to root of httpd
        protected const string GET_DIRECTORY_FORMAT_BASE_ =
            "configfiles/{0}";

        // Directories relative to the url for the configuration post.
        protected const string SET_DIRECTORY_FORMAT_BASE_ = "{0}";


        /// <summary>
        /// These names form the list checked by IsValidFileName, so UploadFile refuses any local
        /// file whose name is not one of them.
        /// </summary>
        protected const string CONFIG_FILE_1_ = "axis.xml";
        protected const string CONFIG_FILE_2_ = "group.xml";
        protected const string CONFIG_FILE_3_ = "hardware.xml";
        protected const string CONFIG_FILE_4_ = "io.xml";
        protected const string CONFIG_FILE_5_ = "motion.xml";
        protected const string CONFIG_FILE_6_ = "script.xml";
        protected const string CONFIG_FILE_7_ = "servonet.xml";
        protected const string CONFIG_FILE_8_ = "userdata.xml";
        protected const string CONFIG_FILE_9_ = "www.xml";
        protected const string CONFIG_FILE_10_ = "testmove.xml";
        protected const string CONFIG_FILE_11_ = "taskdata.xml";

        #endregion

        /// <summary>
        /// Connection
        /// </summary>
        protected Ixbeza.IEC61131.RMI.Util.Connection connection_;

        #region Fields


        /// <summary>
        /// List with the default run time configuration files
        /// </summary>
        protected List<string> defaultFiles_;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigUtility(Ixbeza.IEC61131.RMI.Util.Connection c)
        {
            connection_ = c;
            // The list must be filled here, before any upload tries to validate against it.
            InitializeDefaultFileList();
        }

        #endregion


        /// <summary>
        /// Initializes the list of default configuration files
        /// </summary>
        protected void InitializeDefaultFileList()
        {
            defaultFiles_ = new List<string>();
            defaultFiles_.Add(CONFIG_FILE_1_);
            defaultFiles_.Add(CONFIG_FILE_2_);
            defaultFiles_.Add(CONFIG_FILE_3_);
            defaultFiles_.Add(CONFIG_FILE_4_);
            defaultFiles_.Add(CONFIG_FILE_5_);
            defaultFiles_.Add(CONFIG_FILE_6_);
            defaultFiles_.Add(CONFIG_FILE_7_);
            defaultFiles_.Add(CONFIG_FILE_8_);
            defaultFiles_.Add(CONFIG_FILE_9_);
            defaultFiles_.Add(CONFIG_FILE_10_);
            defaultFiles_.Add(CONFIG_FILE_11_);
        }

        protected string GetFile(string fileName, string directory)
        {
            string uri = string.Format(GET_URI_FORMAT_BASE_,
                connection_.IpAddress, directory, fileName);
            return ReadXmlFile(uri);
        }

        protected string PostUploadFile(string filePath, string uri,
            string postMethod, bool validate)
        {

            // Confirm that the local file name is proper
            string localFileName = ExtractFileName(filePath);
            // Only the bare file name is compared, exactly and case-sensitively. The directory
            // part of the path is ignored.
            if (validate && !IsValidFileName(localFileName))
            {
                // Errors go back as strings rather than exceptions, and an empty string means
                // success.
                return
                    "Invalid file name!  File name must match one of those found in default configuration!";
            }
            try
            {
                HttpWebRequest req = CreatePostRequest(uri);

                // Create post data
                string s = CreateFilePostDataString(filePath, "text/xml");

                // Convert string to byte array
                byte[] form_bytes = Encoding.UTF8.GetBytes(s);
                byte[] cmd_bytes = Encoding.UTF8.GetBytes(postMethod);
                byte[] end_record_bytes =
                    Encoding.UTF8.GetBytes(CreateBoundaryPostDataString());

                FileInfo fi = new FileInfo(filePath);
                FileStream fs = fi.Open(FileMode.Open, FileAccess.Read);

                // ContentLength must equal the bytes written below: file record header, file
                // contents, method record and closing boundary. If the file's size changes before
                // it is read, the counts no longer agree.
                long length = form_bytes.Length + fs.Length + cmd_bytes.Length +
                              end_record_bytes.Length;

                req.ContentLength = length;

                // POST
                Stream post_stream = req.GetRequestStream();
                post_stream.Write(form_bytes, 0, form_bytes.Length);
                // The buffer is as long as the file, so one read normally sends it all. The loop
                // still covers short reads, and for an empty file it exits at once.
                byte[] buffer = new byte[fs.Length];
                int length_read;
                while ((length_read = fs.Read(buffer, 0, buffer.Length)) != 0)
                {
                    post_stream.Write(buffer, 0, length_read);
                }
                // The order is fixed: file record, then method record, then closing boundary.
                post_stream.Write(cmd_bytes, 0, cmd_bytes.Length);
                post_stream.Write(end_record_bytes, 0, end_record_bytes.Length);
                post_stream.Close();
                fs.Close();

                // Verify Response
                HttpWebResponse open_response =
                    (HttpWebResponse)req.GetResponse();
                StreamReader open_sr =
                    new StreamReader(open_response.GetResponseStream());
                string open_data = open_sr.ReadToEnd();
                // The reply body is read but not inspected. Any reply that raises no exception
                // counts as success.
                return "";
            }
            catch (WebException e)
            {
                // GetResponse throws WebException for error status codes as well as network
                // failures, and its message goes back to the caller.
                return e.Message;
            }
            catch (Exception w)
            {
                return w.Message;
            }
        }

        /// <summary>
        /// Validates whether or not a file's name is valid
        /// A valid file name is one that matches exactly a String in the list
        /// of default configuration files.
        /// </summary>
        protected bool IsValidFileName(string fileName)
        {
            for (int i = 0; i < defaultFiles_.Count; i++)
            {
                if (defaultFiles_[i] == fileName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Extracts the filename from a file path.  It takes all text following
        /// the last back slash found
        /// </summary>
        protected string ExtractFileName(string filePath)
        {
            // Both separators are accepted. With neither present, pos is -1 and the whole string
            // is returned.
            int pos = filePath.LastIndexOfAny(new[] { '\\', '/' });
            return filePath.Substring(pos + 1);
        }



        /// <summary>
        /// Read a configuration file.  The request is sent to the URL http://{ip_address}/{file parameter}.
        /// <p><b>Returns</b></p>
        /// XML that represents the configuration data of the file.
        /// </summary>
        public string ReadFile(string fileName, string directory)
        {
            // With directory "x" this gives "configfiles/x".
            string dir = string.Format(GET_DIRECTORY_FORMAT_BASE_, directory);
            return GetFile(fileName, dir);
        }

        /// <summary>
        /// Read a file from the user directory of the controller's file system.  The request is sent to the URL http://{ip_address}/{file parameter}.
        /// <p><b>Returns</b></p>
        /// XML or CSV that represents the data, depending on how the file was written.
        /// </summary>
        public string ReadFileFromUserDirectory(string fileName, string directory)
        {
            string dir = string.Format(GET_USER_DIRECTORY_FORMAT_BASE_, directory);
            return GetFile(fileName, dir);
        }

        /// <summary>
        /// Uploads a configuration file to the run-time configuration directory.  
        /// <p><b>Parameters</b></p><dl>
        /// <dt>filePath</dt>
        /// 	<dd>The filePath points to a local file that will be downloaded to the Controller.  This filePath must be a valid configuration file.</dd>
        /// </dl>
        /// <p><b>Returns</b></p>
        /// String representing any error that occurs.  Success is indicated by an empty string.
        /// </summary>
        public string UploadFile(string filePath, string directory)
        {
            // Every post-data string embeds boundary_, so a new boundary must be set before any of
            // them is built.
            UpdateBoundary();

            string uri = string.Format(SET_URI_FORMAT_BASE_, connection_.IpAddress,
                SETUP_CONFIGURATION_PATH_);
            string[] funct = { "addConfigFile" };
            // The controller learns the target directory and file name from this method record.
            string[] data =
            {
                "<dir>" + string.Format(SET_DIRECTORY_FORMAT_BASE_, directory) + "</dir><file>" +
                ExtractFileName(filePath) +
                "</file>"
            };

            string postMethod = CreateMethodPostDataString(funct, data);

            return PostUploadFile(filePath, uri, postMethod, true);

        }

        /// <summary>
        /// Uploads a file to the user directory of the controller's file system.  
        /// <p><b>Parameters</b></p><dl>
        /// <dt>filePath</dt>
        /// 	<dd>The filePath points to a local file that will be downloaded to the Controller.</dd>
        /// </dl>
        /// <p><b>Returns</b></p>
        /// String representing any error that occurs.  Success is indicated by an empty string.
        /// </summary>
        public string UploadFileToUserDirectory(string filePath, string directory)
        {
            UpdateBoundary();

            string uri = string.Format(SET_URI_USER_DIRECTORY_FORMAT_BASE_, connection_.IpAddress, directory);

            // User-directory uploads send no method call and skip the name check.
            string postMethod = CreateNonMethodPostDataString();


            return PostUploadFile(filePath, uri, postMethod, false);

        }
    }
}
