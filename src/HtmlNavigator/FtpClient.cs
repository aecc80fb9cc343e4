using System;
using System.IO;
using System.Net;

namespace HtmlNavigator
{
	/// <summary>
	/// Uploads a local folder with its sub-folders to an FTP server.
	/// </summary>
	public class FtpClient
	{
		/// <summary>
		/// Sends every file of localDirectory to ftp://server/directory/..., creating remote
		/// folders that are missing. server may carry a port, e.g. "127.0.0.1:2121".
		/// </summary>
		public static void UploadDirectory(string localDirectory, string server, string username, string password, string directory)
		{
			NetworkCredential credential = new NetworkCredential(username, password);
			string uri = "ftp://" + server + "/";
			foreach (string directoryPart in directory.Split(new char[] {'/', '\\'}, StringSplitOptions.RemoveEmptyEntries))
			{
				uri = uri + directoryPart + "/";
				DirectoryCreate(uri, credential);
			}
			Upload(localDirectory, uri, credential);
		}

		private static void Upload(string localDirectory, string uri, NetworkCredential credential)
		{
			foreach (string filename in Directory.GetFiles(localDirectory))
			{
				FtpWebRequest request = Request(uri + Path.GetFileName(filename), WebRequestMethods.Ftp.UploadFile, credential);
				byte[] data = File.ReadAllBytes(filename);
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}
				request.GetResponse().Close();
			}

			foreach (string subDirectory in Directory.GetDirectories(localDirectory))
			{
				string uriSub = uri + Path.GetFileName(subDirectory) + "/";
				DirectoryCreate(uriSub, credential);
				Upload(subDirectory, uriSub, credential);
			}
		}

		/// <summary>
		/// A folder that already exists is answered with 550 and left as it is; any other
		/// refusal, such as a failed login, is passed on.
		/// </summary>
		private static void DirectoryCreate(string uri, NetworkCredential credential)
		{
			try
			{
				Request(uri, WebRequestMethods.Ftp.MakeDirectory, credential).GetResponse().Close();
			}
			catch (WebException exception)
			{
				FtpWebResponse response = exception.Response as FtpWebResponse;
				if (response == null || response.StatusCode != FtpStatusCode.ActionNotTakenFileUnavailable) throw;
			}
		}

		private static FtpWebRequest Request(string uri, string method, NetworkCredential credential)
		{
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
			request.Method = method;
			request.Credentials = credential;
			request.UseBinary = true;
			return request;
		}
	}
}
