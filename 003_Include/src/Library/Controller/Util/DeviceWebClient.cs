using System.Text;
using System.Xml;
using System.Net;
using System.IO;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
	/// <summary>
	/// A class for communicating HTTP request on the controller.
	/// </summary>
	internal class DeviceWebClient
	{
		private IPAddress ipAddress_;
		
		public DeviceWebClient(System.Net.IPAddress ipAddress)
		{
			SetIpAddress(ipAddress);
		}

		/// <summary>
		/// Sets the IP address.
		/// </summary>
		/// <param name="ipAddress">IP address with which to communicate to the Server.</param>
		public void SetIpAddress(IPAddress ipAddress)
		{
			ipAddress_ = ipAddress;
		}

		/// <summary>
		/// Downloads a file from the Controller through HTTP.
		/// </summary>
		/// <param name="controllerLocation">Location on DataStore from whcih to download.</param>
		/// <param name="localLocation">Local location to which to store the file.</param>
		public void HttpDownloadFile(string controllerLocation, string localLocation)
		{
			string httpString = "http://" + BuildFileRequest(controllerLocation);
			HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(httpString);
			DownloadFile(localLocation, httpRequest.GetResponse());
		}

		/// <summary>
		/// Uploads a file to the controller's DataStore via HTTP.
		/// </summary>
		/// <param name="localLocation">Location on the host computer to upload.</param>
		/// <param name="controllerLocation">Destination file location on DataStore.</param>
		public void HttpUploadFile(string localLocation, string controllerLocation)
		{
			string httpString = "http://" + BuildFileRequest("configfiles/" + controllerLocation);
			HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(httpString);
			httpRequest.Method = "POST";
			httpRequest.AllowWriteStreamBuffering = false;
			httpRequest.SendChunked = true;
			UploadFile(localLocation, httpRequest);
		}

		public void FtpDownloadFile(string controllerLocation, string localLocation)
		{
			string ftpString = "ftp://" + BuildFileRequest(controllerLocation);
			FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(ftpString);
			FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
			DownloadFile(localLocation, response);
		}

		#region support methods

		private void DownloadFile(string localLocation, WebResponse response)
		{
			Stream responseStream = response.GetResponseStream();
			if (response.ContentType == "text/xml")
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(responseStream);
				XmlTextWriter writer = new XmlTextWriter(localLocation, null);
				writer.WriteRaw(xmlDocument.OuterXml);
                writer.Close();
			}
			else
			{
				FileStream createStream = new FileStream(localLocation, FileMode.Create);
				BinaryReader br = new BinaryReader(responseStream);

				byte byteVal;
				long length = response.ContentLength;

				//Looping through stream, reading bytes and writing in file
				try
				{
					while (length != 0)
					{
						byteVal = br.ReadByte();
						createStream.WriteByte(byteVal);
						length--;
					}

				} 
				catch (EndOfStreamException)
				{
					if (length >= 0)
						throw;
				}
				finally
				{
					createStream.Flush();
					createStream.Close();
					br.Close();
				}
			}
			
			responseStream.Close();
			response.Close();
		}

		private void UploadFile(string localLocation, WebRequest request)
		{
			FileStream fs = new FileStream(localLocation, FileMode.Open);
				byte byteVal;
				long length = fs.Length;
				request.ContentLength = length;
				Stream requestStream = request.GetRequestStream();

				//Looping through stream, reading bytes and writing in webserver
				try
				{
					while (length > 0)
					{
						byteVal = (byte)fs.ReadByte();
						requestStream.WriteByte(byteVal);
						length--;
					}
				} 
				catch
				{
					fs.Close();
					throw;
				}
				requestStream.Flush();
				requestStream.Close();
				fs.Close();

				try
				{
					request.GetResponse().Close();
				}
				catch (WebException e)
				{
					if (e.Status == WebExceptionStatus.ProtocolError)
					{
						throw;
					}
				}
		}

		/// <summary>
		/// Builds the request string from the controller's IP address and the fileName.
		/// </summary>
		/// <param name="fileName">File path (without the path to the project directory and including path after data store on the controller.</param>
		public string BuildFileRequest(string fileName)
		{
			StringBuilder strBld = new StringBuilder();
			strBld.Append(ipAddress_.ToString());
			strBld.Append("/");
			strBld.Append(fileName);
			return strBld.ToString();
		}
		#endregion
	}
}
