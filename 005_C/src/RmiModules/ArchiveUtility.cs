/*
 * Moves user archives between a local file and the controller over HTTP, addressing the controller
 * by the Connection's IP address. CreateArchive posts a fixed form to a temporary archive URL and
 * copies the response body to a local file. InstallArchive uploads a local zip as a multipart post
 * together with a list of controller methods to run, and CleanArchiveUserDirectory sends the same
 * kind of post with only a clean method. Both multipart posts call UpdateBoundary before building
 * any part, and their closing part ends with boundary_.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	/// <summary>
	/// A utility class that allows the user to extract and filter the archive on the controller.
	/// </summary>
	public class ArchiveUtility : HttpUtility, IArchiveUtility
	{
		protected const string CREATE_URI_FORMAT_BASE_ = "http://{0}/post/tmp/archive.zip";
		protected const string INSTALL_URI_FORMAT_BASE_ = "http://{0}/upload/setup/archive.xml";
		
		/// <summary>
		/// URL-encoded form body sent unchanged as the create request; its UTF-8 byte count becomes
		/// ContentLength.
		/// </summary>
		protected const string CREATE_METHOD_ = "method_invocation=%3C%3Fxml+version%3D%221.0%22+encoding%3D%22utf-8%22%3F%3E%3CwebPost+function%3D%22createUserArchive%22%3E%3Carchive%3E+%2Framdisk%2Fwww%2Ftmp%2Farchive.zip+%3C%2Farchive%3E%3Cdir%3E+user+%3C%2Fdir%3E%0D%0A%09%3Cdir%3E+procon+%3C%2Fdir%3E%3C%2FwebPost%3E%0D%0A&downloadButton=Download";
		protected Connection connection_;
		
		
		public void InstallArchive(string filePath)
		{
			PostInstallArchive(filePath);
		}
		
		
		public void CreateArchive(string filePath)
		{
			// GetResponse throws on an HTTP error status rather than returning null, so the file
			// is written only from an obtained response.
			HttpWebResponse response = PostCreateArchive();
			if (response != null)
				WriteArchiveFromController(filePath, response);
		}
		
		
		public void CleanArchiveUserDirectory(string userDirectoryPath)
		{
			PostCleanUserDirectory(userDirectoryPath);
		}
		
		
		public ArchiveUtility(Connection c)
		{
			connection_ = c;
		}
		
		
		protected HttpWebResponse PostCreateArchive()
		{
			try
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(CREATE_METHOD_);
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(CREATE_URI_FORMAT_BASE_, connection_.IpAddress));
				
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = bytes.Length;
				request.KeepAlive = true;
				request.Headers.Add("Cache-Control",  "no-cache");
				
				Stream stream = request.GetRequestStream();
				stream.Write(bytes, 0, bytes.Length);
				
				return (HttpWebResponse)request.GetResponse();
			}
			catch
			{
				throw;
			}
		}
		
		
		protected bool WriteArchiveFromController(string filePath, HttpWebResponse response)
		{
			try
			{
				Stream serverStream = response.GetResponseStream();
				FileStream fstream = new FileStream(filePath, FileMode.Create);
				BinaryReader binaryReader = new BinaryReader(serverStream);
				byte sByte;
				// ContentLength is -1 when the server sends no length; the counter then never
				// reaches zero, and only the end-of-stream exception from ReadByte, caught below,
				// ends the loop. With a known length such as 2048, exactly 2048 bytes are copied.
				long length = response.ContentLength;
				try
				{
					while (length-- != 0)
					{
						sByte = binaryReader.ReadByte();
						fstream.WriteByte(sByte);
					}
				}
				catch
				{
					// EOF rather than length had terminated the loop
				}

				fstream.Flush();
				fstream.Close();
				binaryReader.Close();
				
				return true;
			}
			catch
			{
				// Failure to create the file or get the response stream yields false;
				// CreateArchive does not check the result.
				return false;
			}
		}
		
		
		protected string PostInstallArchive (string filePath)
		{
			try
			{
				//Setup the post
				UpdateBoundary();
				HttpWebRequest webReq = CreatePostRequest(string.Format(INSTALL_URI_FORMAT_BASE_, connection_.IpAddress));
				webReq.Headers.Add("Accept-Encoding",  "gzip, deflate");
				webReq.KeepAlive = true;

				// Create the data part of the post that describes the file to upload
				string preFileData = CreateFilePostDataString(filePath, "application/x-zip-compressed");
				byte[] preFileBytes = System.Text.Encoding.UTF8.GetBytes(preFileData);
				
				// Create the data that specifies the method to call and its arguments
				string[] methods = {"cleanUserDir", "unpackUserArchive", "deleteFileUpload"};
				string[] methodArgs = {"<dir>user</dir><dir>procon</dir>", "<archive>/ramdisk/upload/archive.zip</archive>", "<filename>archive.zip</filename>"};
				string methodData = CreateMethodPostDataString(methods, methodArgs);
				byte[] methodBytes = System.Text.Encoding.UTF8.GetBytes(methodData);
				
				// Create the close data and file part of the post
				byte[] postClose = System.Text.Encoding.UTF8.GetBytes(CRLF_ + CreateBoundaryPostDataString() + "Content-Disposition: form-data; name=\"uploadButton\"\r\n\r\nUpload\r\n" + boundary_ + "--\r\n");
				
				//Read the file
				FileInfo fileInfo = new FileInfo(filePath);
				FileStream fileStream = fileInfo.Open(System.IO.FileMode.Open, FileAccess.Read);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				
				// The declared length must equal the sum of the four pieces written below; for
				// example 300 + 150 + 10000 + 120 bytes gives 10570.
				long fileLength = preFileBytes.Length + fileStream.Length + methodBytes.Length + postClose.Length;
				
				webReq.ContentLength = fileLength;
				
				Stream requestStream = webReq.GetRequestStream();
				//Write the header
				requestStream.Write(methodBytes, 0, methodBytes.Length);
				//Write the file part
				requestStream.Write(preFileBytes, 0, preFileBytes.Length);
				// The buffer holds the whole file, so one read usually suffices, but the loop
				// continues until Read returns zero.
				byte[] DataBuffer = new byte[fileStream.Length];
				int bytes;
				while((bytes = binaryReader.Read(DataBuffer, 0, DataBuffer.Length)) != 0)
					requestStream.Write(DataBuffer, 0, bytes);
				
				requestStream.Write(postClose, 0, postClose.Length);
				
				requestStream.Close();
				fileStream.Close();
				
				webReq.ContentType = "";
				webReq.KeepAlive = true;
				HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse();
				
				StreamReader rdr = new StreamReader( webRes.GetResponseStream());

				return rdr.ReadToEnd();
			}
			catch (System.Net.WebException)
			{
				throw;
			}
			catch (System.Exception)
			{
				throw;
			}

		}
		
		
		protected string PostCleanUserDirectory (string userDirectoryPath)
		{
			try
			{
				//Setup the post
				UpdateBoundary();
				HttpWebRequest webReq = CreatePostRequest(string.Format(INSTALL_URI_FORMAT_BASE_, connection_.IpAddress));
				webReq.Headers.Add("Accept-Encoding",  "gzip, deflate");
				webReq.KeepAlive = true;
				
				// Create the data that specifies the method to call and its arguments
				string[] methods = {"cleanUserDir"};
				// The path is XML-escaped so characters like < or & cannot break the dir element;
				// a&b becomes a&amp;b.
				string[] methodArgs = {string.Format("<dir>{0}</dir>", System.Security.SecurityElement.Escape(userDirectoryPath))};
				string methodData = CreateMethodPostDataString(methods, methodArgs);
				byte[] methodBytes = System.Text.Encoding.UTF8.GetBytes(methodData);
				
				// Create the close data and file part of the post
				byte[] postClose = System.Text.Encoding.UTF8.GetBytes(CRLF_ + CreateBoundaryPostDataString() + "Content-Disposition: form-data; name=\"uploadButton\"\r\n\r\nUpload\r\n" + boundary_ + "--\r\n");
				
				// With no file part, the length is just the method part plus the closing part.
				long fileLength = methodBytes.Length + postClose.Length;
				
				webReq.ContentLength = fileLength;
				
				Stream requestStream = webReq.GetRequestStream();
				//Write the header
				requestStream.Write(methodBytes, 0, methodBytes.Length);
				requestStream.Write(postClose, 0, postClose.Length);
				
				requestStream.Close();
				
				webReq.ContentType = "";
				webReq.KeepAlive = true;
				HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse();
				
				StreamReader rdr = new StreamReader( webRes.GetResponseStream());

				return rdr.ReadToEnd();
			}
			catch (System.Net.WebException)
			{
				throw;
			}
			catch (System.Exception)
			{
				throw;
			}

		}
	}
}
