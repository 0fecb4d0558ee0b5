using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class ResourceIP
    {
        private const string communicationType_ = "COMPORT:";
        private const string communicationDriver_ = "socomm.dll";
        /// <summary>
        /// Full replacement line written by SetResourceIP, with the address appended after the
        /// trailing space.
        /// </summary>
        private const string comportString_ = "\tCOMPORT: DLL plc\\socomm.dll ";
        
        public static IPAddress GetResourceIP(string fullFilePath)
        {
            IPAddress ipAddress = null;
            if (File.Exists(fullFilePath))
            {
                try
                {            
                    string line = FindLineContainingIpAddress(fullFilePath);
                    string ipAddressAsString = ParseIpAddressOutOfLine(line);
                    try
                    {
                        ipAddress = new IPAddress(IpAddressUtilities.StringToBytes(ipAddressAsString));
                        // Wrapping the accept-all validator means only the null and
                        // zero-first-or-last-byte checks apply.
                        IpAddressValidator ipValidator = new IpAddressValidator(new IpAddressValidatorNull());
                        //Returns an ipAddress whose first and last bytes are not 0.
                        if (ipValidator.ValidateAddress(ipAddress))
                        {
                            return ipAddress;
                        }
                    }
                    catch { }
                }
                catch
                { }
            }
            // Returned when the file is missing, no COMPORT line exists, the text does not
            // convert, or the address is rejected.
            return new IPAddress(new byte[] { 192, 168, 1, 1 });
        }

        private static string ParseIpAddressOutOfLine(string line)
        {
            //Take off everthing before the IP address.
            int commIndex = line.IndexOf(communicationDriver_);
            line = line.Remove(0, commIndex + communicationDriver_.Length);
            //Take off any excess spaces around the IP Address.
            line = line.Trim();

            return line;
        }

        /// <summary>
        /// Throws IpAddressNotFoundException when no line has the marker. GetResourceIP catches
        /// this and uses the fallback address.
        /// </summary>
        private static string FindLineContainingIpAddress(string fullFilePath)
        {
            string currentLine;
            StreamReader reader = new StreamReader(fullFilePath);
            while ((currentLine = reader.ReadLine()) != null)
            {
                if (currentLine.Contains(communicationType_))
                {
                    reader.Close();
                    return currentLine;
                }
            }
            reader.Close();
            //This exception handler should catch an non-changeable error so that this error
            //does not show up to the user when this class is working properly.
            throw new IpAddressNotFoundException(fullFilePath);
        }

        /// <summary>
        /// Each line containing "COMPORT:" is replaced whole, so other text on it is lost. The temp
        /// file has the same name with a .tmp extension. If the target file does not exist, nothing
        /// happens. Only IOException is caught and logged to the console; other exceptions reach
        /// the caller.
        /// </summary>
        public static void SetResourceIP(string fullFilePath, string address)
        {
            string newFile = "";
            newFile = Path.ChangeExtension(fullFilePath, ".tmp");
            if (File.Exists(fullFilePath))
            {
                try
                {
                    string currentLine;
                    StreamReader reader = new StreamReader(fullFilePath);
                    StreamWriter writer = new StreamWriter(newFile);
                    while ((currentLine = reader.ReadLine()) != null)
                    {
                        if (currentLine.Contains(communicationType_))
                        {
                            currentLine = comportString_ + address;
                        }            
                        writer.WriteLine(currentLine);
                    }
                    //Save work.
                    writer.Flush();
                    //Close Files.
                    writer.Close();
                    reader.Close();
                    // Both streams are closed before the original file is deleted and replaced by
                    // the temp file, which is then removed.
                    File.Delete(fullFilePath);
                    File.Copy(newFile, fullFilePath);
                    File.Delete(newFile);

                }
                catch (System.IO.IOException e)
                {
                    Console.WriteLine("Failed to read file: {0} {1}", fullFilePath, e.GetType().Name);
                }
            }
        }
    }
}
