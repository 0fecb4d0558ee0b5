/*
 * Exception for an invalid project, which can carry the file name and ConfigFile it concerns.
 */
using System;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class InvalidProjectException : System.Exception
    {
        private string fileName_;
        private ConfigFile file_;

        public InvalidProjectException(string message, string fileName, ConfigFile file)
            : base(message)
        {
            fileName_ = fileName;
            file_ = file;
        }

        /// <summary>
        /// Message-only form: FileName is empty and File keeps its default value.
        /// </summary>
        public InvalidProjectException(string message)
            : base(message)
        {
            fileName_ = "";
        }

        public ConfigFile File
        {
            get
            {
                return file_;
            }
        }
        
        public string FileName
        {
            get
            {
                return fileName_;
            }
        }
    }

}
